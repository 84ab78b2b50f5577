/*
 * Drives a radio receiver and the wordpad handsets that register through it. It handshakes the
 * receiver into active mode on a channel and registers handsets by MAC address in static
 * registries shared by every instance. Incoming packets (registrations, key presses, key strings,
 * resend requests, errors) are dispatched either to the page held by the handset's node or to the
 * game. Before a session, interface units are built per page and their sprite, palette and paint
 * ids are packed so that units on the same page never overlap. Their broadcast paints and the font
 * glyphs are then compiled into indexed packets the receiver can re-request. CreateInterfaceUnits
 * must follow AddInterfacePages and precede InitialiseSession, and registration opens only once
 * InitialiseSession or ReloadSession has obtained a session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Firmware;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Toolbox.Error;
using System.Threading;

namespace MILATOR.Response.Wordpad.Interface
{
    /// <summary>
    /// Abstract base: a subclass supplies the page-independent units through
    /// CreatePageIndependentInterfaceUnits, and all receiver protocol handling lives here.
    /// </summary>
    public abstract class WordpadInterface : Wordpad2.IWordpadInterface
    {
        /// <summary>
        /// Replaced wholesale by AddInterfacePages; unit creation, broadcast linking, id resolution
        /// and font requirement checks all iterate this list, so pages added later are not linked
        /// to broadcasts until InitialiseSession runs again.
        /// </summary>
        protected List<WordpadPage> Pages = new List<WordpadPage>();
        /// <summary>
        /// Attempt count used by ReloadSession; Initialize uses its own literal count of three.
        /// </summary>
        protected const int maxInitRetries = 3;
        
        #region Constants

        // Imagery
        public static Wp2Image RedCross = new Wp2Image(24, 24, 2, new byte[] { 100, 7, 60, 7, 8, 3, 6, 3, 52, 3, 6, 3, 4, 3, 10, 3, 44, 3, 10, 3, 8, 3, 10, 3, 36, 3, 10, 3, 16, 3, 10, 3, 28, 3, 10, 3, 24, 3, 10, 3, 20, 3, 10, 3, 32, 3, 10, 3, 12, 3, 10, 3, 40, 3, 10, 3, 4, 3, 10, 3, 48, 3, 10, 7, 10, 3, 56, 3, 22, 3, 64, 3, 14, 3, 68, 3, 14, 3, 64, 3, 22, 3, 56, 3, 10, 7, 10, 3, 48, 3, 10, 3, 4, 3, 10, 3, 40, 3, 10, 3, 12, 3, 10, 3, 32, 3, 10, 3, 20, 3, 10, 3, 24, 3, 10, 3, 28, 3, 10, 3, 16, 3, 10, 3, 36, 3, 10, 3, 8, 3, 10, 3, 44, 3, 10, 3, 4, 3, 6, 3, 52, 3, 6, 1, 8, 7, 60, 3, 1, 100 }, new byte[] { 184, 32, 253, 48, 146, 24 });
        public static Wp2Image GreenTick = new Wp2Image(24, 24, 2, new byte[] { 156, 2, 1, 80, 2, 5, 2, 76, 2, 9, 2, 76, 2, 9, 3, 76, 13, 3, 72, 3, 13, 76, 2, 9, 2, 68, 3, 17, 3, 60, 2, 17, 3, 56, 3, 17, 2, 60, 2, 17, 3, 60, 2, 13, 2, 60, 3, 17, 2, 60, 2, 17, 3, 60, 2, 13, 2, 60, 3, 17, 3, 60, 2, 13, 2, 64, 17, 2, 60, 2, 17, 3, 60, 2, 13, 2, 68, 2, 9, 2, 76, 5, 3, 80, 3, 80 }, new byte[] { 140, 61, 197, 26, 2, 9 });
        public static Wp2Image RedBlock = new Wp2Image(24, 24, 2, new byte[] { 32, 3, 14, 3, 56, 3, 2, 29, 2, 3, 40, 2, 45, 2, 32, 25, 6, 25, 24, 17, 3, 20, 3, 17, 16, 2, 13, 2, 32, 2, 9, 2, 8, 3, 21, 2, 32, 2, 9, 3, 4, 2, 9, 2, 9, 2, 32, 9, 2, 4, 9, 3, 0, 2, 9, 2, 28, 3, 9, 0, 3, 9, 8, 2, 9, 2, 28, 9, 3, 2, 9, 12, 2, 9, 2, 24, 9, 6, 5, 2, 16, 2, 9, 2, 20, 2, 5, 6, 5, 2, 20, 2, 9, 2, 16, 2, 5, 6, 9, 24, 2, 9, 2, 12, 9, 2, 3, 9, 28, 2, 9, 2, 8, 9, 3, 0, 9, 3, 28, 2, 9, 2, 0, 3, 9, 4, 2, 9, 32, 2, 9, 2, 9, 2, 4, 3, 9, 2, 32, 2, 21, 3, 8, 2, 9, 2, 32, 2, 13, 2, 16, 17, 3, 20, 3, 17, 24, 25, 6, 25, 32, 2, 45, 2, 40, 3, 2, 29, 2, 3, 56, 3, 14, 3, 32 }, new byte[] { 218, 40, 110, 16, 38, 0 });
        public static Wp2Image GoldStar = new Wp2Image(13, 12, 2, new byte[] { 12, 7, 36, 3, 1, 36, 3, 2, 3, 12, 3, 12, 3, 6, 7, 1, 2, 3, 12, 3, 18, 1, 8, 3, 1, 18, 1, 4, 3, 1, 26, 3, 12, 3, 1, 18, 1, 20, 3, 18, 1, 16, 3, 6, 7, 1, 2, 3, 12, 3, 2, 3, 12, 3, 12, 3, 1, 36, 7, 20 }, new byte[] { 117, 12, 95, 6, 232, 1 });
        public static Wp2FlipImage BlueButton = new Wp2FlipImage(8, 8, 2, new byte[] { 0, 22, 0, 2, 21, 3, 2, 21, 3, 2, 21, 3, 2, 21, 3, 2, 21, 3, 2, 21, 3, 0, 23, 0 }, new byte[] { 224, 193, 164, 194, 96, 145 }, new byte[] { 128, 250, 133, 251, 224, 185 });
        public static Wp2FlipImage ScrollTop = new Wp2FlipImage(9, 7, 3, new byte[] { 5, 51, 33, 2, 3, 17, 4, 1, 2, 3, 9, 4, 7, 1, 2, 3, 1, 4, 15, 1, 2, 3, 9, 4, 7, 1, 2, 3, 17, 4, 1, 2, 3, 33, 2, 1, 42 }, new byte[] { 174, 115, 203, 90, 81, 140, 102, 49, 146, 148, 162, 16, 0, 0 }, new byte[] { 174, 115, 203, 90, 81, 140, 102, 49, 146, 148, 162, 16, 89, 6 });
        public static Wp2FlipImage ScrollBottom = new Wp2FlipImage(9, 7, 3, new byte[] { 45, 3, 5, 35, 1, 5, 3, 4, 19, 1, 5, 3, 7, 4, 11, 1, 5, 3, 15, 4, 3, 1, 5, 3, 7, 4, 11, 1, 5, 3, 4, 19, 1, 5, 35, 49, 2 }, new byte[] { 203, 90, 73, 74, 174, 115, 102, 49, 81, 140, 162, 16, 0, 0 }, new byte[] { 203, 90, 73, 74, 174, 115, 102, 49, 81, 140, 162, 16, 89, 6 });
        public static Wp2Image TextCountIcon = new Wp2Image(5, 7, 2, new byte[] { 30, 3, 2, 3, 2, 3, 14, 3, 2, 3, 2, 3, 1, 2, 3, 2, 3, 2, 0, 3, 18 }, new byte[] { 24, 198, 61, 183, 239, 123 });
        public static Wp2Image TextSentIcon = new Wp2Image(6, 5, 2, new byte[] { 3, 1, 14, 3, 1, 14, 3, 14, 3, 10, 3, 1, 6, 3, 1, 10 }, new byte[] { 216, 141, 61, 183, 239, 123 });
        public static Wp2Image BlueUpArrow = new Wp2Image(9, 10, 2, new byte[] { 12, 6, 24, 2, 1, 2, 20, 2, 5, 2, 16, 2, 9, 22, 33, 0, 3, 9, 19, 4, 3, 5, 3, 24, 3, 1, 3, 28, 7, 12 }, new byte[] { 224, 193, 164, 194, 96, 145 });
        public static Wp2Image FlatBlueUpArrow = new Wp2Image((byte)9, (byte)10, (byte)2, new byte[] { 12, 5, 24, 9, 20, 13, 16, 73, 0, 33, 4, 13, 24, 9, 28, 5, 12 }, new byte[] { 224, 193 });
        public static Wp2FlipImage LeftCursor = new Wp2FlipImage(9, 9, 3, new byte[] { 0, 52, 0, 4, 51, 5, 4, 19, 1, 19, 5, 4, 11, 1, 2, 1, 11, 5, 4, 3, 1, 18, 1, 3, 5, 4, 3, 34, 3, 5, 4, 51, 5, 4, 51, 5, 0, 53, 0 }, new byte[] { 105, 179, 150, 181, 224, 193, 164, 194, 96, 145 }, new byte[] { 237, 252, 255, 255, 128, 250, 133, 251, 224, 185 });
        public static Wp2FlipImage RightCursor = new Wp2FlipImage(9, 9, 3, new byte[] { 0, 52, 0, 4, 51, 5, 4, 51, 5, 4, 3, 34, 3, 5, 4, 3, 1, 18, 1, 3, 5, 4, 11, 1, 2, 1, 11, 5, 4, 19, 1, 19, 5, 4, 51, 5, 0, 53, 0 }, new byte[] { 105, 179, 150, 181, 224, 193, 164, 194, 96, 145 }, new byte[] { 237, 252, 255, 255, 128, 250, 133, 251, 224, 185 });
        public static Wp2FlipImage UpCursor = new Wp2FlipImage(9, 9, 3, new byte[] { 0, 52, 0, 4, 51, 5, 4, 19, 1, 2, 11, 5, 4, 11, 1, 10, 11, 5, 4, 3, 1, 18, 11, 5, 4, 11, 1, 10, 11, 5, 4, 19, 1, 2, 11, 5, 4, 51, 5, 0, 53, 0 }, new byte[] { 105, 179, 150, 181, 224, 193, 164, 194, 96, 145 }, new byte[] { 237, 252, 255, 255, 128, 250, 133, 251, 224, 185 });
        public static Wp2FlipImage DownCursor = new Wp2FlipImage(9, 9, 3, new byte[] { 0, 52, 0, 4, 51, 5, 4, 11, 2, 1, 19, 5, 4, 11, 10, 1, 11, 5, 4, 11, 18, 1, 3, 5, 4, 11, 10, 1, 11, 5, 4, 11, 2, 1, 19, 5, 4, 51, 5, 0, 53, 0 }, new byte[] { 105, 179, 150, 181, 224, 193, 164, 194, 96, 145 }, new byte[] { 237, 252, 255, 255, 128, 250, 133, 251, 224, 185 });
        public static Wp2FlipImage FlatLeftCursor = new Wp2FlipImage(9, 9, 2, new byte[] { 122, 1, 26, 9, 18, 17, 114 }, new byte[] { 150, 181, 224, 193 }, new byte[] { 255, 255, 128, 250 });
        public static Wp2FlipImage FlatRightCursor = new Wp2FlipImage(9, 9, 2, new byte[] { 114, 17, 18, 9, 26, 1, 122 }, new byte[] { 150, 181, 224, 193 }, new byte[] { 255, 255, 128, 250 });
        public static Wp2FlipImage FlatUpCursor = new Wp2FlipImage(9, 9, 2, new byte[] { 90, 1, 26, 5, 22, 9, 26, 5, 30, 1, 82 }, new byte[] { 150, 181, 224, 193 }, new byte[] { 255, 255, 128, 250 });
        public static Wp2FlipImage FlatDownCursor = new Wp2FlipImage(9, 9, 2, new byte[] { 82, 1, 30, 5, 26, 9, 22, 5, 26, 1, 90 }, new byte[] { 150, 181, 224, 193 }, new byte[] { 255, 255, 128, 250 });

        /// <summary>
        /// Static, so shared by every instance: SendMultipleSessionPackets sends this many session
        /// packets and then advances it through 1, 2, 3 and back to 1.
        /// </summary>
        static int sessionTicker = 1;

        // Broadcasts
        private byte rfThreshold = 25;
        /// <summary>
        /// DateTime ticks are 100 ns, so 50,000,000 ticks is five seconds: after a channel clash
        /// triggers a change, further clashes are ignored for that long.
        /// </summary>
        private int rfNextChangeDelay = 50000000;
        /// <summary>
        /// Tick count before which ChannelClash reports are ignored; it starts at zero, so the
        /// first clash always triggers a change.
        /// </summary>
        private long rfNextChangeTimer;
        /// <summary>
        /// Last session byte reported by the receiver, overwritten by SendSessionPacket replies and
        /// SessionConfirm packets, and handed to each node in OnInJoinSessionPacket.
        /// </summary>
        private byte session = 255;
        /// <summary>
        /// All broadcast references of the session, including page package placeholders; sorted by
        /// broadcast index during compilation.
        /// </summary>
        private List<BroadcastReference> BroadcastReferences = new List<BroadcastReference>();
        /// <summary>
        /// Compiled broadcast packets are kept after sending so a BroadcastRequest can be answered
        /// by looking up the 16-bit index at byte 3.
        /// </summary>
        private List<DataPacket> Broadcasts = new List<DataPacket>();
        /// <summary>
        /// One packet per font character, kept so a FontRequest can be answered by matching the
        /// character code at byte 3.
        /// </summary>
        private List<DataPacket> Fonts = new List<DataPacket>();
        /// <summary>
        /// Placeholder paint for page packages: it gives a packaging page a broadcast reference
        /// before the page's core paint exists, and ReplacePaint swaps it out later.
        /// </summary>
        private readonly PaintStream emptyPaintStream = new PaintStream();
        private const long delayInTicks = 150000000L;

        /// <summary>
        /// Set by DetermineFontRequirements; both feed ResetCharacterLookup in InitialiseFonts, and
        /// the tap map flag also goes to AddMainEntryUnit in CreateInterfaceUnits.
        /// </summary>
        private bool isExtendedRequired;
        private bool isTapMapRequired;
        /// <summary>
        /// Latches on the first failure in OnWordpadDevicePacket and is never cleared, so only one
        /// incoming-packet exception is ever reported per instance.
        /// </summary>
        private bool inDataPacketErrorReported;
        /// <summary>
        /// Ticker of the last key string handled, compared by OnInKeyStringBackup to skip backups
        /// of a string already processed.
        /// </summary>
        private int keyStringTicker;
        /// <summary>
        /// Gate for registration: false after Initialize, true once InitialiseSession or
        /// ReloadSession has obtained a session.
        /// </summary>
        private bool isSessionReady;
        /// <summary>
        /// Raised when a handset confirms registration; the next JoinSession then sends one bulk
        /// resend at rate 8, which clears it again.
        /// </summary>
        private bool isResendNecessary;

        /// <summary>
        /// The total number of wordpads units that can be connected at any one time
        /// </summary>
        private const int MaxDeviceNodes = 250;

        /// <summary>
        /// The rfThreshold will be increased by this value whenever a rf noise is detected
        /// </summary>
        private const byte rfThresholdEscalator = 5;

        /// <summary>
        /// Defines which element in the packet array contains the session byte.
        /// </summary>
        private const int SessionBytePosition = 3;

        // Times for response from receiver (after receiver has set to new mode or info state)
        private const int modeConfirmTimeOut = 1000;
        private const int infoConfirmTimeOut = 1000;
        /// <summary>
        /// Passed to the device as handshake timeouts; a channel change is given fifteen times as
        /// long as the mode, info and session replies.
        /// </summary>
        private const int channelConfirmTimeOut = 15000;

        public const int WordPad2PacketLength = 65;	// 56 bit data + 9 bit overhead
        public const int CodeBytePosition = 2;
        public const bool IsOneIndexed = true;
        /// <summary>
        /// Page packages must fit in this many bytes; CompileBroadcastPackets throws for a larger
        /// core paint.
        /// </summary>
        public const int MaxBroadcastBytesPerPacket = 30;
        /// <summary>
        /// Limit on interface broadcast indices plus two slots per font packet; exceeding it throws
        /// WordpadMemoryException and records the excess in PreviousPacketOverrun.
        /// </summary>
        public const int MaxBroadcastsCount = 1024;

        // Screen layout of the 160 x 128 handset screen shared by the pages: the content area
        // spans x 4 to 152 and y 14 to 58, above the answer area; the control panel is the full
        // screen width.
        public const int ContentX = 4;
        public const int ContentY = 14;
        public const int ContentWidth = 152;
        public const int ContentHeight = 58;
        public const int ControlPanelWidth = 160;
        #endregion

        #region Constructors

        protected WordpadInterface()
        {
        }

        #endregion

        #region Device

        /// <summary>
        /// The list holds nodes in registration order and the two dictionaries index the same node
        /// objects by MAC and by ID. Initialize and Reset clear all three together and registration
        /// adds to all three, because incoming packets are looked up through the dictionaries while
        /// the sleep loops walk the list.
        /// </summary>
        private static List<WordpadDeviceNode> deviceNodes = new List<WordpadDeviceNode>();
        private static Dictionary<uint, WordpadDeviceNode> deviceNodeByMac = new Dictionary<uint, WordpadDeviceNode>();
        private static Dictionary<int, WordpadDeviceNode> deviceNodeById = new Dictionary<int, WordpadDeviceNode>();
        /// <summary>
        /// Blacklisted MACs are kicked on registration; the whitelist is consulted only while it
        /// has entries.
        /// </summary>
        private static List<uint> macAddressBlackList = new List<uint>();
        private static List<uint> macAddressWhiteList = new List<uint>();

        /// <summary>
        /// Set by Initialize; every Invoke method checks it for null and does nothing when no
        /// device is attached.
        /// </summary>
        public WordpadDevice Device { protected get; set; }

        public void AddInterfacePages(List<WordpadPage> pages)
        {
            // Clears before adding, so the call replaces any earlier set of pages rather than
            // appending to it.
            Pages.Clear();
            Pages.AddRange(pages);
        }

        public void Shutdown()
        {
            // Sends the Off mode through the handshake; its result is not checked and
            // Device.Status is left as it was.
            SendModePacket(ModeEnum.Off);
        }

        /// <summary>
        /// Built on first use and reused by all instances, since its content never varies.
        /// </summary>
        private static PaintStream sleepStream;
        
        /// <summary>
        /// Puts one handset to sleep by painting a stream that holds a single sleep instruction.
        /// Stateless mode is used, and 0 is passed as the paint id; that value is non-null, so
        /// SendPaintPacket includes the reference and marks it implicit.
        /// </summary>
        private void Sleep(WordpadDeviceNode node)
        {
            if (sleepStream == null)
            {
                sleepStream = new PaintStream();
                sleepStream.BeginInLine(PaintStream.PaintEnum.Paint1);
                sleepStream.AddSleep();
                sleepStream.EndInLine();
            }
            SendPaintPacket(sleepStream, 0, node.ID, SendPaintEnum.Stateless);
        }

        /// <summary>
        /// This method forcibly sets the receiver into off mode and dump all nodes
        /// THis will stop the game to continute and will basically reboot the receiver
        /// </summary>
        public void Reset()
        {
            // Every known node is told to sleep before the registries are emptied; clearing first
            // would leave the loop nothing to walk.
            Device.Status = WordpadStatusEnum.Sleeping;
            foreach (WordpadDeviceNode node in deviceNodes)
            {
                Sleep(node);
            }

            deviceNodes.Clear();
            deviceNodeByMac.Clear();
            deviceNodeById.Clear();

            Thread.Sleep(500);
            Device.Dispose();
            // After disposal Status is Error, so the interface needs Initialize again before it
            // can talk to a receiver.
            Device.Status = WordpadStatusEnum.Error;
        }

        /// <summary>
        /// This method forcibly sets the receiver into sleep mode,
        /// but will maintain the states of all nodes
        /// </summary>
        public void Sleep()
        {
            // Only an Active receiver is put to sleep; in any other state, including a second
            // call, the method returns at once.
            if (Device.Status != WordpadStatusEnum.Active)
            {
                return;
            }

            foreach (WordpadDeviceNode node in deviceNodes)
            {
                Sleep(node);
            }

            Thread.Sleep(500);
            // Unlike Reset, the node registries are kept, so WakeUp can resume with the same
            // handsets; a failed mode handshake leaves Status at Error.
            if (SendModePacket(ModeEnum.Sleep))
            {
                Device.Status = WordpadStatusEnum.Sleeping;
            }
            else
            {
                Device.Status = WordpadStatusEnum.Error;
            }
        }

        /// <summary>
        /// This method forcibly sets the receiver into active mode,
        /// but will maintain the states of all nodes
        /// </summary>
        public void WakeUp()
        {
            // No state check: Active mode is sent from any state, and Status is set from the
            // handshake result alone.
            if (SendModePacket(ModeEnum.Active))
            {
                Device.Status = WordpadStatusEnum.Active;
            }
            else
            {
                Device.Status = WordpadStatusEnum.Error;
            }
        }

        /// <summary>
        /// The keyboard mode is set before the fonts load, and the character lookup is rebuilt last
        /// from the current isExtendedRequired and isTapMapRequired flags, which
        /// DetermineFontRequirements sets.
        /// </summary>
        public void InitialiseFonts(int keyboardMode)
        {
            FontHelper.Initialize(keyboardMode);
            FontHelper.LoadFontsIfNotLoaded();
            FontHelper.WaitForFontsToLoad();
            FontHelper.ResetCharacterLookup(isExtendedRequired, isTapMapRequired);
        }

        public virtual void Initialize(WordpadDevice device)
        {
            // Registries are cleared, and registration stays closed until InitialiseSession or
            // ReloadSession sets isSessionReady.
            Device = device;
            deviceNodes.Clear();
            deviceNodeById.Clear();
            deviceNodeByMac.Clear();
            isSessionReady = false;

            FontHelper.LoadFontsIfNotLoaded();
            // Up to three handshake attempts; each begins with a Sector Main packet, which also
            // purges pending output through InvokeOutPurge.
            for (int i = 0; i < 3; i++)
            {
                // send sector main to receiver to handshake with the receiver
                // Wait a couple of millisecs. Higher time freq. can result in the S[01isStartingUp] packet not beeing received
                // in Device.cs's method OnOutPacketHandler(...). Some receivers will respond and reset but sometimes not...
                SendSectorPacket(SectorEnum.Main);

                Thread.Sleep(100);

                bool hasResponse = false;

                try
                {
                    // Send the info packet and check the version number of the answear.
                    // If the new version number is to low => We require a firmware upgrade
                    hasResponse = SendInfoPacket();
                }
                catch (WordpadBadFirmwareException exception)
                {
                    // Bad firmware ends the attempts at once: Status becomes BadFirmware and the
                    // exception propagates without a retry and without disposing the device.
                    device.Status = WordpadStatusEnum.BadFirmware;
                    throw exception;
                }

                // No SystemInfo reply counts as a failed attempt, and the loop retries from the
                // sector packet.
                if (hasResponse)
                {
                    // Send my name
                    SendNamePacket();

                    // 1. Set the receiver in operational mode / Wake by call.
                    // 2. Send default channel so that we start with a channel different from 0
                    bool isActive = SendModePacket(ModeEnum.Active);

                    if (isActive)
                    {
                        // Change channel of the receiver
                        if (RadioChannel >= 1 && RadioChannel <= 80)
                        {
                            // Channels are 1 to 80 for the user but 0 to 79 on the wire, so
                            // channel 1 is sent as 0 and channel 80 as 79; any other value,
                            // including the default 0, selects automatic selection.
                            SendRfChannel(RadioChannel - 1);
                        }
                        else
                        {
                            // Automatic radio channel selection
                            SendRfChannel();
                        }
                        // Session packets go out after the channel is set, and success ends
                        // Initialize with Status Active.
                        SendMultipleSessionPackets();
                        device.Status = WordpadStatusEnum.Active;
                        return;
                    }
                }
            }
            // Reached only when none of the three attempts got both an info reply and an
            // active-mode confirmation.
            device.Dispose();
            device.Status = WordpadStatusEnum.TimedOut;
            throw new WordpadTimeOutException();
        }

        private void SendMultipleSessionPackets()
        {
            // Example: the first call in the process sends one packet, the next two, the next
            // three, and the fourth sends one again; the ticker is static, so the sequence
            // continues across instances and across Initialize and ReloadSession.
            for (int i = 0; i < sessionTicker; i++)
            {
                SendSessionPacket();
            }

            sessionTicker++;
            if (sessionTicker == 4)
            {
                sessionTicker = 1;
            }
        }
        /// <summary>
        /// When true, RfNoise reports above the threshold raise the threshold and trigger automatic
        /// channel selection.
        /// </summary>
        public bool IsInterferenceJump { get; set; }

        /// <summary>
        /// User channel 1 to 80; any other value means automatic selection in Initialize.
        /// </summary>
        public int RadioChannel { get; set; }

        /// <summary>
        /// Recomputes both flags from the pages and returns true when either differs from its
        /// previous value. The loop stops at the first page with text boxes, so each flag ends true
        /// exactly when some page has text boxes and FontHelper allows extended characters or tap
        /// mapping respectively. With no pages or no text boxes, both end false.
        /// </summary>
        public bool DetermineFontRequirements()
        {
            bool oldTapMap = isTapMapRequired;
            bool oldExtended = isExtendedRequired;

            isExtendedRequired = false;
            isTapMapRequired = false;

            if (FontHelper.IsExtendedAllowed || FontHelper.IsTapMapped)
            {
                foreach (WordpadPage page in Pages)
                {
                    if (page.HasTextboxes)
                    { 
                        if (FontHelper.IsExtendedAllowed)
                        {
                            isExtendedRequired = true;
                        }
                        if (FontHelper.IsTapMapped)
                        {
                            isTapMapRequired = true;
                            break;
                        }
                        break;
                    }
                }
            }
            return (oldTapMap != isTapMapRequired || oldExtended != isExtendedRequired);
        }

        public void OnWordpadDevicePacket(DataPacket packet)
        {
            try
            {
                // Dispatches on the code byte; the acknowledgement codes listed below and any
                // unknown code are dropped without action.
                switch ((InCodeEnum)packet.CodeByte)
                {
                    case InCodeEnum.FontRequest:	// Im asking for a missing font. I have no font at this position. Please give me.
                        OnInFontRequest(packet);
                        break;
                    case InCodeEnum.BroadcastRequest:	// Im asking for a missing broadcast. I have no broadcast at this position. Please give me.
                        OnInBroadcastRequest(packet);
                        break;
                    case InCodeEnum.RegistrationRequest:
                        OnInRegistrationRequestPacket(packet);
                        break;
                    case InCodeEnum.RegistrationConfirm:
                        OnInRegistrationConfirmPacket(packet);
                        break;
                    case InCodeEnum.JoinSession:
                        OnInJoinSessionPacket(packet);
                        break;
                    case InCodeEnum.SessionConfirm:
                        OnInSessionConfirmPacket(packet);
                        break;
                    case InCodeEnum.KeyPress:
                        OnInKeyPress(packet);
                        break;
                    case InCodeEnum.KeyStringBackup:
                        OnInKeyStringBackup(packet);
                        break;
                    case InCodeEnum.KeyString:	
                        OnInKeyString(packet);
                        break;
                    case InCodeEnum.PaintRequest:
                        OnInPaintRequest(packet);
                        break;
                    case InCodeEnum.Error:
                        OnInErrorReport(packet);
                        break;
                    case InCodeEnum.Null:
                    case InCodeEnum.NameConfirm:
                    case InCodeEnum.SystemInfo:
                    case InCodeEnum.TimeOutConfirm:
                    case InCodeEnum.BulkConfirm:
                    case InCodeEnum.ChannelConfirm:
                    case InCodeEnum.BadCommand:
                        break;
                    default:
                        break;		// Ignore the package
                }
            }
            catch (Exception exception)
            {
                // Any exception from a handler is swallowed, so the caller's receive path
                // continues; only the first is reported, and the flag is set even when no reporter
                // is attached.
                if (!inDataPacketErrorReported)
                {
                    inDataPacketErrorReported = true;
                    if (ExceptionReporter != null)
                    {
                        ExceptionReporter.ReportException(exception);
                    }

                }
            }
        }

        public IExceptionReporter ExceptionReporter { get; set; }

        #endregion

        #region Session

        /// <summary>
        /// New requests are accepted only after a session is ready and while fewer than 250 nodes
        /// exist, which also keeps node IDs, assigned as the list count, within a byte.
        /// </summary>
        private bool IsRegistrationOpen()
        {
            return (deviceNodes.Count < MaxDeviceNodes && isSessionReady);
        }

        #endregion

        #region Outgoing

        /// <summary>
        /// Purges queued output in the device; the optional mask is passed straight through, and
        /// SendSectorPacket uses the default null.
        /// </summary>
        public void InvokeOutPurge(byte?[] removalMask = null)
        {
            if (Device != null)
            {
                Device.OnOutPurge(removalMask);
            }
        }

        /// <summary>
        /// The length byte is computed at send time, so packets built from AddByte calls need no
        /// manual length, and cached font and broadcast packets are recomputed on every resend.
        /// </summary>
        public void InvokeOutDataPacket(DataPacket data, bool async, bool buffered)
        {
            if (Device != null)
            {
                data.CalculateLengthByte();
                Device.OnOutDataPacket(data, async, buffered);
            }
        }

        /// <summary>
        /// Passes the expected reply code, the position to check it at and a timeout to the device,
        /// and returns what the device returns; with no device it returns null, which every caller
        /// here reads as failure.
        /// </summary>
        protected DataPacket InvokeOutDataPacketHandshake(DataPacket data, byte code, int position, int timeout)
        {
            if (Device != null)
            {
                data.CalculateLengthByte();
                return Device.OnOutDataPacketHandshake(data, code, position, timeout);
            }
            return null;
        }

        /// <summary>
        /// Forwards the receiver's near-limit warning (true) and all-clear (false) from
        /// OnInErrorReport.
        /// </summary>
        public void InvokeOutBufferOverrun(bool isOverrun)
        {
            if (Device != null)
            {
                Device.OnOutBufferOverrun(isOverrun);
            }
        }

        #endregion

        #region Player Incoming

        /// <summary>
        /// Events are forwarded only while a game is set and are dropped otherwise; most pass the
        /// node's player, while request-update and join-session pass the node itself.
        /// </summary>
        public IWordpadGame Game { protected get; set; }

        public void InvokePlayerCommandNext(WordpadDeviceNode node)
        {
            if (Game != null)
            {
                Game.OnWordpadCommandNext(node.WordpadPlayer);
            }
        }

        public void InvokePlayerCommandPrevious(WordpadDeviceNode node)
        {
            if (Game != null)
            {
                Game.OnWordpadCommandPrevious(node.WordpadPlayer);
            }
        }

        public void InvokePlayerCommandRequestUpdate(WordpadDeviceNode node)
        {
            if (Game != null)
            {
                Game.OnWordpadCommandRequestUpdate(node);
            }
        }

        public void InvokePlayerCommandJoinSession(WordpadDeviceNode node, bool isFirstAttempt)
        {
            if (Game != null)
            {
                Game.OnWordpadCommandJoinSession(node, isFirstAttempt);
            }
        }

        public void InvokePlayerCommandLobby(WordpadDeviceNode node, bool dropIdentity)
        {
            if (Game != null)
            {
                Game.OnWordpadCommandLobby(node.WordpadPlayer, dropIdentity);
            }
        }

        public void InvokePlayerCommandStart(WordpadDeviceNode node)
        {
            if (Game != null)
            {
                Game.OnWordpadCommandStart(node.WordpadPlayer);
            }
        }

        #endregion

        #region Incoming

        /// <summary>
        /// The assigned id is at byte 3 and the MAC is read big-endian from byte 4. Confirmations
        /// for unknown MACs or with id 0xFF are ignored, and 0x00 marks the node rejected. Any
        /// other id confirms the node and schedules a bulk resend for the next JoinSession.
        /// </summary>
        private void OnInRegistrationConfirmPacket(DataPacket data)
        {
            byte id = data.GetByte(3);
            uint macAddress = data.GetIntBigEndian(4);

            WordpadDeviceNode node;
            if (!deviceNodeByMac.TryGetValue(macAddress, out node))
            {
                return;
            }

            if (id == 0xFF)
            {
                return;
            }

            if (id == 0x00)
            {
                node.Status = RegistrationEnum.Rejected;
                return;
            }

            node.Status = RegistrationEnum.Confirmed;
            isResendNecessary = true;
        }

        /// <summary>
        /// A 24-bit firmware version sits in bytes 3 to 5, most significant first, and the MAC is
        /// read big-endian from byte 6. Example: bytes 1, 2, 3 give firmware 0x010203 = 66051.
        /// </summary>
        private void OnInRegistrationRequestPacket(DataPacket data)
        {
            //ignore requests if our session isn't started or is full
            if (!IsRegistrationOpen())
            {
                return;
            }

            uint macAddress = data.GetIntBigEndian(6);
            int firmware = data.GetByte(3) << 16 | data.GetByte(4) << 8 | data.GetByte(5);

            // Disallowed MACs are answered with a kick (id 0xFF) and never enter the registries.
            if (!IsMacAddressAllowed(macAddress))
            {
                SendRegistrationKick(macAddress);
                return;
            }

            WordpadDeviceNode node;
            if (deviceNodeByMac.TryGetValue(macAddress, out node))
            {
                // A kicked node's next request is swallowed once and moves it to Ignored; a later
                // request re-registers it under its old ID, because the node and its ID are kept.
                if (node.Status == RegistrationEnum.Kicked)
                {
                    node.Status = RegistrationEnum.Ignored;
                    return;
                }

                node.Status = RegistrationEnum.Requested;
                node.Firmware = firmware;
                SendRegistrationConfirm(node);
                return;
            }

            // New nodes get their ID from the list count after adding, so IDs run 1, 2, 3 in
            // arrival order and are not reused until the registries are cleared.
            node = new WordpadDeviceNode(macAddress, firmware);
            node.Status = RegistrationEnum.Requested;
            deviceNodes.Add(node);
            node.ID = deviceNodes.Count;
            deviceNodeByMac.Add(macAddress, node);
            deviceNodeById.Add(node.ID, node);
            SendRegistrationConfirm(node);
        }

        public void ClearBlackList()
        {
            macAddressBlackList.Clear();
        }

        public void RemoveFromBlackList(uint macAddress)
        {
            macAddressBlackList.Remove(macAddress);
        }

        /// <summary>
        /// Adds the MAC only once, then kicks and puts to sleep the first registered node with that
        /// MAC; the node stays in the registries with status Kicked.
        /// </summary>
        public void AddToBlackList(uint macAddress)
        {
            if (!macAddressBlackList.Contains(macAddress))
            {
                macAddressBlackList.Add(macAddress);
            }
            foreach (WordpadDeviceNode node in deviceNodes)
            {
                if (node.MacAddress == macAddress)
                {
                    node.Status = RegistrationEnum.Kicked;
                    Sleep(node);
                    break;
                }
            }
        }

        // A black-listed player is always rejected. The white-list is only checked if it contains any entries.
        private bool IsMacAddressAllowed(uint macAddress)
        {
            if (macAddressBlackList.Contains(macAddress))
            {
                return false;
            }

            return ((macAddressWhiteList.Count > 0) ? (macAddressWhiteList.Contains(macAddress)) : (true));
        }

        /// <summary>
        /// The error code is at byte 4, and the detail byte at byte 5 depends on the code: a node
        /// ID for RetryLimitReached, a noise level for RfNoise.
        /// </summary>
        private void OnInErrorReport(DataPacket data)
        {
            InErrorCodeEnum error = (InErrorCodeEnum)data.GetByte(4);
            byte rfDetail = data.GetByte(5);

            WordpadDeviceNode node;

            switch (error)
            {
                case InErrorCodeEnum.SkippedInstruction:
                    break;

                case InErrorCodeEnum.RetryLimitReached:
                    // On a retry limit for a registered node that has a page, its paint ticker is
                    // reset; unregistered IDs are ignored.
                    if (deviceNodeById.TryGetValue(rfDetail, out node))
                    {
                        if ((node != null) && (node.Page != null))
                        {
                            node.ResetPaintTicker();
                        }
                    }
                    break;

                case InErrorCodeEnum.RfNoise:
                    //detected radio interference must raise rf threshold
                    if (rfDetail > rfThreshold && IsInterferenceJump)
                    {
                        rfThreshold += rfThresholdEscalator;	// Every time the threshold is exceeded the receiver jumps to another radio channel.
                        SendRfChannel();
                    }
                    break;

                case InErrorCodeEnum.ChannelClash:
                    DateTime now = DateTime.Now;
                    // Rate limit: a clash changes channel only if rfNextChangeDelay has passed
                    // since the last clash-driven change, so repeated clashes within five seconds
                    // cause a single change.
                    if (now.Ticks > rfNextChangeTimer)
                    {
                        rfNextChangeTimer = DateTime.Now.Ticks + rfNextChangeDelay;
                        SendRfChannel();
                    }
                    break;

                case InErrorCodeEnum.BufferOverrunNearLimitWarning:
                    InvokeOutBufferOverrun(true);
                    break;
                case InErrorCodeEnum.BufferOverrunAllClear:
                    InvokeOutBufferOverrun(false);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Answers a handset's request for a missing character by resending the cached packet whose
        /// byte 3, the character index written by CompileFontPackets, matches; codes that were
        /// never compiled are ignored.
        /// </summary>
        private void OnInFontRequest(DataPacket data)
        {
            byte id = data.GetByte(3);
            DataPacket dataPacket = Fonts.Find(p => p.GetByte(3) == id);

            if (dataPacket != null)
            {
                //Font packets must go immediately to the receiver but not the buffer
                InvokeOutDataPacket(dataPacket, true, false);
            }
        }

        /// <summary>
        /// Moves the node's paint ticker back and asks the game to repaint it; unknown IDs are
        /// ignored.
        /// </summary>
        private void OnInPaintRequest(DataPacket data)
        {
            byte id = data.GetByte(3);
            WordpadDeviceNode node;
            if (deviceNodeById.TryGetValue(id, out node))
            {
                if (node != null)
                {
                    node.RollBackPaintTicker();
                    InvokePlayerCommandRequestUpdate(node);
                }
            }
        }

        /// <summary>
        /// Same lookup as for fonts, but keyed by a 16-bit little-endian broadcast index at byte 3;
        /// unknown indices are ignored.
        /// </summary>
        private void OnInBroadcastRequest(DataPacket data)
        {
            ushort id = data.GetShortLittleEndian(3);
            DataPacket dataPacket = Broadcasts.Find(p => p.GetShortLittleEndian(3) == id);

            if (dataPacket != null)
            {
                //Broadcast packets must go immediately to the receiver but not the buffer
                InvokeOutDataPacket(dataPacket, true, false);
            }
        }

        /// <summary>
        /// A backup with the same ticker as the last handled string is dropped as already
        /// processed; any other backup is processed as a normal key string.
        /// </summary>
        private void OnInKeyStringBackup(DataPacket data)
        {
            int stringTicker = data.GetByte(3);

            if (stringTicker != keyStringTicker)
            {
                OnInKeyString(data);
            }
        }

        /// <summary>
        /// A node can take input only once it has a page, which TryPlayerEventUpdate sets, and a
        /// player.
        /// </summary>
        private bool IsNodeReady(WordpadDeviceNode node)
        {
            return (node != null && node.Page != null && node.Player != null);
        }

        /// <summary>
        /// The ticker is at byte 3, the node ID at byte 4, the character sequence at byte 5 and the
        /// string type at byte 6. The ticker is recorded before the node is checked, so strings for
        /// unknown or unready nodes still suppress their backups.
        /// </summary>
        private void OnInKeyString(DataPacket data)
        {
            int stringTicker = data.GetByte(3);		// used for multi packet conversations (this is a counter modulo 256)
            int nodeId = data.GetByte(4);

            int charSeq = data.GetByte(5);
            int packetKeyString = data.GetByte(6);	// defines the string type: e.g. key press, list check, playerText
            keyStringTicker = stringTicker;

            WordpadDeviceNode node;
            if (deviceNodeById.TryGetValue(nodeId, out node))
            {
                if (IsNodeReady(node))
                {
                    // Types below 17 are plain key strings with a game string id at byte 7, and
                    // type 2 adds a check-box list.
                    if (packetKeyString < 17)
                    {
                        //pure key string, can be one of a list or to answer a question
                        int game_string_id = data.GetByte(7);

                        if (packetKeyString == 2)
                        {
                            //this is a list of check boxes
                            int game_list_item_count = data.GetByte(8);
                            int bytesUsed = (game_list_item_count + 7) / 8;
                            bool[] list = new bool[game_list_item_count];
                            int readIndex = 9;
                            byte bitIndex = 0;
                            // The item count is at byte 8, followed by the check states packed
                            // eight per byte from byte 9, least significant bit first. Example: 10
                            // items with bytes 0x05 and 0x02 mark items 0 and 2 from the first
                            // byte and item 9 from the second.
                            for (int j = 0; j < game_list_item_count; j++)
                            {
                                if (j % 8 == 0)
                                {
                                    bitIndex = data.GetByte(readIndex++);
                                }
                                list[j] = ((bitIndex & 1) != 0);
                                bitIndex = (byte)(bitIndex >> 1);
                            }
                            node.Page.ProcessListChecks(Game, node, list, game_string_id);
                        }
                        else
                        {
                            //just a key string, send it off for processing
                            node.Page.ProcessListChecks(Game, node, null, game_string_id);
                        }
                    }
                    else
                    {
                        //these are characters packed into a text string
                        int packetIndex = packetKeyString & 0xF;
                        // Types 17 and above pack two nibbles: the high nibble is the total packet
                        // count and the low nibble the 1-based index. Example: 0x11 (17) is packet
                        // 1 of 1 and is submitted at once, while 0x21 and 0x22 are packets 1 and 2
                        // of a two-packet string.
                        int totalPackets = packetKeyString >> 4;

                        //a string that fits into a single packet is processed immediately
                        if (totalPackets == 1)
                        {
                            node.Page.ProcessTextSubmit(Game, node, new WordpadString(data), charSeq);
                            return;
                        }

                        //reset the stored packets when the first packet is received
                        if (packetIndex == 1)
                        {
                            // Packet 1 allocates a fresh store sized to the total and discards any
                            // incomplete earlier string; later packets write into that store.
                            node.StoredPackets = new DataPacket[totalPackets];
                        }

                        node.StoredPackets[packetIndex - 1] = data;

                        //make the string once the last packet has arrived
                        if (packetIndex == totalPackets)
                        {
                            // Assembled when the packet with the last index arrives, from the
                            // stored slots in index order.
                            WordpadString text = new WordpadString(node.StoredPackets);
                            node.Page.ProcessTextSubmit(Game, node, text, charSeq);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packets hold node ID and action byte pairs from byte 3, and LengthByte / 2 pairs are
        /// read.
        /// </summary>
        private void OnInKeyPress(DataPacket data)
        {
            int readIndex = 3;
            int game_pair_count = data.LengthByte / 2;

            for (int i = 0; i < game_pair_count; i++)
            {
                int nodeId = data.GetByte(readIndex++);
                byte keyAction = data.GetByte(readIndex++);

                WordpadDeviceNode node;
                if (deviceNodeById.TryGetValue(nodeId, out node))
                {
                    if (IsNodeReady(node))
                    {
                        // Action ranges: 1-39 keys, 40-44 grid page commands, 45-63 app reports
                        // 0-18, 64-127 grid positions 0-63, 128-191 the same positions with the
                        // flag set, and 192-255 list items 0-63; 0 is ignored. Example: 130 is
                        // grid position 2 with the flag true.
                        if (keyAction > 0 && keyAction < 40)
                        {
                            node.Page.ProcessKeyPress(Game, node, (KeyEnum)keyAction);
                        }
                        else if (keyAction > 39 && keyAction < 45)
                        {
                            node.Page.ProcessGridPage(Game, node, (GridPageEnum)keyAction);
                        }
                        else if (keyAction > 44 && keyAction < 64)
                        {
                            node.Page.ProcessAppReport(Game, node, (keyAction - 45));
                        }
                        else if (keyAction > 63 && keyAction < 128)
                        {
                            node.Page.ProcessGridPosition(Game, node, (keyAction - 64), false);
                        }
                        else if (keyAction > 127 && keyAction < 192)
                        {
                            node.Page.ProcessGridPosition(Game, node, (keyAction - 128), true);
                        }
                        else if (keyAction > 191)
                        {
                            node.Page.ProcessListSelect(Game, node, (keyAction - 192));
                        }
                    }
                }
            }
        }

        private void OnInSessionConfirmPacket(DataPacket data)
        {
            //update session in case the session has changed
            session = data.GetByte(3);
        }

        private void OnInJoinSessionPacket(DataPacket data)
        {
            // Node IDs run from byte 3 to byte LengthByte + 1 inclusive. Example: LengthByte 4
            // reads bytes 3, 4 and 5, so three nodes; unknown IDs are skipped.
            int maxReadIndex = data.LengthByte + 1;
            for (int i = SessionBytePosition; i <= maxReadIndex; i++)
            {
                int nodeId = data.GetByte(i);

                WordpadDeviceNode node;
                if (deviceNodeById.TryGetValue(nodeId, out node))
                {
                    if (node != null)
                    {
                        bool isFirstAttempt;
                        // JoinSession's result tells the game whether this is the node's first
                        // attempt at the current session.
                        if (node.JoinSession(session))
                        {
                            isFirstAttempt = true;
                        }
                        else
                        {
                            isFirstAttempt = false;
                        }

                        // SendBulkResend clears the flag, so several nodes in one packet trigger a
                        // single bulk resend.
                        if (isResendNecessary)
                        {
                            SendBulkResend(8);
                        }

                        node.ResetPaintTicker();
                        InvokePlayerCommandJoinSession(node, isFirstAttempt);
                    }
                }
            }
        }

        #endregion

        #region Outgoing

        /// <summary>
        /// Starts a fixed-length packet with the command code as its first added byte; callers
        /// append their parameters after it.
        /// </summary>
        private DataPacket CreateOutDataPacket(OutCodeEnum code)
        {
            DataPacket data = new DataPacket(WordPad2PacketLength, true);
            data.AddByte((byte)code);
            return data;
        }

        /// <summary>
        /// Register with id 0xFF refuses the handset with this MAC, and
        /// OnInRegistrationConfirmPacket treats the same id as a no-op on the way back.
        /// </summary>
        private void SendRegistrationKick(uint macAddress)
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.Register);
            data.AddByte(0xFF);	//rx2 device id must be communicated
            data.AddIntBigEndian(macAddress);	//the mac address is sent as a 32 bit number but only the last 24 bits are meaningful
            InvokeOutDataPacket(data, true, false);
        }

        /// <summary>
        /// Offers the node its ID; the handset's RegistrationConfirm reply moves it to Confirmed or
        /// Rejected.
        /// </summary>
        private void SendRegistrationConfirm(WordpadDeviceNode node)
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.Register);
            data.AddByte((byte)node.ID);	//rx2 device id must be communicated
            data.AddIntBigEndian(node.MacAddress);	//the mac address is sent as a 32 bit number but only the last 24 bits are meaningful
            InvokeOutDataPacket(data, true, false);
        }

        /// <summary>
        /// Sends 1 for solo buffer and 0 otherwise, without waiting for a reply.
        /// </summary>
        protected void SendBufferMode(bool soloBuffer)
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.BufferMode);
            data.AddByte(soloBuffer ? (byte)1 : (byte)0);
            InvokeOutDataPacket(data, true, false);
        }

        /// <summary>
        /// Clears isResendNecessary whatever the rate, so OnInJoinSessionPacket sends at most one
        /// resend per registration confirmation.
        /// </summary>
        protected void SendBulkResend(int rate = 0)
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.Bulk);
            data.AddByte((byte)rate);	//bulk speed 0 for 250Kbs, otherwise subsequent increases equate to a drop of 10Kbs in speed
            InvokeOutDataPacket(data, true, false);
            isResendNecessary = false;
        }

        /// <summary>
        /// With no channel, the packet carries only the code, which the existing comment calls
        /// automatic selection. Values outside 0 to 79 throw before anything is sent. Returns
        /// whether a ChannelConfirm reply came back.
        /// </summary>
        public bool SendRfChannel(int? channel = null)
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.Channel);

            // Set to a specific radio channel id, otherwise automatic radio channel selection
            if (channel != null)
            {
                if (channel >= 0 && channel <= 79)
                {
                    data.AddByte((byte)channel.Value);
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            DataPacket returnDataPacket = InvokeOutDataPacketHandshake(data, (byte)InCodeEnum.ChannelConfirm, 2, channelConfirmTimeOut);

            if (returnDataPacket != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filled from the SystemInfo reply by SendInfoPacket; the values stay as they were if a
        /// later info request gets no reply.
        /// </summary>
        public ulong ReceiverMac { get; private set; }

        public byte ReceiverMajorVersion { get; private set; }

        public byte ReceiverMinorVersion { get; private set; }

        protected bool SendInfoPacket()
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.Info);
            DataPacket returnDataPacket = InvokeOutDataPacketHandshake(data, (byte)InCodeEnum.SystemInfo, 2, infoConfirmTimeOut);

            if (returnDataPacket == null)
            {
                return false;
            }
            // The MAC is read little-endian from byte 6, then the major, minor and a third version
            // byte from bytes 10 to 12 are packed as major<<16 | minor<<8 | third. Example: 2, 5,
            // 1 gives 0x020501 = 132353, which must not be below the required version, or the
            // method throws.
            ReceiverMac = returnDataPacket.GetIntLittleEndian(6);
            ReceiverMajorVersion = returnDataPacket.GetByte(10);
            ReceiverMinorVersion = returnDataPacket.GetByte(11);
            ProgramHelper.ReceiverDetectedVersion = (ReceiverMajorVersion << 16) | (ReceiverMinorVersion << 8) | returnDataPacket.GetByte(12);
            // compare version numbers
            if (ProgramHelper.ReceiverDetectedVersion < ProgramHelper.RequiredReceiverVersion)
            {
                throw new WordpadBadFirmwareException(ProgramHelper.ReceiverDetectedVersion, ProgramHelper.RequiredReceiverVersion);
            }

            return true;
        }

        /// <summary>
        /// Sent unbuffered, without waiting for a reply.
        /// </summary>
        protected void SendDumpPacket()
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.DumpMemory);
            InvokeOutDataPacket(data, false, false);
        }

        protected void SendSectorPacket(SectorEnum sector)
        {
            // Purges queued output before the sector switch, so anything still waiting is dropped.
            InvokeOutPurge();

            DataPacket data = CreateOutDataPacket(OutCodeEnum.Sector);
            data.AddByte((byte)sector);
            InvokeOutDataPacket(data, false, false);
        }

        /// <summary>
        /// Extra is sent as wire mode 1, the Sequence value, with the broadcast included; other
        /// modes go out as their own value without it. A reference is included whenever a paint id
        /// is given, and marked implicit only when no broadcast goes with it.
        /// </summary>
        public void SendPaintPacket(PaintStream paintStream, PaintStream.PaintEnum? paintId, int id, SendPaintEnum mode)
        {
            byte pMode;
            bool includeBroadcast;
            if(mode == SendPaintEnum.Extra)
            {
                pMode = 1;
                includeBroadcast = true;
            }
            else
            {
                pMode = (byte)mode;
                includeBroadcast = false;
            }

            bool isReferenceImplicit = (!includeBroadcast && paintId != null);
            bool includeReference = paintId != null;

            DataPacket data = paintStream.ConstructPaintPacket(pMode, (byte)id, paintId, isReferenceImplicit, includeReference, includeBroadcast);
            // Paint packets are the only ones in this class sent with the buffered flag set.
            InvokeOutDataPacket(data, true, true);
        }

        /// <summary>
        /// Read by SendNamePacket during Initialize, so it must be set before Initialize to reach
        /// the receiver.
        /// </summary>
        public string ReceiverName { get; set; }

        /// <summary>
        /// Always sends exactly eight bytes: the name's characters in order, skipping any at or
        /// above 128, then spaces. Example: "Café" sends C, a, f and five spaces, and longer names
        /// are cut after eight usable characters. A null or blank name sends nothing.
        /// </summary>
        protected void SendNamePacket()
        {
            if (!string.IsNullOrWhiteSpace(ReceiverName))
            {
                DataPacket data = CreateOutDataPacket(OutCodeEnum.Name);
                int count = 0;
                int charPointer = 0;
                while (count < 8)
                {
                    char c = ' ';
                    if (charPointer < ReceiverName.Length)
                    {
                        c = ReceiverName[charPointer];
                        charPointer++;
                    }
                    if (c < 128)//illegal characters are not added to data
                    {
                        count++;
                        data.AddByte((byte)c);
                    }
                }
                InvokeOutDataPacket(data, false, false);
            }
        }

        /// <summary>
        /// Returns true when a ModeConfirm reply arrives; Initialize, ReloadSession, Sleep and
        /// WakeUp set the device status from this result.
        /// </summary>
        protected bool SendModePacket(ModeEnum mode)
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.Mode);
            data.AddByte((byte)mode);
            DataPacket returnDataPacket = InvokeOutDataPacketHandshake(data, (byte)InCodeEnum.ModeConfirm, 2, modeConfirmTimeOut);

            if (returnDataPacket != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// On success, the session byte from the reply replaces the stored session that later
        /// JoinSession packets hand to nodes.
        /// </summary>
        public bool SendSessionPacket()
        {
            DataPacket data = CreateOutDataPacket(OutCodeEnum.Session);
            DataPacket returnDataPacket = InvokeOutDataPacketHandshake(data, (byte)InCodeEnum.SessionConfirm, 2, infoConfirmTimeOut);

            if (returnDataPacket != null)
            {
                session = returnDataPacket.GetByte(SessionBytePosition);
                return true;
            }
            return false;
        }
        #endregion

        #region Interface

        /// <summary>
        /// Latches like the incoming-packet flag, but is set only after a report has actually been
        /// made.
        /// </summary>
        private bool playerUpdateErrorReported;

        /// <summary>
        /// Zones with more than one page choose a page by the player's zone version, and others use
        /// their single page. The choice is stored on the node before painting, so later key
        /// presses go to that page. A null hint repaints everything; otherwise the hint is passed
        /// on for a partial update.
        /// </summary>
        private void TryPlayerEventUpdate(WordpadPlayer player, object hint)
        {
            WordpadDeviceNode node = player.DeviceNode as WordpadDeviceNode;
            if (node == null)
            {
                throw new ArgumentException("device node is not a wordpad2devicenode");
            }

            //init node interface if required
            WordpadPage newPage = null;
            if (player.CurrentZone.Pages.Length > 1)
            {
                int zoneVersion = player.GetZoneVersion(player, hint);
                newPage = player.CurrentZone.Pages[zoneVersion];
            }
            else
            {
                newPage = player.CurrentZone.Page;
            }
            node.Page = newPage;

            if (node.Page == null)
            {
                throw new InvalidOperationException("missing interface page");
            }

            if (hint == null)
            {
                node.Page.SendPaintRedraw(this, player);
            }
            else
            {
                node.Page.SendPaintUpdate(this, player, hint);
            }
        }


        public void OnGameEventShutdown()
        {
            Shutdown();
        }

        /// <summary>
        /// Ignored when the player is in no zone. Exceptions are swallowed and the first is
        /// reported if a reporter exists; because the flag is set only after reporting, a reporter
        /// attached later still receives one.
        /// </summary>
        public void OnWordpadEventUpdate(WordpadPlayer player, object hint)
        {
            if (player.CurrentZone == null)
            {
                return;
            }

            try
            {
                TryPlayerEventUpdate(player, hint);
            }
            catch (Exception exception)
            {
                if (!playerUpdateErrorReported)
                {
                    if (ExceptionReporter != null)
                    {
                        ExceptionReporter.ReportException(exception);
                        playerUpdateErrorReported = true;
                    }
                }
            }

        }

        public void InitialiseSession()
        {
            // Previous broadcast packets, references and page links are cleared first.
            ClearBroadcasts();

            // With no units the method returns here, leaving isSessionReady unchanged and sending
            // no session, so registration stays as it was.
            if (allUnits.Count == 0)
            {
                return;
            }

            // Each unit's broadcast paints become references; optimisable units merge references
            // with equal packet counts, and the surviving references are linked to every page
            // containing the unit.
            foreach (WordpadInterfaceUnit unit in allUnits)
            {
                PaintStream[] paints = unit.GetBroadcasts();

                //create broadcast references
                List<BroadcastReference> unitReferences = new List<BroadcastReference>();
                foreach (PaintStream pStream in paints)
                {
                    unitReferences.Add(new BroadcastReference(pStream, unit));
                }

                if (unit.IsOptimizable)
                {
                    OptimiseBroadcastReferences(unitReferences);
                }

                //add these references to the full list
                foreach (BroadcastReference reference in unitReferences)
                {
                    BroadcastReferences.Add(reference);
                }

                //link broadcast references with the pages that use them
                foreach (WordpadPage page in Pages)
                {
                    if (page.Contains(unit))
                    {
                        page.AddBroadcastReferences(unitReferences.ToArray());
                    }
                }
            }

            //create font and broadcast packets
            CompileFontPackets();
            // Font packets must already be compiled here, because CompileBroadcastPackets counts
            // two slots per font packet against the 1024 limit and may throw
            // WordpadMemoryException.
            CompileBroadcastPackets();

            // The session is requested and registration opened before broadcasts and fonts go out;
            // clearing isResendNecessary afterwards means no JoinSession triggers a bulk resend
            // until a new registration is confirmed.
            SendSessionPacket();
            isSessionReady = true;

            //fonts and broadcasts must go immediately to the receiver but not the buffer
            SendBroadcastPackets();
            SendFontPackets();
            isResendNecessary = false;
        }

        /// <summary>
        /// One packet per character: the Font code, the character index, then the glyph data from
        /// FontHelper; OnInFontRequest matches requests against that index at byte 3.
        /// </summary>
        private void CompileFontPackets()
        {
            Fonts.Clear();
            for (int i = 0; i < FontHelper.CharacterCount; i++)
            {
                byte[] dataBytes = FontHelper.GetCharacterData(i);

                DataPacket data = new DataPacket(WordPad2PacketLength, true);
                data.AddByte((byte)OutCodeEnum.Font);	//descriminator
                data.AddByte((byte)i);	//character code
                data.AddBytes(dataBytes, true);
                Fonts.Add(data);
            }
        }

        private void SendFontPackets()
        {
            // Each font packet is handed to the device twice in a row.
            foreach (DataPacket dataPacket in Fonts)
            {
                //fonts must go immediately to the receiver but not the buffer
                InvokeOutDataPacket(dataPacket, true, false);
                InvokeOutDataPacket(dataPacket, true, false);
            }
        }

        /// <summary>
        /// A lighter re-handshake than Initialize: no info, name or channel packets, and only
        /// broadcasts are resent, not fonts. Registries are kept. After three failed attempts
        /// Status becomes Error, without an exception.
        /// </summary>
        public void ReloadSession()
        {
            for (int i = 0; i < maxInitRetries; i++)
            {
                SendSectorPacket(SectorEnum.Main);	// Wait a couple of millisecs. Higher time freq. can result in the S[01] packet not beeing received
                Thread.Sleep(100);

                bool IsActive = SendModePacket(ModeEnum.Active);

                if (IsActive)
                {
                    SendMultipleSessionPackets();
                    isSessionReady = true;
                    SendBroadcastPackets();
                    Device.Status = WordpadStatusEnum.Active;
                    return;
                }
            }
            Device.Status = WordpadStatusEnum.Error;
        }

        /// <summary>
        /// Empties the packets, the references and every page's links to them, so the next compile
        /// starts from nothing.
        /// </summary>
        protected void ClearBroadcasts()
        {
            Broadcasts.Clear();
            BroadcastReferences.Clear();
            foreach (WordpadPage page in Pages)
            {
                page.ClearBroadcastReferences();
            }
        }

        /// <summary>
        /// Equivalence is judged by packet count alone: Find returns the first reference with the
        /// same count, and any later one is merged into it and removed. The i-- keeps the loop on
        /// the element that moves into the removed slot. Example: counts 2, 3, 2 leave 2 (holding
        /// the third) and 3.
        /// </summary>
        private void OptimiseBroadcastReferences(List<BroadcastReference> references)
        {
            int groupCount = 0;
            for (int i = 0; i < references.Count; i++)
            {
                BroadcastReference reference = references[i];
                BroadcastReference master = references.Find(x => (x.PacketCount == reference.PacketCount));
                if (master == null)
                {
                    throw new InvalidOperationException();
                }

                if (master != reference)
                {
                    groupCount++;

                    //equivalence between these two references has been established
                    //remove the unnecessary reference - original reference must transmit
                    master.Add(reference);
                    references.RemoveAt(i--);
                }
            }
        }

        //entry points are indexed first, all other references after them
        private int CalculateBroadcastIndices()
        {
            // Example: entry A with 3 packets, non-entry B with 2 and entry C with 1 give A 0, C 3
            // and B 4, and the method returns 6, the first index after the interface broadcasts.
            ushort index = 0;
            foreach (BroadcastReference reference in BroadcastReferences)
            {
                if (reference.IsEntryPoint())
                {
                    reference.BroadcastIndex = index;
                    index += (ushort)reference.TotalPacketCount;
                }
            }

            foreach (BroadcastReference reference in BroadcastReferences)
            {
                if (!reference.IsEntryPoint())
                {
                    reference.BroadcastIndex = index;
                    index += (ushort)reference.TotalPacketCount;
                }
            }

            return index;
        }

        /// <summary>
        /// Excess over the limit from the last compile, or 0 after a compile that fits; static, so
        /// it reflects the most recent compile by any instance.
        /// </summary>
        public static int PreviousPacketOverrun { get; private set; }

        /// <summary>
        /// Interface broadcast indices plus two per font packet.
        /// </summary>
        public int TotalPacketCount { get; private set; }

        protected void CompileBroadcastPackets()
        {
            Broadcasts.Clear();

            //each possible foreground will need a broadcast stream - for generating the foregroundstack
            foreach (WordpadPage page in Pages)
            {
                // Packaging pages get a placeholder reference now, so it is counted in the
                // indices; its paint is replaced once the core paint is created below.
                if (page.IsPackagingEnabled)
                {
                    page.PackageReference = new BroadcastReference(emptyPaintStream, null);
                    BroadcastReferences.Add(page.PackageReference);
                }
            }

            int interfaceEndIndex = CalculateBroadcastIndices();

            TotalPacketCount = interfaceEndIndex;
            TotalPacketCount += (Fonts.Count * 2);

            // Example: 900 interface indices and 70 font packets make 1040, so
            // PreviousPacketOverrun becomes 16 and the compile throws.
            if (TotalPacketCount > MaxBroadcastsCount)
            {
                PreviousPacketOverrun = TotalPacketCount - MaxBroadcastsCount;
                throw new WordpadMemoryException();
            }
            PreviousPacketOverrun = 0;
            AssignAndResolveIds();

            foreach (WordpadPage page in Pages)
            {
                PaintStream pStream = page.CreateCorePaint();

                if (page.PackageReference != null)
                {
                    // A package is limited to 30 bytes, and a larger core paint throws.
                    if (pStream.Length > MaxBroadcastBytesPerPacket)
                    {
                        throw new InvalidOperationException("cannot use packages over 30B");
                    }
                    page.PackageReference.ReplacePaint(pStream);
                }
            }

            foreach (BroadcastReference reference in BroadcastReferences)
            {
                reference.AssignBroadcastIndex();
            }

            //all of the core PaintStreams have been  compiled and optimised sufficiently to determine the absolute broadcast indices usages
            //these must be resolved in order from lowest to highest
            BroadcastReferences.Sort((r1, r2) => (r1.BroadcastIndex.CompareTo(r2.BroadcastIndex)));

            // References are resolved and compiled in ascending index order, so Broadcasts ends up
            // holding packets sorted by index.
            foreach (BroadcastReference reference in BroadcastReferences)
            {
                reference.ResolveProgressBar(interfaceEndIndex, FontHelper.CharacterCount);
                reference.ResolveBroadcastIndex();
                Broadcasts.AddRange(reference.CompilePacketList());
            }
        }

        private void WriteSimultaneousUnitMatrix()
        {
            foreach (WordpadInterfaceUnit unit in pageIndependentUnits)
            {
            }

            //determine page co-existence
            //all units required on the same page must ALWAYS be transmitted at the same time 
            //otherwise priorities will deliver alternating updates (e.g. quiz question and whiteboard dynamic boxes)
            foreach (WordpadInterfaceUnit unit1 in pageIndependentUnits)
            {
                foreach (WordpadInterfaceUnit unit2 in pageIndependentUnits)
                {
                }
            }
        }

        /// <summary>
        /// Ranges are sprites 0-31, palettes 0-15 and paints 1-23; each call returns the first id
        /// above those taken by page-independent units, and these three values are passed to every
        /// page.
        /// </summary>
        private void AssignAndResolveIds()
        {
            WriteSimultaneousUnitMatrix();

            int spriteIndex = AssignIds(AssignIdEnum.Sprite, 0, 31);
            int paletteIndex = AssignIds(AssignIdEnum.Palette, 0, 15);
            int paintIndex = AssignIds(AssignIdEnum.Paint, 1, 23);

            //resolve sprite, palette and paint ids for all pages
            foreach (WordpadPage page in Pages)
            {
                page.AssignAndResolveIds(spriteIndex, paletteIndex, paintIndex);
            }
        }

        protected void SendBroadcastPackets()
        {
            foreach (DataPacket dataPacket in Broadcasts)
            {
                //broadcasts must go immediately to the receiver, but not the buffer
                InvokeOutDataPacket(dataPacket, true, false);
            }
        }

        #endregion

        #region Units

        /// <summary>
        /// Every required unit, page-independent units first, then page-dependent ones, sorted so
        /// broadcast-priority units lead; InitialiseSession builds broadcasts in this order.
        /// </summary>
        protected List<WordpadInterfaceUnit> allUnits = new List<WordpadInterfaceUnit>();
        private List<WordpadInterfaceUnit> pageDependentUnits = new List<WordpadInterfaceUnit>();
        private List<WordpadInterfaceUnit> pageIndependentUnits = new List<WordpadInterfaceUnit>();

        /// <summary>
        /// Overrides register units through AddPageIndependentUnit; CreateInterfaceUnits later
        /// keeps only those whose IsRequired is true.
        /// </summary>
        protected abstract void CreatePageIndependentInterfaceUnits();

        public void CreateInterfaceUnits()
        {
            allUnits.Clear();
            pageDependentUnits.Clear();
            pageIndependentUnits.Clear();

            CreatePageIndependentInterfaceUnits();

            foreach (WordpadPage page in Pages)
            {
                // Per page: clean it, add the main entry unit, offer the page-independent units,
                // add its own units, collect those, then compile the main entry unit.
                page.Clean();
                page.AddMainEntryUnit(isTapMapRequired);
                page.AddRequiredPageIndependentUnits(pageIndependentUnits.ToArray());
                page.AddPageDependentUnits();

                pageDependentUnits.AddRange(page.GetPageDependentInterfaceUnits());
                page.CompileMainEntryUnit();
            }

            //remove unused units and establish comprehensive unit arrays for assigning ids later on!
            for (int i = 0; i < pageIndependentUnits.Count; i++)
            {
                // Units whose IsRequired is false are dropped; i is stepped back after Remove so
                // the unit shifted into slot i is not skipped.
                WordpadInterfaceUnit unit = pageIndependentUnits[i];
                if (!unit.IsRequired)
                {
                    pageIndependentUnits.Remove(unit);
                    i--;
                }
            }

            allUnits.AddRange(pageIndependentUnits);
            allUnits.AddRange(pageDependentUnits);

            //units with broadcast priority come first
            allUnits.Sort((u1, u2) => (u2.IsBroadcastPriority.CompareTo(u1.IsBroadcastPriority)));
        }

        /// <summary>
        /// Two units conflict when any single page requires both; AssignIds gives conflicting units
        /// disjoint id ranges, while units never on the same page may share ids.
        /// </summary>
        private bool AreUnitsRequiredSimultaneously(WordpadInterfaceUnit unit1, WordpadInterfaceUnit unit2)
        {
            foreach (WordpadPage page in Pages)
            {
                if (page.IsInterfaceUnitRequired(unit1) &&
                    page.IsInterfaceUnitRequired(unit2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects which unit count and offset AssignIds works on.
        /// </summary>
        private enum AssignIdEnum
        {
            Sprite,
            Palette,
            Paint,
        }

        /// <summary>
        /// Values of the code byte in packets from the receiver; OnWordpadDevicePacket switches on
        /// them, and the handshakes wait for the confirm codes.
        /// </summary>
        protected enum InCodeEnum : byte
        {
            Null = 0,
            ReceiverProgramConfirm = 19,
            ModeConfirm = 160,
            RadioAck = 161,
            RadioNack = 162,
            RadioConfirm = 163,
            RegistrationRequest = 224,
            RegistrationConfirm = 225,
            KeyPress = 226,
            BroadcastRequest = 227,
            FontRequest = 228,
            KeyString = 230,
            Error = 231,
            JoinSession = 232,
            SessionConfirm = 233,
            NameConfirm = 234,
            SystemInfo = 235,
            TimeOutConfirm = 236,
            BulkConfirm = 237,
            ChannelConfirm = 238,
            KeyStringBackup = 240,
            PaintRequest = 242,
            BadCommand = 239,
        }

        /// <summary>
        /// Error codes carried in byte 4 of Error packets; OnInErrorReport acts on only some of
        /// them.
        /// </summary>
        private enum InErrorCodeEnum : byte
        {
            Ok = 0,
            UnknownCommand = 1,
            InvalidParameter = 2,
            MissingPackage = 3,
            OutOfHandles = 4,
            SkippedInstruction = 5,
            RfNoise = 6,
            ChannelClash = 7,
            BufferOverrun = 8,
            RetryLimitReached = 9,
            BufferOverrunNearLimitWarning = 10,
            BufferOverrunAllClear = 11,
            JoinSessionRequestRepeated = 12,
        }

        /// <summary>
        /// Mode byte sent by SendModePacket.
        /// </summary>
        protected enum ModeEnum : byte
        {
            Off = 0,
            Active = 1,
            Sleep = 2,
            Addressing = 3,
        }

        /// <summary>
        /// Command codes written as the first byte of each outgoing packet; CompileFontPackets
        /// writes Font directly.
        /// </summary>
        public enum OutCodeEnum : byte
        {
            Null = 0,
            Sector = 1,
            Mode = 128,
            OffProgram = 129,
            RadioTest = 130,
            Paint = 192,
            Register = 193,
            Broadcast = 194,
            Font = 195,
            Brightness = 196,
            Session = 197,
            Name = 198,
            TimeOut = 199,
            Info = 200,
            Bulk = 201,
            Channel = 202,
            SoftReset = 203,
            ActiveProgram = 204,
            ProbeChannels = 205,
            DumpMemory = 206,
            BufferMode = 207,
        }

        protected enum SectorEnum : byte
        {
            Boot = 1,
            Main = 2,
            AnyHandset = 3,
        }

        /// <summary>
        /// Wire paint modes, except that Extra is sent as 1 with the broadcast included.
        /// </summary>
        public enum SendPaintEnum : byte
        {
            NewSession = 0,
            Sequence = 1,
            Stateless = 2,
            Extra = 3,
        }

        /// <summary>
        /// First-fit packing: units are visited in the order set by sortMode (1 ascending count, 2
        /// descending, 3 and 4 by ToString ascending and descending, anything else unchanged). Each
        /// unit takes the lowest offset whose slots hold no unit sharing a page with it. Returns
        /// the lowest id above every assigned block, or startId if none. The sort reorders
        /// pageIndependentUnits itself, and assignments overwrite the units' offsets.
        /// </summary>
        private int AssignIds(AssignIdEnum resourceType, int startId, int endId, int sortMode, bool debugOutput)
        {
            int range = endId - startId + 1;

            switch (sortMode)
            {
                case 1:
                    pageIndependentUnits.Sort((u1, u2) =>
                    {
                        switch (resourceType)
                        {
                            case AssignIdEnum.Sprite:
                                return (u1.SpriteCount.CompareTo(u2.SpriteCount));
                            case AssignIdEnum.Palette:
                                return (u1.PaletteCount.CompareTo(u2.PaletteCount));
                            case AssignIdEnum.Paint:
                                return (u1.ReferencedPaintCount.CompareTo(u2.ReferencedPaintCount));
                            default:
                                throw new ArgumentOutOfRangeException("resourceType");
                        }
                    });
                    break;

                case 2:
                    pageIndependentUnits.Sort((u1, u2) =>
                    {
                        switch (resourceType)
                        {
                            case AssignIdEnum.Sprite:
                                return (u2.SpriteCount.CompareTo(u1.SpriteCount));
                            case AssignIdEnum.Palette:
                                return (u2.PaletteCount.CompareTo(u1.PaletteCount));
                            case AssignIdEnum.Paint:
                                return (u2.ReferencedPaintCount.CompareTo(u1.ReferencedPaintCount));
                            default:
                                throw new ArgumentOutOfRangeException("resourceType");
                        }
                    });
                    break;
                case 3:
                    pageIndependentUnits.Sort((u1, u2) => (u1.ToString().CompareTo(u2.ToString())));
                    break;
                case 4:
                    pageIndependentUnits.Sort((u1, u2) => (u2.ToString().CompareTo(u1.ToString())));
                    break;

                default:
                    break;
            }

            // One list per id in the range, holding the units placed on that id.
            List<WordpadInterfaceUnit>[] possibilities = new List<WordpadInterfaceUnit>[range];
            int nextOffset = startId;
            for (int i = 0; i < range; i++)
            {
                possibilities[i] = new List<WordpadInterfaceUnit>();
            }

            foreach (WordpadInterfaceUnit unit in pageIndependentUnits)
            {
                int unitResourceCount;
                switch (resourceType)
                {
                    case AssignIdEnum.Sprite:
                        unitResourceCount = unit.SpriteCount;
                        break;
                    case AssignIdEnum.Palette:
                        unitResourceCount = unit.PaletteCount;
                        break;
                    case AssignIdEnum.Paint:
                        unitResourceCount = unit.ReferencedPaintCount;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("resourceType");
                }

                bool unitAssigned = false;
                // Example: the sprite range 0-31 has 32 slots, so a unit needing 3 can start at
                // offsets 0 to 29. A unit needing 0 fits at offset 0 and leaves the result
                // unchanged, while one needing more than the range never enters the loop and
                // throws below.
                for (int offset = 0; offset < range + 1 - unitResourceCount; offset++)
                {
                    unitAssigned = true;
                    for (int i = 0; i < unitResourceCount; i++)
                    {
                        foreach (WordpadInterfaceUnit existingUnit in possibilities[offset + i])
                        {
                            if (AreUnitsRequiredSimultaneously(existingUnit, unit))
                            {
                                unitAssigned = false;
                                break;
                            }
                        }
                    }

                    if (unitAssigned)
                    {
                        switch (resourceType)
                        {
                            case AssignIdEnum.Sprite:
                                unit.SpriteOffset = (offset + startId);
                                break;
                            case AssignIdEnum.Palette:
                                unit.PaletteOffset = (offset + startId);
                                break;
                            case AssignIdEnum.Paint:
                                unit.PaintOffset = (offset + startId);
                                break;
                        }

                        for (int i = 0; i < unitResourceCount; i++)
                        {
                            possibilities[offset + i].Add(unit);
                        }

                        // Example: with startId 1, a unit of 4 paints placed at offset 2 takes ids
                        // 3 to 6 and raises the result to at least 7.
                        nextOffset = Math.Max(nextOffset, unitResourceCount + offset + startId);
                        break;
                    }
                }

                if (!unitAssigned)
                {
                    throw new InvalidOperationException("cannot find space for page independent unit: " + unit.ToString());
                }
            }
            return nextOffset;
        }


        /// <summary>
        /// Tries all four sort modes and keeps the lowest result, the first on ties. Each trial
        /// overwrites unit offsets, so mode 4's assignment is in force afterwards, and the best
        /// mode is rerun only when mode 4's result differs. Example: results 10, 8, 9, 8 return 8
        /// with mode 4's offsets, while 10, 8, 9, 9 rerun mode 2.
        /// </summary>
        private int AssignIds(AssignIdEnum resourceType, int startId, int endId)
        {
            int beginSortMode = 1;
            int bestSortMode = beginSortMode;
            int bestReturnValue = AssignIds(resourceType, startId, endId, beginSortMode, true);
            int newReturnValue = bestReturnValue;

            for (int sortMode = 2; sortMode <= 4; sortMode++)
            {
                newReturnValue = AssignIds(resourceType, startId, endId, sortMode, true);
                if (newReturnValue < bestReturnValue)
                {
                    bestSortMode = sortMode;
                    bestReturnValue = newReturnValue;
                }
            }

            if (bestReturnValue == newReturnValue)
            {
                return newReturnValue;
            }

            bestReturnValue = AssignIds(resourceType, startId, endId, bestSortMode, true);

            return bestReturnValue;
        }

        /// <summary>
        /// Null is rejected, and duplicates are not checked.
        /// </summary>
        protected void AddPageIndependentUnit(WordpadInterfaceUnit unit)
        {
            if (unit == null)
            {
                throw new ArgumentNullException();
            }
            pageIndependentUnits.Add(unit);
        }
        #endregion
    }
}
