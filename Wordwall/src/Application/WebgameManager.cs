/*
 * Connects the open document's game to a webgame device and feeds the device the data it sends to
 * players. IsLocal picks the offline or online device. Initialize and RestartSession open a
 * session on that device, and ShowOptions reopens it when the network settings change.
 * StartWebgame and StopWebgame swap the device's interface between the document's game and a
 * placeholder game, under deviceLock. StartWebgame then builds images and colour palettes on a
 * background worker. SetNameMode and the debounced EditNameList push player name lists, and the
 * private helpers turn objects, visuals and theme colours into delimited text, base64 data URIs
 * and hex strings.
 */
using System;
using System.Windows;
using System.Text;
using System.Collections.Generic;
using System.Windows.Media;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Response.Core;
using System.Drawing.Imaging;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Response.Webgame.Device.Offline;
using MILATOR.Response.Webgame.Device;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Games.Wordpad;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Rendering;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.View.Edit.Document.WebSetup;
using MILATOR.Wordwall.View.Play.Controls.Helpers;
using MILATOR.Wordwall.View.Toolbox.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Threading;
using MILATOR.Wordwall.View.Play.Controls;
using System.IO;
using MILATOR.Wordwall.View.Edit.Main;
using MILATOR.Wordwall.Localization;
using ThreadProtectionEnum = MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum;

namespace MILATOR.Wordwall.Application
{         
    internal static partial class WebgameManager
    {
        /// <summary>
        /// Prefixes that turn base64 image bytes into data URIs; CreateBestImageSrc picks the one
        /// that matches the encoder whose output it returns.
        /// </summary>
        private const string webgamePngImageHeader = "data:image/png;base64,";
        private const string webgameJpegImageHeader = "data:image/jpeg;base64,";
        private const int numberOfLayouts = 4;
        private const double minScale = 0.5;
        /// <summary>
        /// JPEG quality level tried for opaque images; CreateBestImageSrc keeps the JPEG only if it
        /// comes out smaller than the PNG.
        /// </summary>
        private const int jpegQuality = 90;

        /// <summary>
        /// Placeholder game whose interface StopWebgame installs, so the device still has an
        /// interface when no real game runs.
        /// </summary>
        private static WebgameNoGame noWebgameGame = WebgameNoGame.Create();
        /// <summary>
        /// Custom port number whose blocked-port warning was last shown, so the same port is not
        /// reported twice; it starts at 0.
        /// </summary>
        private static int customPortErrorShown = 0;
        /// <summary>
        /// Makes the default-port warning appear at most once, because nothing here resets the
        /// flag.
        /// </summary>
        private static bool isDefaultPortErrorShown = false;
        /// <summary>
        /// Serializes StartWebgame and StopWebgame while they wire interface, device and game
        /// together, so the two swaps cannot interleave their assignments.
        /// </summary>
        private static object deviceLock = new object();
        /// <summary>
        /// Last mode passed to SetNameMode; a change clears the register's names, and the debounce
        /// timer reads it before sending.
        /// </summary>
        private static NameModeEnum editNameListMode;
        private static readonly object editNameListLock = new object();
        /// <summary>
        /// Debounce timer for EditNameList; it is null while no edit is pending and is created
        /// again on the next edit.
        /// </summary>
        private static ThreadManager editNameListTm = null;
        /// <summary>
        /// Timer ticks since the latest edit; every EditNameList call resets it to 0.
        /// </summary>
        private static int editNameListCounter = 0;
        private static List<PlayerIdentity> editNameListIdentities = null;
        /// <summary>
        /// Paired by index with layoutHeights, so each pair is the other's size turned sideways,
        /// e.g. 590x1050 and 1050x590.
        /// </summary>
        private static readonly int[] layoutWidths = new int[] { 590, 690, 920, 1050 };
        private static readonly int[] layoutHeights = new int[] { 1050, 920, 690, 590 };

