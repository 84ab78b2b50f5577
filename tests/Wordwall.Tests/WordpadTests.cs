/*
 * Tests the Wordpad handset stack against a separate receiver process that StandIn starts and then
 * talks to through its standard input and output. StandIn reads the port the process reports, and
 * Connect points WordpadDeviceManager at that port. TestGame builds a one-zone map whose TestPage
 * is filled with TextUnits of a set packet size, wires up a TestInterface, and signals events from
 * device callbacks that the test thread waits on. The interface is built first, then Initialize
 * and then InitialiseSession run. Two tests need no receiver: the broadcast budget check and a
 * string conversion.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games.Wordpad;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// The Wordpad handset stack against the receiver stand-in (stubs/WordpadReceiver), reached
    /// over a loopback socket as the WordpadReceiver setting points the device layer at it.
    /// </summary>
    public class WordpadTests
    {
        [Fact]
        public void HandsetJoinsAndItsKeyPressReachesTheGameThenTheFirmwarePassRuns()
        {
            // The version string goes on the receiver process's command line; the next test shows
            // that 1.9.9 is refused, while 2.0.0 passes Initialize.
            using (StandIn receiver = new StandIn("2.0.0"))
            {
                WordpadDeviceManager manager = receiver.Connect();
                StatusRecorder statuses = new StatusRecorder();
                // The listener is attached before Initialize so that the transitions Initialize
                // causes are recorded, and the assert below fixes their exact order.
                manager.AttachDeviceStatusListener(statuses);
                TestGame game = new TestGame();
                // This gives one text unit of two packets on the start page, and the interface is
                // set on the device.
                TestInterface wordpad = game.CreateInterface(manager.Device, 1, 2);
                try
                {
                    wordpad.Initialize(manager.Device);
                    wordpad.InitialiseSession();

                    Assert.Equal(WordpadStatusEnum.Active, manager.Status);
                    Assert.Equal(new[] { WordpadStatusEnum.Connected, WordpadStatusEnum.Active }, statuses.Statuses.ToArray());
                    // The session's packets must fit the receiver's broadcast budget; the budget
                    // test shows that exceeding it throws instead.
                    Assert.True(wordpad.TotalPacketCount > 0 && wordpad.TotalPacketCount <= WordpadInterface.MaxBroadcastsCount);

                    // The receiver reports a handset with this MAC; the join reaches
                    // TestGame.OnWordpadCommandJoinSession, which sets Joined.
                    receiver.Send("join 00112233");
                    receiver.WaitFor("joined 00112233 1");
                    Assert.True(game.Joined.WaitOne(10000));
                    // The handset got its first screen as a new paint session, after the broadcasts.
                    receiver.WaitFor("paint 1 mode 0 bytes");

                    // The key is sent as the decimal value of its byte. It comes back through
                    // TestPage.ProcessKeyPress into TestGame.OnAnswer.
                    receiver.Send("key 00112233 " + (byte)KeyEnum.E);
                    Assert.True(game.Answered.WaitOne(10000));
                    Assert.Equal(KeyEnum.E, game.Answer);
                    // The hex text 00112233 that the receiver was given arrives as the node's
                    // numeric MAC address 0x00112233.
                    Assert.Equal(0x00112233u, game.Player.WordpadDeviceNode.MacAddress);

                    // Help > Firmware: the handsets' programming pass as WordpadManager runs it,
                    // with the blank placeholder firmware images.
                    ProgramWordpadInterface programming = (ProgramWordpadInterface)WordpadProgramGame.Create().BuildWordpadInterface();
                    // The programming interface replaces the test interface on the same device and
                    // goes through the same Initialize and InitialiseSession order before the
                    // wake-up and handset calls. The test asserts only that these calls throw
                    // nothing.
                    manager.Device.Interface = programming;
                    programming.Initialize(manager.Device);
                    programming.InitialiseSession();
                    programming.SendReceiverWakeUp();
                    programming.SendNextProgramHandset();
                }
                finally
                {
                    // The manager is disposed inside the using block, so it closes before
                    // StandIn.Dispose tells the receiver to quit.
                    manager.Dispose();
                }
            }
        }

        [Fact]
        public void ReceiverOlderThanRequiredVersionRaisesBadFirmware()
        {
            using (StandIn receiver = new StandIn("1.9.9"))
            {
                WordpadDeviceManager manager = receiver.Connect();
                try
                {
                    TestInterface wordpad = new TestGame().CreateInterface(manager.Device, 1, 1);
                    // A failed firmware check throws and also leaves the manager in BadFirmware
                    // and unavailable, as the next two asserts check.
                    Assert.Throws<WordpadBadFirmwareException>(() => wordpad.Initialize(manager.Device));
                    Assert.Equal(WordpadStatusEnum.BadFirmware, manager.Status);
                    Assert.False(manager.IsAvailable);
                }
                finally
                {
                    manager.Dispose();
                }
            }
        }

        [Fact]
        public void PagesBeyondTheBroadcastBudgetRaiseMemoryException()
        {
            // 40 question texts of 30 packets each, and the main entry's 3 packets of 40 calls,
            // need 1203 of the receiver's 1024 broadcasts.
            TestInterface wordpad = new TestGame().CreateInterface(null, 40, 30);
            // With a null device, CreateInterface never touches a device, so only the page and
            // broadcast building is exercised.
            Assert.Throws<WordpadMemoryException>(() => wordpad.InitialiseSession());
            // PreviousPacketOverrun is static and is left by the failed session: 1203 − 1024 = 179
            // packets too many.
            Assert.Equal(1203 - WordpadInterface.MaxBroadcastsCount, WordpadInterface.PreviousPacketOverrun);
        }

        [Fact]
        public void SuperscriptRightAfterTextGetsItsFormatCode()
        {
            // Medium text drops to Small one pixel up: code 2 | 8 | 1 << 4.
            Assert.Equal("x\u0001\u001A2", WordpadString.ConvertFromWordwallXml("x<sup>2</sup>", FontSizeEnum.Medium));
        }

        /// <summary>
        /// A game with one zone: a handset that joins is given a player on it, and its key press
        /// is taken as the answer.
        /// </summary>
        private class TestGame : IWordpadGame
        {
            /// <summary>
            /// Both events are set on device callback threads and never reset, so each TestGame
            /// serves one join and one answer.
            /// </summary>
            public readonly ManualResetEvent Joined = new ManualResetEvent(false);
            public readonly ManualResetEvent Answered = new ManualResetEvent(false);
            /// <summary>
            /// CreateInterface stores both fields, and the join callback uses them, so
            /// CreateInterface must run before any handset joins.
            /// </summary>
            private TestInterface wordpad;
            private ZoneMap zoneMap;

            public WordpadPlayer Player { get; private set; }

            public KeyEnum Answer { get; private set; }

            public TestInterface CreateInterface(WordpadDevice device, int units, int packetsPerUnit)
            {
                zoneMap = new ZoneMap();
                zoneMap.AddStartZone(new TestPage(units, packetsPerUnit));
                wordpad = new TestInterface();
                wordpad.ReceiverName = "Class 1";
                wordpad.Game = this;
                // The budget test passes null here to build the pages without a receiver.
                if (device != null)
                {
                    device.Interface = wordpad;
                }
                wordpad.InitialiseFonts(0);
                wordpad.AddInterfacePages(zoneMap.GetWordpadPages());
                wordpad.CreateInterfaceUnits();
                return wordpad;
            }

            /// <summary>
            /// Each join makes a new Player and replaces the last one, whatever isFirstAttempt is.
            /// The zone is set before OnWordpadEventUpdate so that the first screen is painted for
            /// the start page. Joined is set last, so a waiting test already sees Player.
            /// </summary>
            public void OnWordpadCommandJoinSession(WordpadDeviceNode node, bool isFirstAttempt)
            {
                Player = new WordpadPlayer();
                Player.AttachDeviceNode(node);
                Player.CurrentZone = zoneMap.Start;
                wordpad.OnWordpadEventUpdate(Player, null);
                Joined.Set();
            }

            public void OnAnswer(WordpadDeviceNode node, KeyEnum key)
            {
                // Presses from a node that is not the joined player's are ignored. Answer is
                // written before Answered is set.
                if (node.WordpadPlayer == Player)
                {
                    Answer = key;
                    Answered.Set();
                }
            }

            /// <summary>
            /// The game's other commands are accepted and do nothing.
            /// </summary>
            public void OnWordpadCommandRequestUpdate(WordpadDeviceNode node) { }
            public void OnWordpadCommandReload(WordpadPlayer player) { }
            public void OnWordpadCommandLoad(WordpadPlayer player) { }
            public void OnWordpadCommandLobby(WordpadPlayer player, bool dropIdentity) { }
            public void OnWordpadCommandStart(WordpadPlayer player) { }
            public void OnWordpadCommandNext(WordpadPlayer player) { }
            public void OnWordpadCommandPrevious(WordpadPlayer player) { }
        }

        private class TestInterface : WordpadInterface
        {
            /// <summary>
            /// No page-independent units are added, so the packet totals come only from the page's
            /// units and the main entry.
            /// </summary>
            protected override void CreatePageIndependentInterfaceUnits()
            {
            }
        }

        private class TestPage : WordpadPage
        {
            private readonly int units;
            private readonly int packetsPerUnit;

            public TestPage(int units, int packetsPerUnit)
            {
                this.units = units;
                this.packetsPerUnit = packetsPerUnit;
            }

            public override void AddPageDependentUnits()
            {
                // One TextUnit is added per unit: 40 in the budget test, 1 in the handset test.
                for (int i = 0; i < units; i++)
                {
                    AddDependentUnit(new TextUnit(packetsPerUnit));
                }
            }

            public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
            {
                ((TestGame)game).OnAnswer(node, key);
            }
        }

        /// <summary>
        /// A question text whose broadcast runs to the given number of packets.
        /// </summary>
        private class TextUnit : WordpadInterfaceUnit
        {
            /// <summary>
            /// Redraws are appended until the broadcast holds at least the requested number of
            /// packets. If the text alone already reaches that count, no redraw is added.
            /// </summary>
            public TextUnit(int packets)
            {
                CreateBroadcasts(1);
                Broadcast.AddCreateText(Sprite(), new WordpadString("Pick a letter"), 2, 10);
                while (Broadcast.GetBroadcastPacketCount() < packets)
                {
                    Broadcast.AddRedraw();
                }
                AddMainEntryCalls();
            }
        }

        private class StatusRecorder : IWordpadStatusListener
        {
            public readonly List<WordpadStatusEnum> Statuses = new List<WordpadStatusEnum>();

            public void OnWordpadStatusChanged(WordpadDevice device, WordpadStatusEnum oldStatus, WordpadStatusEnum newStatus, bool wasAvailable, bool isAvailable)
            {
                Statuses.Add(newStatus);
            }
        }

        /// <summary>
        /// Runs the receiver stand-in on a free loopback port.
        /// </summary>
        private class StandIn : IDisposable
        {
            private readonly Process process;
            private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
            private readonly int port;

            public StandIn(string firmware)
            {
                string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(WordpadTests).Assembly.Location),
                    "../../../../stubs/WordpadReceiver/bin/Debug/WordpadReceiver.exe"));
                bool isMono = Type.GetType("Mono.Runtime") != null;
                // Under Mono the executable runs through the mono launcher, with its path quoted
                // as the first argument. The executable is found four directories above the test
                // assembly's folder.
                ProcessStartInfo start = new ProcessStartInfo(isMono ? "mono" : exe, (isMono ? "\"" + exe + "\" " : "") + "0 " + firmware);
                start.UseShellExecute = false;
                start.RedirectStandardInput = true;
                start.RedirectStandardOutput = true;
                process = Process.Start(start);
                // Null data marks the end of the stream and is skipped. The handler is attached
                // before BeginOutputReadLine, so no line is missed.
                process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
                process.BeginOutputReadLine();
                // Construction blocks until the receiver prints its port and throws a
                // TimeoutException if no line comes within 10 seconds.
                port = int.Parse(WaitFor("listening ").Substring("listening ".Length));
            }

            /// <summary>
            /// Points the device layer at the stand-in and opens it.
            /// </summary>
            public WordpadDeviceManager Connect()
            {
                // ReceiverPath is static, so it is set before the manager is built and applies to
                // every manager made afterwards.
                WordpadDeviceManager.ReceiverPath = "127.0.0.1:" + port;
                WordpadDeviceManager manager = new WordpadDeviceManager();
                manager.TryConnection();
                // A connect that times out on a busy machine is tried again by the manager's own timer.
                for (int waited = 0; manager.Status != WordpadStatusEnum.Connected && waited < 10000; waited += 100)
                {
                    Thread.Sleep(100);
                }
                // The loop above polls every 100 ms for up to 10 seconds; if the manager is still
                // not connected, the test fails here.
                Assert.Equal(WordpadStatusEnum.Connected, manager.Status);
                Assert.True(manager.IsAvailable);
                return manager;
            }

            public void Send(string command)
            {
                process.StandardInput.WriteLine(command);
                // The flush sends the command to the receiver now instead of leaving it in the
                // writer's buffer.
                process.StandardInput.Flush();
            }

            public string WaitFor(string prefix)
            {
                string line;
                // Lines that do not match are consumed and dropped, so expected lines must be
                // awaited in the order the receiver prints them. The 10-second limit applies to
                // each line, not to the whole wait.
                while (lines.TryTake(out line, 10000))
                {
                    if (line.StartsWith(prefix))
                    {
                        return line;
                    }
                }
                throw new TimeoutException("receiver stand-in did not report " + prefix);
            }

            public void Dispose()
            {
                // The receiver is asked to quit and is killed if it has not exited within 5
                // seconds.
                Send("quit");
                if (!process.WaitForExit(5000))
                {
                    process.Kill();
                }
            }
        }
    }
}
