/*
 * Static coordinator that decides which interface the wordpad receiver device runs and rebuilds it
 * whenever the mode changes. Each switch detaches the device's current interface and then builds a
 * new one from a game: the document's game, the shared power-off no-game, or the shared
 * programming game. The new interface is stored in Interface, which the other methods use. Builds
 * for the playing game and for power-up run on ThreadManager threads, and the rest run on the
 * caller's thread. isProgramming keeps StartupWordpads from replacing the interface while the
 * programming windows are open.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Input;
using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Firmware;
using MILATOR.Response.Wordpad.Interface.Wordpad2;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Games.Wordpad;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Error;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.View.Edit.Document.WordpadSetup;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Rendering;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Application
{
	internal static class WordpadManager
	{
		/// <summary>
		/// Copy of the resume flag that the worker delegate in StartWordpads reads when it runs;
		/// the BuildInterface parameter with the same name hides it.
		/// </summary>
		private static bool isResuming;

		/// <summary>
		/// Loop thread that sends handset programming packets; StopWordpads and
		/// StartProgrammingHandsets stop it before building another interface.
		/// </summary>
		private static ThreadManager programmingHandsetsThread;

		private static ProgramWordpadInterface programmingInterface;

		public static ProgressEventHandler ProgramReceiverProgress;

		/// <summary>
		/// Game whose build last failed; a repeated failure from the same game is shown but not
		/// reported again.
		/// </summary>
		private static WordwallGame lastGameToThrowException;

		/// <summary>
		/// Static and never reset here, so the bad-firmware warning appears at most once per
		/// process.
		/// </summary>
		private static bool oldVersionReported;

		private static WordpadNoGame powerOffGame = WordpadNoGame.Create();

		private static WordpadProgramGame programGame = WordpadProgramGame.Create();

		private static bool isProgramming;

		/// <summary>
		/// Assigned by BuildInterface once a build succeeds and read only inside this class; each
		/// call that uses it checks for null first.
		/// </summary>
		public static WordpadInterface Interface { private get; set; }

		/// <summary>
		/// A sleeping receiver is sent a wake-up and the game may start without waiting for it; any
		/// status other than Active or Sleeping shows the missing-receiver dialog and returns
		/// false.
		/// </summary>
		public static bool CheckIfGameCanStart()
		{
			WordpadStatusEnum result;
			switch ((result = WordwallApp.TheWordpadManager.Status))
			{
			case WordpadStatusEnum.Active:
				return true;
			case WordpadStatusEnum.Sleeping:
				WakeUpWordpads();
				return true;
			default:
				new MessageWindow
				{
					Icon = MessageEnum.Stop,
					Heading = Resources.MessageWordpadReceiverMissingHeading,
					Body = Resources.MessageWordpadReceiverMissingBody
				}.ShowDialog();
				return false;
			}
		}

		/// <summary>
		/// Reacts only when the device changes from unavailable to available. During play it
		/// reloads the players and the session on the existing interface, and otherwise it builds
		/// the power-off interface.
		/// </summary>
		public static void OnDeviceStatusChanged(WordpadDevice device, WordpadStatusEnum oldStatus, WordpadStatusEnum newStatus, bool wasAvailable, bool isAvailable)
		{
			if (isAvailable && !wasAvailable)
			{
				if (GameManager.IsPlaying)
				{
					if (ClassManager.Register != null)
					{
						ClassManager.Register.ReloadPlayers();
					}
					if (Interface != null)
					{
						Interface.ReloadSession();
					}
				}
				else
				{
					StartupWordpads();
				}
			}
		}

		public static void ResetWordpads()
		{
			if (Interface != null)
			{
				Interface.Reset();
			}
		}

		public static void SleepWordpads()
		{
			if (Interface != null)
			{
				Interface.Sleep();
				// Needs ClassManager.Register to be non-null whenever an interface exists.
				ClassManager.Register.SleepPlayers();
			}
		}

		public static void WakeUpWordpads()
		{
			if (Interface != null)
			{
				Interface.WakeUp();
			}
		}

		/// <summary>
		/// Blocking marks the player and adds its MAC address to the interface blacklist; nothing
		/// happens if there is no interface, player or device node.
		/// </summary>
		public static void BlockPlayer(WordpadPlayer player)
		{
			if (Interface != null && player != null && player.DeviceNode != null)
			{
				player.Blocked = true;
				Interface.AddToBlackList(player.WordpadDeviceNode.MacAddress);
			}
		}

		public static void UnblockPlayer(WordpadPlayer player)
		{
			if (Interface != null && player != null && player.DeviceNode != null)
			{
				player.Blocked = false;
				Interface.RemoveFromBlackList(player.WordpadDeviceNode.MacAddress);
			}
		}

		/// <summary>
		/// Rebuilds the power-off interface on the caller's thread without powering the device up.
		/// </summary>
		public static void OnNameEntryModeChanged(NameModeEnum nameEntryMode)
		{
			DetachWordpadInterface();
			powerOffGame.Register = ClassManager.Register;
			BuildInterface(powerOffGame, DocumentManager.TheDocument.TheTemplate, false, false);
		}

		/// <summary>
		/// Keeps the old game's zone objects, because the running interface refers to them, and
		/// copies the new zone data into them by index up to the shorter count. With 5 old zones
		/// and 3 new ones, zones 0 to 2 get new data and zones 3 and 4 keep their old data. The old
		/// interface is then pointed at the new game, and every player is cleared and restarted.
		/// </summary>
		public static void RebuildGame(WordwallGame oldGame)
		{
			WordwallGame theGame = DocumentManager.TheDocument.TheGame;
			theGame.BuildZoneMap();
			ZoneMap zoneMap = theGame.ZoneMap;
			theGame.ZoneMap = oldGame.ZoneMap;
			for (int i = 0; i < theGame.ZoneMap.Zones.Count && i < zoneMap.Zones.Count; i++)
			{
				theGame.ZoneMap.Zones[i].Data = zoneMap.Zones[i].Data;
			}
			theGame.WordpadInterface = oldGame.WordpadInterface;
			((WordpadInterface)theGame.WordpadInterface).Game = theGame;
			theGame.Register = ClassManager.Register;
			ClassManager.Register.ClearReloads();
			foreach (WordpadPlayer wordpadPlayer in ClassManager.Register.WordpadPlayers)
			{
				wordpadPlayer.ClearGameData();
				theGame.OnWordpadCommandStart(wordpadPlayer);
				theGame.InvokePlayerEventUpdate(wordpadPlayer, null);
			}
		}

		/// <summary>
		/// Player game data is cleared unless resuming. Images are frozen on this thread before the
		/// build moves to a worker thread.
		/// </summary>
		public static void StartWordpads(bool isResuming)
		{
			DetachWordpadInterface();
			if (!isResuming)
			{
				foreach (WordpadPlayer wordpadPlayer in ClassManager.Register.WordpadPlayers)
				{
					wordpadPlayer.ClearGameData();
				}
			}
			TemplateBuilder.AttachRegister(DocumentManager.TheDocument.TheGame, DocumentManager.TheDocument.TheView);
			ImageBuilder.FreezeImages(DocumentManager.TheDocument.TheTemplate.ContentData);
			ThreadManager threadManager = new ThreadManager();
			// Kept in a static field for the delegate, so a second call made before the worker
			// runs replaces the value the first build sees.
			WordpadManager.isResuming = isResuming;
			threadManager.Execute = delegate(object sender, ThreadEventArgs e)
			{
				BuildInterface(DocumentManager.TheDocument.TheGame, DocumentManager.TheDocument.TheTemplate, WordpadManager.isResuming, false);
			};
			threadManager.Start(ThreadPriority.Normal);
		}

		/// <summary>
		/// Does nothing without a device. Otherwise it sets the current thread's UI culture to the
		/// app locale, so resources read on a worker thread match the UI language.
		/// </summary>
		private static void BuildInterface(WordwallGame game, Template template, bool isResuming, bool powerUp)
		{
			if (WordwallApp.TheWordpadManager != null && WordwallApp.TheWordpadManager.Device != null)
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(WordwallApp.LocaleId);
				SafeBuildInterface(game, WordwallApp.TheWordpadManager.Device, template, isResuming, powerUp);
			}
		}

		/// <summary>
		/// No build error is rethrown. Bad firmware gives a single warning, a memory error retries
		/// once without power-up, and other errors are reported and then shown.
		/// </summary>
		private static void SafeBuildInterface(WordwallGame game, WordpadDevice device, Template template, bool isResuming, bool powerUp)
		{
			try
			{
				BuildInterface(game, device, template, isResuming, powerUp);
			}
			catch (WordpadBadFirmwareException ex)
			{
				if (!oldVersionReported)
				{
					WordwallApp.ShowMessage(Resources.MessageHardwareErrorHeading, ex.Message, MessageEnum.Warning, false);
					oldVersionReported = true;
				}
			}
			catch (WordpadMemoryException)
			{
				try
				{
					// The retry always passes powerUp false, so the device is not initialised
					// again.
					BuildInterface(game, device, template, isResuming, false);
				}
				catch (Exception ex2)
				{
					if (game != lastGameToThrowException)
					{
						ServiceManager.RequestReportError(ex2.ToString());
						lastGameToThrowException = game;
					}
					WordwallApp.ShowMessage(Resources.MessageHardwareErrorHeading, ex2.Message, MessageEnum.Warning, false);
				}
			}
			catch (WordpadException ex3)
			{
				if (game != lastGameToThrowException)
				{
					ServiceManager.RequestReportError(ex3.ToString());
					lastGameToThrowException = game;
				}
				WordwallApp.ShowMessage(Resources.MessageHardwareErrorHeading, ex3.Message, MessageEnum.Warning, false);
			}
			catch (Exception ex4)
			{
				if (game != lastGameToThrowException)
				{
					ServiceManager.RequestReportError(ex4.ToString());
					lastGameToThrowException = game;
				}
				WordwallApp.ShowMessage(Resources.MessageHardwareErrorHeading, ex4.Message, MessageEnum.Warning, false);
			}
		}

		private static void BuildInterface(WordwallGame game, WordpadDevice device, Template template, bool isResuming, bool powerUp)
		{
			WordwallWordpadInterface wordwallWordpadInterface = game.BuildWordpadInterface();
			string displayName = WordwallApp.DisplayName;
			if (string.IsNullOrWhiteSpace(displayName))
			{
				wordwallWordpadInterface.ReceiverName = Environment.UserName;
			}
			else
			{
				// Dots and spaces are removed from the display name, so "Room 1.2" becomes
				// "Room12"; an empty or whitespace name falls back to the Windows user name.
				wordwallWordpadInterface.ReceiverName = displayName.Replace(".", string.Empty).Replace(" ", string.Empty);
			}
			wordwallWordpadInterface.IsInterferenceJump = SettingsManager.InterferenceJump;
			wordwallWordpadInterface.RadioChannel = SettingsManager.RadioChannel;
			wordwallWordpadInterface.WordwallGame = game;
			device.Interface = wordwallWordpadInterface;
			wordwallWordpadInterface.Device = device;
			Interface = wordwallWordpadInterface;
			wordwallWordpadInterface.ExceptionReporter = WordwallApp.TheApplication;
			wordwallWordpadInterface.InitialiseFonts(SettingsManager.Wordpad2Keyboard);
			if (template != null && template.ViewModel != null)
			{
				// The image packet budget is split between tiles that have images; with none,
				// MaxPacketCount is 0.
				int tilesCountWithImages = template.ViewModel.GetTilesCountWithImages();
				if (tilesCountWithImages > 0)
				{
					if (WordpadInterface.PreviousPacketOverrun != 0)
					{
						// (overrun + tiles - 1) / tiles is a ceiling division. For example,
						// overrun 10, 4 tiles and ActualPacketCount 80 give packetsRemovedPerTile
						// 1 + 13/4 = 4 and maxPacketCount 20. A current maximum of 25 then becomes
						// max(1, min(25, 20) - 4) = 16, and the result never falls below 1.
						int packetsRemovedPerTile = 1 + (WordpadInterface.PreviousPacketOverrun + (tilesCountWithImages - 1)) / tilesCountWithImages;
						int maxPacketCount = GridContentWordpadInterfaceUnit.ActualPacketCount / tilesCountWithImages;
						GridContentWordpadInterfaceUnit.MaxPacketCount = Math.Max(1, Math.Min(GridContentWordpadInterfaceUnit.MaxPacketCount, maxPacketCount) - packetsRemovedPerTile);
					}
					else
					{
						// Without a previous overrun, MaxBroadcastsCount less 100 is shared out,
						// for example (500 - 100) / 4 = 100 per tile, and the measured
						// ActualPacketCount restarts at 0.
						GridContentWordpadInterfaceUnit.MaxPacketCount = (WordpadInterface.MaxBroadcastsCount - 100) / tilesCountWithImages;
						GridContentWordpadInterfaceUnit.ActualPacketCount = 0;
					}
				}
				else
				{
					GridContentWordpadInterfaceUnit.MaxPacketCount = 0;
				}
				BuildWp2Images(template);
			}
			// When resuming, the existing zone map and reload list are kept so play continues from
			// where it was.
			if (!isResuming)
			{
				ClassManager.Register.ClearReloads();
				game.BuildZoneMap();
			}
			if (game.ZoneMap != null)
			{
				wordwallWordpadInterface.AddInterfacePages(game.ZoneMap.GetWordpadPages());
				wordwallWordpadInterface.CreateInterfaceUnits();
				// If the pages need fonts other than those first loaded, the fonts are loaded
				// again and the units rebuilt to use them.
				if (wordwallWordpadInterface.DetermineFontRequirements())
				{
					wordwallWordpadInterface.InitialiseFonts(SettingsManager.Wordpad2Keyboard);
					wordwallWordpadInterface.CreateInterfaceUnits();
				}
			}
			// Power-up initialises the device before the session. Otherwise the players are reset
			// and only the session is started again.
			if (powerUp)
			{
				wordwallWordpadInterface.Initialize(device);
				wordwallWordpadInterface.InitialiseSession();
			}
			else
			{
				ClassManager.Register.ResetPlayers();
				wordwallWordpadInterface.InitialiseSession();
			}
			// Tells the register whether the power-off no-game is the one now running.
			ClassManager.Register.SetNoGame(game == powerOffGame);
		}

		/// <summary>
		/// Visits every page by setting PageIndex, because Tiles is read after each change, and
		/// stores a Wp2 image for each primary or secondary text that renders as an equation. It
		/// leaves the view model on page 0.
		/// </summary>
		private static void BuildWp2Images(Template template)
		{
			for (int i = 0; i < template.ViewModel.PageCount; i++)
			{
				template.ViewModel.PageIndex = i;
				foreach (Core.ObjectDatas.Tile.TileData tileData in template.ViewModel.Tiles)
				{
					if (RendererHelper.GetRendererType(tileData.PrimaryText) == RendererEnum.Equation)
					{
						EquationRenderer equationRenderer = new EquationRenderer();
						equationRenderer.Data = tileData.PrimaryText;
						tileData.PrimaryWp2Image = equationRenderer.GetWp2ImageResource();
					}
					if (RendererHelper.GetRendererType(tileData.SecondaryText) == RendererEnum.Equation)
					{
						EquationRenderer equationRenderer2 = new EquationRenderer();
						equationRenderer2.Data = tileData.SecondaryText;
						tileData.SecondaryWp2Image = equationRenderer2.GetWp2ImageResource();
					}
				}
			}
			template.ViewModel.PageIndex = 0;
		}

		/// <summary>
		/// Does nothing until the power-off interface has been built at least once.
		/// </summary>
		public static void ShutdownWordpads()
		{
			if (powerOffGame.WordpadInterface != null)
			{
				((WordpadInterface)powerOffGame.WordpadInterface).OnGameEventShutdown();
			}
		}

		public static void StartupWordpads()
		{
			// Skipped while programming so that a device reconnect does not replace the
			// programming interface.
			if (isProgramming)
			{
				return;
			}
			powerOffGame.Register = ClassManager.Register;
			new ThreadManager
			{
				Execute = delegate(object sender, ThreadEventArgs e)
				{
					BuildInterface(powerOffGame, DocumentManager.TheDocument.TheTemplate, false, true);
				}
			}.Start(ThreadPriority.Normal);
		}

		private static void DetachWordpadInterface()
		{
			// Needs the wordpad manager and its device to exist.
			WordwallApp.TheWordpadManager.Device.Interface = null;
		}

		/// <summary>
		/// Stops any programming loop, then builds the power-off interface on the caller's thread
		/// without powering up.
		/// </summary>
		public static void StopWordpads()
		{
			if (programmingHandsetsThread != null)
			{
				programmingHandsetsThread.Stop();
			}
			DetachWordpadInterface();
			powerOffGame.Register = ClassManager.Register;
			BuildInterface(powerOffGame, DocumentManager.TheDocument.TheTemplate, false, false);
		}

		public static void StartProgrammingHandsets()
		{
			if (programmingHandsetsThread != null)
			{
				programmingHandsetsThread.Stop();
			}
			DetachWordpadInterface();
			programGame.Register = ClassManager.Register;
			BuildInterface(programGame, DocumentManager.TheDocument.TheTemplate, false, false);
			// The loop starts only if the built interface is a ProgramWordpadInterface.
			programmingInterface = (programGame.WordpadInterface as ProgramWordpadInterface);
			if (programmingInterface != null)
			{
				programmingHandsetsThread = new ThreadManager(default(ThreadEnum), 15, int.MaxValue, default(ThreadProtectionEnum));
				programmingHandsetsThread.Execute += delegate(object s, ThreadEventArgs e)
				{
					// The first iteration initialises the device and session; a WordpadException
					// there stops the thread and no packets are sent.
					if (e.Index == 0)
					{
						try
						{
							programmingInterface.Initialize(WordwallApp.TheWordpadManager.Device);
							programmingInterface.InitialiseSession();
						}
						catch (WordpadException)
						{
							programmingHandsetsThread.Stop();
							return;
						}
					}
					// Iterations 0, 20, 40 and so on also send a receiver wake-up, and every
					// iteration sends the next handset packet.
					if (e.Index % 20 == 0)
					{
						programmingInterface.SendReceiverWakeUp();
					}
					programmingInterface.SendNextProgramHandset();
				};
				programmingHandsetsThread.Start(ThreadPriority.Normal);
			}
		}

		/// <summary>
		/// Offers a receiver update only when the bundled receiver version is newer than the
		/// detected one. Declining aborts it and returns to the power-off interface; otherwise the
		/// device is reconnected, the handset window runs, and the device is reconnected again and
		/// switched back to the power-off interface.
		/// </summary>
		public static void StartProgramSequence()
		{
			isProgramming = true;
			ProgramHelper.Initialize();
			if (ProgramHelper.ReceiverResourceVersion > ProgramHelper.ReceiverDetectedVersion)
			{
				ReceiverProgramWindow receiverProgramWindow = new ReceiverProgramWindow();
				receiverProgramWindow.ShowDialog();
				bool? dialogResult = receiverProgramWindow.DialogResult;
				// Only an explicit false cancels; a null DialogResult continues as if accepted.
				if (dialogResult == false)
				{
					AbortProgramReceiver();
					isProgramming = false;
					// Shows the wait cursor during the blocking reconnect and rebuild, and clears
					// it afterwards.
					Mouse.OverrideCursor = Cursors.Wait;
					WordwallApp.TheWordpadManager.ForceReconnection();
					StopWordpads();
					Mouse.OverrideCursor = null;
					return;
				}
			}
			Mouse.OverrideCursor = Cursors.Wait;
			WordwallApp.TheWordpadManager.ForceReconnection();
			Mouse.OverrideCursor = null;
			new HandsetProgramWindow().ShowDialog();
			// isProgramming is cleared before StopWordpads, so later reconnect events can build
			// the power-off interface again.
			isProgramming = false;
			Mouse.OverrideCursor = Cursors.Wait;
			WordwallApp.TheWordpadManager.ForceReconnection();
			StopWordpads();
			Mouse.OverrideCursor = null;
		}

		private static void AbortProgramReceiver()
		{
			if (programmingInterface != null)
			{
				programmingInterface.AbortProgramReceiver();
			}
		}

		/// <summary>
		/// Attaches a new programming interface to the device directly, without going through
		/// BuildInterface, and runs receiver programming on a worker thread.
		/// </summary>
		public static void StartProgramReceiver()
		{
			programmingInterface = new ProgramWordpadInterface();
			WordwallApp.TheWordpadManager.Device.Interface = programmingInterface;
			programmingInterface.Device = WordwallApp.TheWordpadManager.Device;
			// Nulling first drops any earlier handlers, so only the forwarder to the static
			// ProgramReceiverProgress stays subscribed.
			programmingInterface.ProgramReceiverProgress = null;
			programmingInterface.ProgramReceiverProgress += delegate(object s, ProgressEventArgs e)
			{
				if (ProgramReceiverProgress != null)
				{
					ProgramReceiverProgress(s, e);
				}
			};
			ThreadManager threadManager = new ThreadManager();
			threadManager.Execute += delegate(object s, ThreadEventArgs e)
			{
				programmingInterface.StartProgramReceiver(WordwallApp.TheWordpadManager);
				// Subscribers are cleared once programming returns, so they do not receive
				// progress from a later run.
				ProgramReceiverProgress = null;
			};
			threadManager.Start(ThreadPriority.Normal);
		}
	}
}