        public static void Initialize()
        {
            // Forces offline mode here, so the next line always selects the offline device,
            // whatever IsLocal held before.
            isLocal = true;
            Device = IsLocal ? (IWebgameDevice)WordwallApp.TheOfflineWebgameDevice : (IWebgameDevice)WordwallApp.TheOnlineWebgameDevice;
            Device.OnWebgameDeviceCommandSessionOpen(WordwallApp.UserId, GetHostName());

            // Runs after Device is assigned because StopWebgame sets Device.Interface; it also
            // reads DocumentManager.TheDocument.TheView, so a document must already exist.
            StopWebgame();

            // The main window can still be null during startup; DisplayUrl passes an empty string
            // rather than null when there is no URL.
            if (WordwallApp.TheMainWindow != null) WordwallApp.TheMainWindow.OnWebgameAddressChanged(DisplayUrl);
        }

        public static void ShutdownWebgames()
        {
            // Both devices are closed, not only the active one, since either may have held a
            // session during the run.
            WordwallApp.TheOnlineWebgameDevice.OnWebgameDeviceCommandSessionClose();
            WordwallApp.TheOfflineWebgameDevice.OnWebgameDeviceCommandSessionClose();

            string errorStr = WordwallApp.TheOfflineWebgameDevice.ErrorLog;
            if (errorStr != null)
            {
                // Caps the report at 16384 characters; a 20000-character log is cut to its first
                // 16384.
                int errorStrCheckLength = 16 * 1024;
                if(errorStr.Length > errorStrCheckLength) errorStr = errorStr.Substring(0,errorStrCheckLength);
                ServiceManager.RequestReportError(errorStr);
            }
        }

        public static bool HasBeenUsed { get; private set; }

        public static bool CheckIfGameCanStart()
        {
            // A game can start only once the device reports a URL that is not blank.
            return HasUrl;
        }

        public static bool IsLocal
        {
            get { return isLocal; }
            set { isLocal = value; }
        } private static bool isLocal;

        private static string GetHostName()
        {
            // A blank or whitespace display name becomes null, so the device never receives
            // whitespace as a host name.
            if (!string.IsNullOrWhiteSpace(WordwallApp.DisplayName)) return WordwallApp.DisplayName;
            return null;
        }

        public static IWebgameDevice Device { get; private set; }

        public static void RestartSession()
        {
            // Device is null only if no session was ever opened; otherwise the old session is
            // closed before the device is chosen again.
            if (Device != null) Device.OnWebgameDeviceCommandSessionClose();

            Device = IsLocal ? (IWebgameDevice)WordwallApp.TheOfflineWebgameDevice : (IWebgameDevice)WordwallApp.TheOnlineWebgameDevice;
            Device.OnWebgameDeviceCommandSessionOpen(WordwallApp.UserId, GetHostName());

            // The placeholder interface is installed on the newly chosen device, and
            // ShowLocalErrors then reads that device's state after the reopen.
            StopWebgame();
            ShowLocalErrors();

            if (WordwallApp.TheMainWindow != null) WordwallApp.TheMainWindow.OnWebgameAddressChanged(DisplayUrl);
        }

        public static bool HasLocalErrors
        {
            // Reads the offline device even when online mode is active, unlike ShowLocalErrors,
            // which returns early in online mode.
            get { return WordwallApp.TheOfflineWebgameDevice.IsDefaultPortError || WordwallApp.TheOfflineWebgameDevice.IsCustomPortError; }
        }

        public static void ShowLocalErrors()
        {
            // Port warnings only concern the offline device, so nothing is shown in online mode.
            if (!IsLocal) return;

            // A default-port error takes precedence; while it holds, the custom-port warning is
            // not checked at all.
            if (WordwallApp.TheOfflineWebgameDevice.IsDefaultPortError)
            {
                if (!isDefaultPortErrorShown)
                {
                    isDefaultPortErrorShown = true;
                    WordwallApp.ShowMessage(Resources.WebgamePortBlockTitle, Resources.WebgamePortBlockBody.Replace("{0}", "80"), MessageEnum.Warning, false, false, null);
                }
            }
            else if (WordwallApp.TheOfflineWebgameDevice.IsCustomPortError && customPortErrorShown != WordwallApp.TheOfflineWebgameDevice.CustomPort)
            {
                WordwallApp.ShowMessage(Resources.WebgameMessagePortBlockedTitle, string.Format(Resources.WebgameMessagePortBlockedBody, WordwallApp.TheOfflineWebgameDevice.CustomPort), MessageEnum.Warning, false, false, null);
                customPortErrorShown = WordwallApp.TheOfflineWebgameDevice.CustomPort;
            }
        }

