using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Threading;

using MILATOR.Response.Core;
using MILATOR.Response.Webfeed;
using MILATOR.Response.Webfeed.Game;
using MILATOR.Response.Webfeed.Interface;
using MILATOR.Response.Webfeed.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Exceptions;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Edit.Main;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Play;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.Application.Sound;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.View.Edit;
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Application
{
	static class GameManager
	{
		#region Properties...

		static Dictionary<IWordwallGame, Dictionary<Player, PlayerInfo>> gamePlayerInfoDictionary = null;

		public static IWordwallGame Game
		{
			get;
			set;
		}

		public static IWordwallView View
		{
			private get;
			set;
		}

		#endregion

		#region Startup

		/// <summary>
		/// On an extended desktop the play window fills the play screen area; otherwise it uses its
		/// default placement.
		/// </summary>
		static void BuildWindows(WordwallGame game)
		{
			if(ScreenManager.IsExtended)
				WordwallApp.ThePlayWindow = new PlayWindow(ScreenManager.PlayScreenArea);
			else
				WordwallApp.ThePlayWindow = new PlayWindow();

			LayerManager.ScreenSize = ScreenManager.PlayScreenSize;
		}


		#endregion

		#region Public...

		/// <summary>
		/// True only while a play window exists and is visible, so a hidden or closed window counts
		/// as not playing.
		/// </summary>
		public static bool IsPlaying
		{
			get
			{
				return WordwallApp.ThePlayWindow != null && WordwallApp.ThePlayWindow.IsVisible;
			}
		}

		static WordwallDocument resultsGraphRestoreDocument = null;

		/// <summary>
		/// The chart is built as a separate temporary document with the Block theme, and the
		/// current document is kept so StopOrAbort can switch back to it.
		/// </summary>
		public static void StartResultsGraph(Template template)
		{
			// Create a new document to manage the Results Chart
			WordwallDocument document = new WordwallDocument() { TheTemplate = template };

			// Store the original document so we can switch back once the Results Chart closes
			resultsGraphRestoreDocument = DocumentManager.TheDocument;

			// Switch over to use the new Results Chart document
			DocumentManager.TheDocument = document;

			WordwallGame game = WordwallGame.CreateResultGraph(template.ContentData);

			Theme theme = WordwallApp.FindTheme("Block");

			document.SelectedTheme = theme;

			game.Theme = theme;

			try
			{
				BuildWindows(game);

				TemplateBuilder.BuildForPlayWindow(template, game, 0, theme, WordwallApp.DefaultTheme);
			}
			catch(WordwallGameBuildException)
			{
				// On a build failure the original document becomes current again and the restore
				// reference is cleared.
				DocumentManager.TheDocument = resultsGraphRestoreDocument;
				resultsGraphRestoreDocument = null;
				return;
			}

			Game = document.TheGame = game;

			if(WordwallApp.TheWebfeedDevice != null)
			{
				WordwallApp.TheWebfeedDevice.Interface = null;
			}

			// The chart runs without any Webfeed interface, so no online players are connected to
			// it.
			DocumentManager.TheDocument.TheGame.WebfeedInterface = null;

			// Initialize any readouts
			TemplateBuilder.InitializeReadouts(Game, DocumentManager.TheDocument.TheView, false);

			// Initialize the toolbar
			WordwallApp.ThePlayWindow.InitializeToolbar();

			// You need a reference to the sound manager in 2 locations
			DocumentManager.TheDocument.TheView.ObjectPanel.SoundManager = DocumentManager.TheDocument.TheView.SoundManager =
				SoundManager.CreateSoundManager(DocumentManager.TheDocument.SelectedTheme);

			DocumentManager.TheDocument.TheView.SoundManager.Play(SoundEnum.GameShuffle, 1, 0.5f);

			// Show the play window
			WordwallApp.ThePlayWindow.Show();

			// Draw everything onto the screen, ready for the animation
			View.OnPanelEventArrange(AnimationEnum.Animated);

			// Hide the original editing window
			WordwallApp.TheMainWindow.Hide();

			// Make sure the play window has focus
			WordwallApp.ThePlayWindow.Activate();

			// There is a known Microsoft issue where the Activate() call doesn't actually work until the play window is fully
			// loaded. What we do here is simply activate the play window again once everything is loaded and rendered.
			// Refer to this forum for the thread: 
			//		http://www.windowsphoneclub.com/en/f327/weird-one-application-activate-doesn-39-t-bring-application-into-foreground-1639.htm
			WordwallApp.ThePlayWindow.Loaded += (s, e) =>
			{
				WordwallApp.ThePlayWindow.Activate();
			};

			// Kick off the game and see what should happen next
			Game.OnGameCommandStartAsPreview();
		}

		/// <summary>
		/// Returns false and sends the user back to the Content stage when the template or the
		/// selected game is invalid, after showing the error.
		/// </summary>
		static Boolean CheckIfGameCanStart()
		{
			// Fatal error in game, which has placed the game into a corrupt state
			if(DocumentManager.TheDocument.TheTemplate.ValidityStatus == ValidityEnum.BlockProgress ||
				DocumentManager.TheDocument.TheTemplate.ValidityStatus == ValidityEnum.BlockProgressAndConversion)
			{
				WordwallApp.ShowMessage(Resources.MessageBadActivityHeading,
					DocumentManager.TheDocument.TheTemplate.ValidityError, MessageEnum.Stop, false, false);

				DocumentManager.TheDocument.CurrentStage = MainStageEnum.Content;

				return false;
			}

			if(!DocumentManager.TheDocument.TheTemplate.SelectedGame.IsValid)
			{
				WordwallApp.ShowMessage(Resources.MessageBadActivityHeading,
					DocumentManager.TheDocument.TheTemplate.SelectedGame.ValidityError, MessageEnum.Stop, false, false);

				DocumentManager.TheDocument.CurrentStage = MainStageEnum.Content;

				return false;
			}

			return true;
		}

		public static void Start()
		{
			StartOrResume(false);
		}

		public static void Resume()
		{
			StartOrResume(true);
		}

		static void StartOrResume(Boolean isResuming)
		{
			if(!CheckIfGameCanStart())
				return;

			// NullOut the reference to the original document, meaning we should treat this like a normal app
			resultsGraphRestoreDocument = null;

			PlayerModeEnum playerMode = DocumentManager.TheDocument.TheTemplate.SelectedGame.PlayerMode;

			if(playerMode == PlayerModeEnum.Wordpad)
			{
				// Check if Wordpad can start
				if(!WordpadManager.CheckIfGameCanStart())
					return;
			}
			else if(playerMode == PlayerModeEnum.Webgame)
			{
				// Check if Webgames can start
				if(!WebgameManager.CheckIfGameCanStart())
					return;
			}

			// A game that cannot be resumed always falls through to a full restart, even when
			// Resume was requested.
			if(!DocumentManager.TheDocument.TheTemplate.SelectedGame.IsResumable)
				isResuming = false;

			if(isResuming)
			{
				// Re-create the window and set the game
				try
				{
					BuildWindows(DocumentManager.TheDocument.TheGame);
				}
				catch(WordwallGameBuildException)
				{
					return;
				}

				DocumentManager.TheDocument.TheView.LayerManager.AttachScrollViewer(WordwallApp.ThePlayWindow.Scroller);

				// Hide the original editing window
				WordwallApp.TheMainWindow.Hide();

				WordwallApp.ThePlayWindow.Game = Game;

				// Initialize any readouts
				TemplateBuilder.InitializeReadouts(Game, DocumentManager.TheDocument.TheView, true);

				// Initialize the toolbar
				WordwallApp.ThePlayWindow.InitializeToolbar();

				// You need a reference to the sound manager in 2 locations
				DocumentManager.TheDocument.TheView.ObjectPanel.SoundManager = DocumentManager.TheDocument.TheView.SoundManager =
					SoundManager.CreateSoundManager(DocumentManager.TheDocument.SelectedTheme);

				// Show the play window
				WordwallApp.ThePlayWindow.Show();
				WordwallApp.ThePlayWindow.HideCurrentOverlay();

				// Make sure the play window has focus
				WordwallApp.ThePlayWindow.Activate();

				// There is a known Microsoft issue where the Activate() call doesn't actually work until the play window is fully
				// loaded. What we do here is simply activate the play window again once everything is loaded and rendered.
				// Refer to this forum for the thread: 
				//		http://www.windowsphoneclub.com/en/f327/weird-one-application-activate-doesn-39-t-bring-application-into-foreground-1639.htm
				WordwallApp.ThePlayWindow.Loaded += (s, e) =>
				{
					WordwallApp.ThePlayWindow.Activate();
				};

				if(DocumentManager.TheDocument.TheGame.PlayerMode == PlayerModeEnum.Wordpad)
				{
					// Show all group 2 positions
					WordpadManager.StartWordpads(isResuming);
				}

				// Kick off the game and see what should happen next
				Game.OnGameCommandResume();
			}
			else
			{
				// Check we're not overwriting any progress
				if(DocumentManager.TheDocument.TheGame != null && DocumentManager.TheDocument.TheGame.Log != null &&
					DocumentManager.TheDocument.TheGame.Log.IsConvertable && !DocumentManager.TheDocument.TheGame.Log.IsEmpty)
				{
					Boolean? result = WordwallApp.ShowMessage(Resources.MessageOverwriteHeading,
							Resources.MessageOverwriteBody, MessageEnum.Warning, true, false);

					// A null result means the message was dismissed, so only an explicit yes
					// continues; otherwise the user is sent back to the Game stage and the old log
					// is kept.
					if(!result.GetValueOrDefault() || result == null)
					{
						DocumentManager.TheDocument.CurrentStage = MainStageEnum.Game;
						return;
					}
				}

				// Re-create the game as support has been made for template changes
				WordwallGame game = DocumentManager.TheDocument.TheGame = WordwallGame.Create(DocumentManager.TheDocument.TheTemplate.SelectedGame);

				// The new log is stamped with this game and template id so its results can be
				// matched back to the activity later.
				if(game.Log != null)
				{
					game.Log.GameId = game.InternalGameId;
					game.Log.TemplateId = DocumentManager.TheDocument.TheTemplate.TemplateId;
				}

				// Re-create the window and set the game
				try
				{
					BuildWindows(game);

					TemplateBuilder.BuildForPlayWindow(DocumentManager.TheDocument.TheTemplate,
						game, 0, DocumentManager.TheDocument.SelectedTheme, WordwallApp.DefaultTheme);
				}
				catch(WordwallGameBuildException)
				{
					// The new game is stopped: Game is set only by a build that succeeds.
					game.OnGameCommandStop();

					if(DocumentManager.TheDocument.TheGame.PlayerMode == PlayerModeEnum.Wordpad)
					{
						// Trash group 2 positions
						WordpadManager.StopWordpads();
					}

					DocumentManager.TheDocument.CurrentStage = MainStageEnum.Game;
					return;
				}

				// If we're multiplayer, then we need to generate a new Webfeed interface and hook it up
				if(playerMode == PlayerModeEnum.Webfeed)
				{
					// A fresh Webfeed device is created on every start, and any existing one is
					// disposed first so only one device holds the interface.
					WebfeedInterface webfeedInterface = game.CreateWebfeedInterface();

					if(WordwallApp.TheWebfeedDevice != null)
						WordwallApp.TheWebfeedDevice.Dispose();

					WordwallApp.TheWebfeedDevice = new WebfeedDevice();
					WordwallApp.TheWebfeedDevice.Initialize();

					webfeedInterface.Device = WordwallApp.TheWebfeedDevice;
					WordwallApp.TheWebfeedDevice.Interface = webfeedInterface;

					game.WebfeedInterface = webfeedInterface;

					webfeedInterface.Game = game;

					TemplateBuilder.AttachRegister(game, DocumentManager.TheDocument.TheView);

					ClassManager.Register.ResetPlayers();
				}
				else
				{
					if(WordwallApp.TheWebfeedDevice != null)
						WordwallApp.TheWebfeedDevice.Interface = null;

					game.WebfeedInterface = null;
				}

				if(playerMode == PlayerModeEnum.Webgame)
				{
					// If the web game fails to start, the method returns with the play window
					// built but not shown and the main window still visible.
					if(!WebgameManager.StartWebgame(isResuming))
						return;
				}

				// Initialize any readouts
				TemplateBuilder.InitializeReadouts(Game, DocumentManager.TheDocument.TheView, false);

				// Initialize the toolbar
				WordwallApp.ThePlayWindow.InitializeToolbar();

				// You need a reference to the sound manager in 2 locations
				DocumentManager.TheDocument.TheView.ObjectPanel.SoundManager = DocumentManager.TheDocument.TheView.SoundManager =
					SoundManager.CreateSoundManager(DocumentManager.TheDocument.SelectedTheme);

				// Kick off the game and see what should happen next
				Game.OnGameCommandStart();

				// Show the play window
				WordwallApp.ThePlayWindow.Show();

				// Show the intro image or image collage
				WordwallApp.ThePlayWindow.ShowStartOverlay(PostStartOverlayActionEnum.Intro);

				// Draw everything onto the screen, ready for the animation
				View.OnPanelEventArrange(AnimationEnum.Animated);

				if(playerMode == PlayerModeEnum.Wordpad)
				{
					// Show all group 2 positions
					WordpadManager.StartWordpads(isResuming);
				}
				else if(playerMode == PlayerModeEnum.Webgame)
				{
					WebgameManager.RejoinPlayers();
				}

				// Hide the original editing window
				WordwallApp.TheMainWindow.Hide();

				// Make sure the play window has focus
				WordwallApp.ThePlayWindow.Activate();

				// There is a known Microsoft issue where the Activate() call doesn't actually work until the play window is fully
				// loaded. What we do here is simply activate the play window again once everything is loaded and rendered.
				// Refer to this forum for the thread: 
				//		http://www.windowsphoneclub.com/en/f327/weird-one-application-activate-doesn-39-t-bring-application-into-foreground-1639.htm
				WordwallApp.ThePlayWindow.Loaded += (s, e) =>
				{
					WordwallApp.ThePlayWindow.Activate();
				};

				DocumentManager.TheDocument.TheView.SoundManager.Play(SoundEnum.GameIntro, 1, 0.5f);
			}

			// If this is not a new activity, and has been loaded by a teacher, then query how useful the activity is upon exit
			if(DocumentManager.TheDocument.ActivityId != 0 && WordwallApp.UserId != 0 && DocumentManager.TheDocument.UserId != WordwallApp.UserId)
			{
				WordwallDocument document = DocumentManager.TheDocument;

				ThreadManager threadManager = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, ThreadProtectionEnum.Page);

				threadManager.Execute += (s, e) =>
				{
					bool? usefulness;
					// This runs on a background thread; QueryUsefulnessOnExit is set on the
					// captured document, so switching documents meanwhile does not move the flag.
					Boolean success = ServiceManager.RequestActivityGetUsefulness(DocumentManager.TheDocument.ActivityId,					
						WordwallApp.UserId, out usefulness);

					if(success)
						document.QueryUsefulnessOnExit = !usefulness.HasValue;
				};

				threadManager.Start(System.Threading.ThreadPriority.Normal);
			}
		}

		public static void SwitchGames(WordwallGame newSelectedGame)
		{
			// Stop the current template
			Game.OnGameCommandStop();

			WordwallGame currentGame = DocumentManager.TheDocument.TheGame;

			if(currentGame.IsContentChanged)
				DocumentManager.TheDocument.SetMajorModification();

			// Set the actual template to realign with the new game
			DocumentManager.TheDocument.TheTemplate.SelectedGame = newSelectedGame;
			// The template is pointed at the new game before it is built, so a build failure still
			// leaves the template on the new game when Stop runs.
			WordwallGame newGame = WordwallGame.Create(newSelectedGame);

			try
			{
				// Build the new template
				TemplateBuilder.BuildForPlayWindow(DocumentManager.TheDocument.TheTemplate, newGame, 0, DocumentManager.TheDocument.SelectedTheme, WordwallApp.DefaultTheme);
			}
			catch(WordwallGameBuildException)
			{
				Stop();
				return;
			}

			// Point the Play Window back at the SoundManager
			DocumentManager.TheDocument.TheView.ObjectPanel.SoundManager = DocumentManager.TheDocument.TheView.SoundManager = SoundManager.GetInstance();

			// Initialize any readouts
			TemplateBuilder.InitializeReadouts(Game, DocumentManager.TheDocument.TheView, true);

			// Initialize the toolbar
			WordwallApp.ThePlayWindow.InitializeToolbar();

			// Set the new Game reference
			DocumentManager.TheDocument.TheGame = newGame;

			// Kick off the game and see what should happen next
			Game.OnGameCommandStart();

			// Pausing after the intro looks ever so slightly odd, but actually because the intro's games take such a long time to draw, 
			// the animations are pushed back towards the start. We only need to pause between the Info Stage and the Play Stage
			Game.OnGameCommandIntro(true);
			Game.OnGameCommandPause();
		}

		public static void RebuildGame()
		{
			// Stop the current template
			Game.OnGameCommandStop();

			WordwallGame newGame;

			WordwallGame currentGame = DocumentManager.TheDocument.TheGame;

			if(currentGame.IsContentChanged)
				DocumentManager.TheDocument.SetMajorModification();

			newGame = WordwallGame.Create(currentGame);

			try
			{
				// Build the new template
				TemplateBuilder.BuildForPlayWindow(DocumentManager.TheDocument.TheTemplate, newGame, 0, DocumentManager.TheDocument.SelectedTheme, WordwallApp.DefaultTheme);
			}
			catch(WordwallGameBuildException)
			{
				Stop();
				return;
			}

			// Point the Play Window back at the SoundManager
			DocumentManager.TheDocument.TheView.ObjectPanel.SoundManager = DocumentManager.TheDocument.TheView.SoundManager = SoundManager.GetInstance();

			// Set the new Game reference
			DocumentManager.TheDocument.TheGame = newGame;

			// Initialize any readouts
			TemplateBuilder.InitializeReadouts(newGame, DocumentManager.TheDocument.TheView, true);

			// Initialize the toolbar
			WordwallApp.ThePlayWindow.InitializeToolbar();

			PlayerModeEnum playerMode = DocumentManager.TheDocument.TheTemplate.SelectedGame.PlayerMode;

			if(playerMode == PlayerModeEnum.Webgame)
			{
				WebgameManager.StartWebgame(false);
			}

			if(playerMode == PlayerModeEnum.Wordpad)
			{
				// The previous game is passed so the pads can carry over from it to the rebuilt
				// game.
				WordpadManager.RebuildGame(currentGame);
			}

			// Kick off the game and see what should happen next
			Game.OnGameCommandStart();

			// Pausing after the intro looks ever so slightly odd, but actually because the intro's games take such a long time to draw, 
			// the animations are pushed back towards the start. We only need to pause between the Info Stage and the Play Stage
			Game.OnGameCommandIntro(true);
			Game.OnGameCommandPause();

			// Show the overlay, because the player requires an opportunity to remove a popup for a previous page
			WordwallApp.ThePlayWindow.ShowStartOverlay(PostStartOverlayActionEnum.Resume);
		}

		public static void Stop()
		{
			StopOrAbort(false);
		}

		public static void Abort()
		{
			StopOrAbort(true);
		}

		/// <summary>
		/// Stop records the log and opens the Review page; Abort returns to the Game stage without
		/// them. Both stop the game first.
		/// </summary>
		static void StopOrAbort(Boolean isAborting)
		{
			Game.OnGameCommandStop();

			// If this is a Results Chart game then we don't need most of the standard End Screen rigamarole of navigating to the Review page,
			// etc - simply close the window and go back to whatever we were doing before
			if(resultsGraphRestoreDocument != null)
			{
				// The Results Chart document is thrown away here and the document that was open
				// before the chart becomes current again.
				DocumentManager.TheDocument = resultsGraphRestoreDocument;

				// Attempt to show the main window, but react to the exception if the main window is closed. This occurs if the main window
				// is closed during gameplay *.wap file association
				try
				{
					WordwallApp.TheMainWindow.Show();
				}
				catch(InvalidOperationException)
				{ }

				if(WordwallApp.ThePlayWindow != null)
				{
					WordwallApp.ThePlayWindow.Close();
					WordwallApp.ThePlayWindow = null;
				}

				SoundManager.ClearSounds();
				return;
			}
			else
			{
				if(DocumentManager.TheDocument.TheGame.PlayerMode == PlayerModeEnum.Wordpad)
				{
					WordpadManager.StopWordpads();
				}

				if(DocumentManager.TheDocument.TheGame.PlayerMode == PlayerModeEnum.Webgame)
				{
					WebgameManager.StopWebgame();
				}

				// Content edited during play is recorded as a major change and pushed to any open
				// editor so the edit view shows it.
				if(DocumentManager.TheDocument.TheGame.IsContentChanged)
				{
					DocumentManager.TheDocument.SetMajorModification();

					if(DocumentManager.TheDocument.TheEditor != null)
						DocumentManager.TheDocument.TheEditor.UpdateData();
				}

				// Aborting skips the log and Review page and only returns to the Game stage.
				if(isAborting)
					DocumentManager.TheDocument.CurrentStage = MainStageEnum.Game;
				else
				{
					// Save off the log
					DocumentManager.TheDocument.TheLog = DocumentManager.TheDocument.TheGame.Log;

					// Refresh the Log with any transient information, i.e. Awards
					if(DocumentManager.TheDocument.TheLog != null)
					{
						DocumentManager.TheDocument.TheLog.Refresh(DocumentManager.TheDocument.TheGame);

						// A log with recorded results marks the document changed so the results
						// are saved with it.
						if(!DocumentManager.TheDocument.TheLog.IsEmpty)
							DocumentManager.TheDocument.SetMajorModification();

						// If this is a webgame, check if anyone Abandoned and if we want to email them
						if(DocumentManager.TheDocument.TheGame.PlayerMode == PlayerModeEnum.Webgame)
						{
							DocumentManager.TheDocument.TheGame.SendWebgameReview();
						}
					}

					// Show the Review page
					DocumentManager.TheDocument.CurrentStage = MainStageEnum.Review;

					// Update the Review page now, because the log will have changed
					DocumentManager.TheDocument.CurrentTab.GetPage<ReviewPage>().Update();
				}

				// Upload our achievements to the service
				DocumentManager.TheDocument.UpdateAchievements();

				// When the app was launched only to play, stopping the game closes the whole
				// application instead of returning to the editor.
				if(WordwallApp.TheApplication.StartupMode == WordwallApp.StartupModeEnum.Play)
				{
					// Trigger the application close event
					WordwallApp.OnApplicationExit(false);
				}
				else
				{
					// Attempt to show the main window, but react to the exception if the main window is closed. This occurs if the main window
					// is closed during gameplay *.wap file association
					try
					{
						WordwallApp.TheMainWindow.Show();
					}
					catch(InvalidOperationException)
					{ }

					// If the Play window exists, then close it
					if(WordwallApp.ThePlayWindow != null)
					{
						WordwallApp.ThePlayWindow.Close();
						WordwallApp.ThePlayWindow = null;
					}
				}

				SoundManager.ClearSounds();
			}

			// Send usage report after every game
			if(WordwallApp.TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.Feedback))
				ServiceManager.RequestReportUsage();

			// Because of an issue with drawing the Play Screen, we cannot query the usefulness when it actually finishes a game
			// so instead we do it here afterwards
			if(DocumentManager.TheDocument.QueryUsefulnessOnExit)
			{
				MessageWindow popup = new MessageWindow();

				popup.IsYesNo = true;
				popup.Icon = MessageEnum.Question;
				popup.Heading = Resources.MessageCommunityFeedbackTitle;
				popup.Body = Resources.MessageCommunityFeedbackBody;
				popup.ShowDialog();

				// A null result means the popup was closed without answering, so nothing is sent.
				if(popup.YesNoCancelResult != null)
				{
					ServiceManager.RequestActivitySetUsefulness(
						DocumentManager.TheDocument.ActivityId, WordwallApp.UserId, popup.YesNoCancelResult.Value);
				}
			}
		}

		#endregion

		#region Classes...

		/// <summary>
		/// Holds one player's game node and current zone.
		/// </summary>
		class PlayerInfo
		{
			public GameNode GameNode
			{
				get;
				set;
			}

			public Zone CurrentZone
			{
				get;
				set;
			}
		}

		#endregion
	}
}