        public static void ShowOptions()
        {
            AdvancedWindow window = new AdvancedWindow();
            // Rescans before filling the dialog so the list and the selected index match the
            // current network state.
            WordwallApp.TheOfflineWebgameDevice.RescanForNetworks();
            window.SubNetworkList.ItemsSource = WordwallApp.TheOfflineWebgameDevice.Networks;
            window.SubNetworkList.SelectedIndex = WordwallApp.TheOfflineWebgameDevice.NetworkIndex;
            window.DefaultPort.IsChecked = WordwallApp.TheOfflineWebgameDevice.UseDefaultPort;
            window.ShowDialog();

            if (window.HasChanged)
            {
                // A wait cursor covers the session restart that follows.
                Mouse.OverrideCursor = Cursors.Wait;
                IsLocal = window.IsLocal;
                WordwallApp.TheOfflineWebgameDevice.NetworkIndex = window.SubNetworkList.SelectedIndex;
                OfflineWebgameDevice offlineDevice = WordwallApp.TheOfflineWebgameDevice;
                offlineDevice.UseDefaultPort = window.DefaultPort.IsChecked == true;
                RestartSession();
                // The settings are saved after RestartSession and read back from the device, so
                // they store whatever the device holds after the restart.
                SettingsManager.SubnetId = WordwallApp.TheOfflineWebgameDevice.NetworkId;
                SettingsManager.UseDefaultPort = WordwallApp.TheOfflineWebgameDevice.UseDefaultPort;
            }
        }

        public static bool StartWebgame(bool isResuming)
        {
            WebgameInterface iface;
            // The interface, device and game reference each other; building and linking them under
            // deviceLock keeps StopWebgame from swapping the interface halfway through.
            lock (deviceLock)
            {
                iface = DocumentManager.TheDocument.TheGame.BuildWebgameInterface();
                iface.Device = Device;
                Device.Interface = iface;
                iface.Game = DocumentManager.TheDocument.TheGame;
            }

            iface.AddOption("version", WordwallApp.ApplicationVersion);
            iface.AddOption("theme", DocumentManager.TheDocument.SelectedTheme.InternalName);

            // If the interface failed to initialize, the game is stopped and the stage is set back
            // to Webgame before the connection error is shown, and the caller gets false.
            if (!iface.IsInitialized)
            {
                DocumentManager.TheDocument.TheGame.OnGameCommandStop();
                DocumentManager.TheDocument.CurrentStage = MainStageEnum.Webgame;
                WordwallApp.ShowConnectionError();
                return false;
            }

            TemplateBuilder.AttachRegister(DocumentManager.TheDocument.TheGame, DocumentManager.TheDocument.TheView);
            // The register's players are reset, and only players still flagged as joined are
            // handed to the new game.
            ClassManager.Register.ResetPlayers();
            foreach (WebgamePlayer player in ClassManager.Register.WebgamePlayers)
            {
                if (player.IsJoined) DocumentManager.TheDocument.TheGame.InitializePlayer(player);
            }

            // IsPreloading stays true until the game clears it; this method returns before the
            // worker has finished.
            DocumentManager.TheDocument.TheGame.IsPreloading = true;
            ImageBuilder.FreezeImages(DocumentManager.TheDocument.TheTemplate.ContentData);

            // Uses a single STA worker because WPF rendering through RenderTargetBitmap and
            // DrawingVisual needs an STA thread.
            ThreadManager preloadTm = new ThreadManager(ThreadEnum.SingleWorkerSTA, 0, 1, ThreadProtectionEnum.Page);
            preloadTm.Execute += (sender, e) =>
            {
                // The document is checked again on the worker because it may have closed or
                // changed after StartWebgame returned.
                if (DocumentManager.TheDocument != null && DocumentManager.TheDocument.TheGame != null && DocumentManager.TheDocument.SelectedTheme != null)
                {
                    IRenderSettings settings = DocumentManager.TheDocument.TheGame.RenderSettings;
                    if (settings != null) CreateObjectImages(iface, DocumentManager.TheDocument.TheGame, DocumentManager.TheDocument.SelectedTheme, settings);
                }
                // Checked separately so the palettes are still built when RenderSettings is null
                // and the object images were skipped.
                if (DocumentManager.TheDocument != null && DocumentManager.TheDocument.TheGame != null && DocumentManager.TheDocument.SelectedTheme != null)
                {
                    CreateThemePalettes(iface, DocumentManager.TheDocument.TheGame, DocumentManager.TheDocument.SelectedTheme);
                }
                // Raised in every case, even when both steps above were skipped.
                iface.OnWebgameEventGamePreload();
            };
            preloadTm.Start(ThreadPriority.Lowest);

            // Set only on a successful start; a failed initialization returns earlier and leaves
            // it unchanged.
            HasBeenUsed = true;
            return true;
        }

        public static void RejoinPlayers()
        {
            // Joined players are collected first, then their flags and the counters are cleared,
            // so each player that was joined gets exactly one join call, even if that call changes
            // the flags again.
            lock (ClassManager.Register.Players)
            {
                List<WebgamePlayer> joinedPlayers = new List<WebgamePlayer>();
                foreach (WebgamePlayer player in ClassManager.Register.WebgamePlayers)
                {
                    if (player.IsJoined) joinedPlayers.Add(player);
                }

                // Zeroed before the joins are replayed, so the join handling can count the players
                // again from zero.
                ClassManager.Register.Joined = 0;
                ClassManager.Register.Started = 0;

                foreach (WebgamePlayer player in joinedPlayers)
                {
                    player.IsJoined = false;
                    player.IsStarted = false;
                    DocumentManager.TheDocument.TheGame.OnWebgameCommandJoin(player.ChipId);
                }
            }
        }

        public static bool IsPreloading
        {
            get
            {
                // With no document or game, nothing is preloading or running, and both properties
                // return false instead of throwing.
                if (DocumentManager.TheDocument == null || DocumentManager.TheDocument.TheGame == null) return false;
                return DocumentManager.TheDocument.TheGame.IsPreloading;
            }
        }

        public static bool IsRunning
        {
            get
            {
                if (DocumentManager.TheDocument == null || DocumentManager.TheDocument.TheGame == null) return false;
                return DocumentManager.TheDocument.TheGame.PlayerMode == PlayerModeEnum.Webgame;
            }
        }

        public static void StopWebgame()
        {
            WebgameInterface iface;
            lock (deviceLock)
            {
                iface = noWebgameGame.BuildWebgameInterface();
                iface.Device = Device;
                Device.Interface = iface;
                iface.Game = noWebgameGame;
            }

            // The register is attached to the placeholder game, so player events no longer reach
            // the document's game.
            TemplateBuilder.AttachRegister(noWebgameGame, DocumentManager.TheDocument.TheView);

            lock (ClassManager.Register.Players)
            {
                // Every player that joined but never started is marked as started; with 3 joined
                // and 1 started, 2 change and Started grows by 2.
                foreach (WebgamePlayer player in ClassManager.Register.Players)
                {
                    if (player.IsJoined && !player.IsStarted)
                    {
                        player.IsStarted = true;
                        ClassManager.Register.Started += 1;
                    }
                }
            }
        }

        public static void SetNameMode(NameModeEnum nameMode, List<PlayerIdentity> identities)
        {
            string nameList;
            // Only Pick mode sends a serialized list built from the identities, so identities must
            // not be null in that mode; the other modes send null.
            if (nameMode == NameModeEnum.Pick)
            {
                List<Identity> names = new List<Identity>();
                foreach (PlayerIdentity identity in identities)
                {
                    names.Add(new Identity() { Forename = identity.Forename, Surname = identity.Surname, Guid = identity.Guid, UniqueId = identity.UniqueId });
                }
                nameList = NameHelper.NameListToString(names);
            }
            else
            {
                nameList = null;
            }

            // Switching modes clears names and resets players; calling again with the same mode
            // keeps them.
            if (editNameListMode != nameMode)
            {
                ClassManager.Register.ClearNames();
                ClassManager.Register.ResetPlayers();
            }
            editNameListMode = nameMode;

            Device.OnWebgameDeviceCommandNameMode(nameMode, nameList);
        }

        public static void EditNameList(List<PlayerIdentity> identities)
        {
            lock (editNameListLock)
            {
                // Each edit restarts the countdown and replaces the pending list, so a burst of
                // edits sends only the latest list.
                editNameListCounter = 0;
                editNameListIdentities = identities;

                if (editNameListTm == null)
                {
                    // Only one timer exists at a time; later calls while it runs just reset the
                    // counter.
                    editNameListTm = new ThreadManager(ThreadEnum.SingleWorker, 500, int.MaxValue, ThreadProtectionEnum.Page);
                    editNameListTm.Execute += (s, e) =>
                    {
                        lock (editNameListLock)
                        {
                            editNameListCounter++;
                            // Fires on the eleventh tick after the last edit, then stops the timer
                            // and clears it so the next edit creates a new one.
                            if (editNameListCounter > 10)
                            {
                                // The list is sent only if the mode is still Pick when the
                                // timer expires; otherwise the pending edit is dropped.
                                if (editNameListMode == NameModeEnum.Pick) SetNameMode(NameModeEnum.Pick, editNameListIdentities);
                                editNameListCounter = 0;
                                editNameListTm.Stop();
                                editNameListTm = null;
                            }
                        }
                    };
                    editNameListTm.Start(ThreadPriority.Normal);
                }
            }
        }

        public static string Url
        {
            get
            {
                // Url is null when no device has been chosen yet; DisplayUrl turns that into an
                // empty string, and HasUrl also treats whitespace as no URL.
                if (Device == null) return null;
                return Device.Url;
            }
        }

        public static string DisplayUrl
        {
            get
            {
                if (Url == null) return string.Empty;
                return Url;
            }
        }

        public static bool HasUrl
        {
            get { return !string.IsNullOrWhiteSpace(Url); }
        }

        public static void CreateThemePalettes(WebgameInterface iface, IWebgameGame game, Theme theme)
        {
            try
            {
                StringBuilder chipPalette = new StringBuilder();
                // The chip palette has one 12-digit entry per foreground colour: background RGB,
                // then foreground RGB, as upper-case hex, e.g. (255,128,0) gives FF8000.
                Color[] backColours = ColourHelper.GetChipPalette(ColourTypeEnum.Background);
                Color[] foreColours = ColourHelper.GetChipPalette(ColourTypeEnum.Foreground);
                for (int i = 0; i < foreColours.Length; i++)
                {
                    // The background index wraps, so with 8 foreground and 4 background colours,
                    // foreground 5 is paired with background 1.
                    Color backColour = backColours[i % backColours.Length];
                    Color foreColour = foreColours[i];
                    chipPalette.Append(backColour.R.ToString("X2"));
                    chipPalette.Append(backColour.G.ToString("X2"));
                    chipPalette.Append(backColour.B.ToString("X2"));
                    chipPalette.Append(foreColour.R.ToString("X2"));
                    chipPalette.Append(foreColour.G.ToString("X2"));
                    chipPalette.Append(foreColour.B.ToString("X2"));
                }
                iface.AddOption("chippalette", chipPalette.ToString());
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
            }

            if (theme.InternalName == "Block")
            {
                try
                {
                    FrameworkElement element = WordwallApp.TheMainWindow;
                    StringBuilder blockPalette = new StringBuilder();
                    // The Block theme adds 12 tile colours of 6 hex digits each, a 72-character
                    // string.
                    for (int i = 0; i < 12; i++)
                    {
                        Color colour = ColourHelper.GetTileColour(element, i, false, true);
                        blockPalette.Append(colour.R.ToString("X2"));
                        blockPalette.Append(colour.G.ToString("X2"));
                        blockPalette.Append(colour.B.ToString("X2"));
                    }
                    iface.AddOption("blockpalette", blockPalette.ToString());
                }
                catch (ResourceReferenceKeyNotFoundException)
                {
                }
            }
        }

        private static string NoNull(string x)
        {
            if (x != null) return x;
            return string.Empty;
        }

        private static void CreateObjectData(WebgameObject obj, StringBuilder sb)
        {
            // The five leading fields always end in ItemDelimiter, and null text or images become
            // empty items, so the field positions stay fixed.
            sb.Append(obj.PageIndex.ToString() + DataHelper.ItemDelimiter +
                NoNull(obj.FrontText) + DataHelper.ItemDelimiter +
                NoNull(obj.BackText) + DataHelper.ItemDelimiter +
                NoNull(obj.FrontImage) + DataHelper.ItemDelimiter +
                NoNull(obj.BackImage) + DataHelper.ItemDelimiter);

            for (int i = 0; i < obj.Areas.Count; i++)
            {
                Rect area = obj.Areas[i];
                // Math.Round rounds halves to even, so 2.5 becomes 2 and 20.6 becomes 21.
                sb.Append(Math.Round(area.X).ToString() + DataHelper.ItemDelimiter + Math.Round(area.Y).ToString() + DataHelper.ItemDelimiter);
                // A width or height that is not positive is written as an empty item; area (10.4,
                // 20.6, 0, 30) gives 10, 21, empty, 30.
                if (area.Width > 0) sb.Append(Math.Round(area.Width).ToString());
                sb.Append(DataHelper.ItemDelimiter);
                if (area.Height > 0) sb.Append(Math.Round(area.Height).ToString());
                // The last area ends with GroupDelimiter and the others with ItemDelimiter; an
                // object with no areas gets no GroupDelimiter.
                sb.Append(i == obj.Areas.Count - 1 ? DataHelper.GroupDelimiter : DataHelper.ItemDelimiter);
            }
        }

        private static string CreateBestImageSrc(FrameworkElement inputVisual, double inputLeft, double inputTop, double inputWidth, double inputHeight, double outputWidth, double outputHeight, bool isOpaque)
        {
            // At 96 DPI, pixel size equals the output size in WPF units; the cast truncates, so
            // 99.7 becomes 99.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)outputWidth, (int)outputHeight, 96, 96, PixelFormats.Pbgra32);
            VisualBrush brush = new VisualBrush(inputVisual);
            DrawingVisual drawingVisual = new DrawingVisual();

            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                // The scale maps input size to output size: a 200x100 input rendered at 100x50
                // gives 0.5 in both directions. The translation pushed next shifts by the input
                // offset before that scale applies.
                context.PushTransform(new ScaleTransform(outputWidth / inputWidth, outputHeight / inputHeight));
                if (inputLeft != 0 || inputTop != 0) context.PushTransform(new TranslateTransform(-inputLeft, -inputTop));

                Rect rect = new Rect(0, 0, inputWidth, inputHeight);
                // A DisplayText with a renderer draws itself directly with no background fill;
                // anything else gets a white or transparent backing before the visual brush is
                // drawn.
                if (inputVisual is DisplayText)
                {
                    Renderer renderer = ((DisplayText)inputVisual).Renderer;
                    if (renderer != null) renderer.Render(context);
                    else context.DrawRectangle(brush, null, rect);
                }
                else
                {
                    context.DrawRectangle(isOpaque ? Brushes.White : Brushes.Transparent, null, rect);
                    context.DrawRectangle(brush, null, rect);
                }
            }
            // Runs after the using block has closed the drawing context, because a DrawingVisual's
            // content is committed only when its context closes.
            bitmap.Render(drawingVisual);

            PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(bitmap));
            byte[] pngBytes;
            using (MemoryStream stream = new MemoryStream())
            {
                pngEncoder.Save(stream);
                pngBytes = stream.ToArray();
            }

            // Opaque images also try JPEG and keep whichever is smaller; transparent images always
            // stay PNG, since JPEG has no alpha channel.
            if (isOpaque)
            {
                JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
                jpegEncoder.QualityLevel = jpegQuality;
                jpegEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                byte[] jpegBytes;
                using (MemoryStream stream = new MemoryStream())
                {
                    jpegEncoder.Save(stream);
                    jpegBytes = stream.ToArray();
                }
                if (jpegBytes.Length < pngBytes.Length) return webgameJpegImageHeader + Convert.ToBase64String(jpegBytes);
            }

            return webgamePngImageHeader + Convert.ToBase64String(pngBytes);
        }

        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; i++)
            {
                // Matches the MIME type exactly, e.g. "image/jpeg", and returns null when no
                // installed GDI+ encoder matches.
                if (encoders[i].MimeType == mimeType) return encoders[i];
            }
            return null;
        }

        private class WebgameObject
        {
            public int Object { get; set; }
            public int PageIndex { get; set; }
            public string FrontText { get; set; }
            public string BackText { get; set; }
            public string FrontImage { get; set; }
            public string BackImage { get; set; }
            /// <summary>
            /// CreateObjectData reads Areas.Count, so Areas must be set before an object is
            /// serialized.
            /// </summary>
            public List<Rect> Areas { get; set; }
        }
    }
}
