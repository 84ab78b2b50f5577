/*
 * Lets the user pick a game and a theme for the current document, edit that game's rule and timer
 * options, preview it, and then go on to the next stage or start play. All of it reads and writes
 * shared state on DocumentManager.TheDocument: the template's SelectedGame, SelectedTheme,
 * SavedThemeId and SavedGameId. The constructor fills the game list, applies the document's
 * selection and runs Update before it attaches the selection handlers. Update rebuilds the themes,
 * buttons, preview, stage buttons and option panels in that order. Several methods call
 * UpdateAvailableGames first when no game is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.View.Edit.Main;
using MILATOR.Wordwall.View.Edit.Controls.Boxes;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.View.Edit.Controls.Properties;
using MILATOR.Wordwall.View.Edit.Controls.Tabs;
using MILATOR.Wordwall.View.Edit.Controls.Waiting;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    public partial class GamePage : UserControl
    {
		#region Public Properties

        /// <summary>
        /// Each of these accessors casts a SideTabs box to a fixed type (Box1 rules, Box2 timer,
        /// Box3 options), so any other box type in those slots throws InvalidCastException.
        /// </summary>
        public System.Windows.Controls.ListBox GameList
        {
			get { return ((GameRulesBox)SideTabs.Box1).GameList; }
        }

        public GameRulesBox RulesBox
        {
			get { return (GameRulesBox)SideTabs.Box1; }
        }

        public OptionsBox RuleOptions
        {
			get { return ((GameOptionsBox)SideTabs.Box3).OptionsBox; }
        }

		public OptionsBox TimerOptions
		{
			get { return ((GameTimerBox)SideTabs.Box2).OptionsBox; }
		}

		#endregion

		#region Variables

		Theme defaultTheme;
		/// <summary>
		/// Rebuilt in place by UpdateThemes and used as ThemeList's ItemsSource, so the list needs
		/// Items.Refresh after each rebuild.
		/// </summary>
		List<Theme> allowedThemes = new List<Theme>();
		/// <summary>
		/// Rebuilt in place by UpdateAvailableGames and used as GameList's ItemsSource;
		/// SafeGetSelectedGame also falls back to its first entry.
		/// </summary>
		List<WordwallGame> allowedGames = new List<WordwallGame>();
		FilterEnum filterType = FilterEnum.None;
		/// <summary>
		/// Read by the instruction rotation callback on every tick, so replacing it changes what
		/// any running rotation shows.
		/// </summary>
		List<string> instructionsList;
		#endregion

		#region Construction

		public GamePage()
        {
            InitializeComponent();
			// The list must be filled before the document's game can be selected in it, and the
			// handlers below are attached only after this setup.
			UpdateAvailableGames();

			GameList.SelectedItem = DocumentManager.TheDocument.TheTemplate.SelectedGame;
			Update();
			SetupFilters();

			GameList.SelectionChanged += (sender, e) =>
			{
				// Runs before SelectedGame is replaced, so it copies the previous game's timer
				// value to every other game, including the newly chosen one.
				SyncTimerValuesAcrossGames();
				DocumentManager.TheDocument.SetMinorModification();
				DocumentManager.TheDocument.TheTemplate.SelectedGame = (WordwallGame)GameList.SelectedItem;
				// Clearing the saved theme lets UpdateThemes choose the new game's own default
				// theme.
				DocumentManager.TheDocument.SavedThemeId = 0;
				Update();
				DocumentManager.TheDocument.UpdateAchievements();
			};

			ThemeList.SelectionChanged += (sender, e) =>
			{
				DocumentManager.TheDocument.SetMinorModification();
				DocumentManager.TheDocument.SelectedTheme = (Theme)ThemeList.SelectedItem;
				UpdateDemoWithDelay();
			};

			NextButton.Click += (sender, e) =>
			{
				if(!CheckGameAvailability())
				{
					return;
				}

				Preview.Stop();
				DocumentManager.TheDocument.CurrentStage = NextStage;
			};

			BackButton.Click += (sender, e) =>
			{
				Preview.Stop();

				// When the template flags content entry as skipped, Back abandons the file instead
				// of returning to the Content stage.
				if(DocumentManager.TheDocument.TheTemplate.IsContentEntrySkipped)
				{
					DocumentManager.OnFileAbandon();
				}
				else
				{
					DocumentManager.TheDocument.CurrentStage = MainStageEnum.Content;
				}
			};

			PlayButton.Click += (sender, e) =>
			{
				if(!CheckGameAvailability())
				{
					return;
				}

				// The button stays checked until the deferred callback has stopped the preview and
				// started the game.
				PlayButton.IsChecked = true;
				ThreadManager tm = new ThreadManager(ThreadEnum.DispatchToMain,250,1);
				tm.Execute += (s2,e2) =>
				{
					Preview.Stop();
					GameManager.Start();
					PlayButton.IsChecked = false;
				};
				tm.Start();
			};

			((GameOptionsBox)SideTabs.Box3).MakeDefault.Click += (s,e) =>
			{
				MakeDefaultOptions(); 
			};
        }

		/// <summary>
		/// Each mode filter is enabled only if the template holds at least one game of that
		/// PlayerMode. Each click sets filterType and rebuilds the list.
		/// </summary>
		void SetupFilters()
		{
			bool hasWebgames = false;
			bool hasWordpads = false;

			foreach(WordwallGame game in DocumentManager.TheDocument.TheTemplate.Games)
			{
				if(game.PlayerMode == PlayerModeEnum.Webgame)
				{
					hasWebgames = true; 
				}
				if(game.PlayerMode == PlayerModeEnum.Wordpad)
				{
					hasWordpads = true; 
				}				
			}

			RulesBox.FilterWebgame.IsEnabled = hasWebgames;
			RulesBox.FilterWordpad.IsEnabled = hasWordpads;
			
			RulesBox.FilterAll.Click += (s,e) =>
			{
				filterType = FilterEnum.None;
				UpdateAvailableGames();
			};	

			RulesBox.FilterWordpad.Click += (s,e) =>
			{
				filterType = FilterEnum.Wordpad;
				UpdateAvailableGames();
			};	

			RulesBox.FilterWebgame.Click += (s,e) =>
			{
				filterType = FilterEnum.Webgame;
				UpdateAvailableGames();
			};									
		}

		/// <summary>
		/// Returns false quietly when no game is selected. For a selected game that is not
		/// available, it shows the licence error first.
		/// </summary>
		bool CheckGameAvailability()
		{
			if(DocumentManager.TheDocument.TheTemplate.SelectedGame == null)
			{
				return false;
			}

			if(!DocumentManager.TheDocument.TheTemplate.SelectedGame.IsAvailable)
			{
				WordwallApp.ShowLicenceError();
				return false;
			}	

			return true;	
		}

		/// <summary>
		/// Stores the current value of every rule option control as an OptionValue keyed by game
		/// id, template id and XML tag. Timer controls are not included because only RuleOptions is
		/// read. MakeDefault is then disabled until a control's Changed handler enables it again.
		/// </summary>
		private void MakeDefaultOptions()
		{
			WordwallGame game = DocumentManager.TheDocument.TheTemplate.SelectedGame;
			Template template = DocumentManager.TheDocument.TheTemplate;
			OptionValue[] array = new OptionValue[RuleOptions.Controls.Count];
			int n = 0;
			foreach(PropertyControl child in RuleOptions.Controls)
			{
				GameOption option = child.UntypedProperty;
				array[n++] = new OptionValue
				{
					GameId = game.InternalGameId,
					TemplateId = template.TemplateId,
					Tag = option.XmlTag,
					Value = option.UntypedValue.ToString()
				};
			}			

			WordwallApp.UpdateOptions(template.TemplateId,game);
			ServiceManager.RequestUserOptionsEdit(array,true);
			((GameOptionsBox)SideTabs.Box3).MakeDefault.IsEnabled = false;
		}

		/// <summary>
		/// Fallback order: the current selection, then the first allowed game, then the template's
		/// first game. Each fallback is written back to the template. An empty Games list with no
		/// allowed games throws ArgumentOutOfRangeException.
		/// </summary>
		WordwallGame SafeGetSelectedGame()
		{
			WordwallGame game = DocumentManager.TheDocument.TheTemplate.SelectedGame;
			if(game != null)
			{
				return game;
			}

			if(allowedGames != null && allowedGames.Count > 0)
			{
				return DocumentManager.TheDocument.TheTemplate.SelectedGame = allowedGames[0];
			}

			return DocumentManager.TheDocument.TheTemplate.SelectedGame = DocumentManager.TheDocument.TheTemplate.Games[0];
		}
		#endregion

		#region Update

		/// <summary>
		/// Picks the default theme in this order: the SavedThemeId match, then the allowed theme
		/// whose InternalName equals the game's DefaultTheme ignoring case, then
		/// WordwallApp.DefaultTheme. The document's SelectedTheme is kept only if it is still
		/// allowed.
		/// </summary>
		void UpdateThemes()
		{
			defaultTheme = null;
			allowedThemes.Clear();

			foreach(Theme theme in WordwallApp.Themes)
			{
				// The first call can assign a fallback SelectedGame to the template.
				var game = SafeGetSelectedGame();
				if(theme.IsAvailable && theme.IsGameAllowed(game) && !theme.IsPrintTheme)
				{
					allowedThemes.Add(theme);
					if(game != null && game.DefaultTheme != null
					&& theme.InternalName.Equals(game.DefaultTheme,StringComparison.InvariantCultureIgnoreCase))
					{
						defaultTheme = theme;
					}
				}
			}

            // Zero means no saved theme. If several themes match, the last one wins.
            if (DocumentManager.TheDocument.SavedThemeId != 0)
			{
				foreach(Theme theme in allowedThemes)
				{
					if(DocumentManager.TheDocument.SavedThemeId == theme.ThemeId)
					{
						defaultTheme = theme;
					}
				}
			}

			if(defaultTheme == null)
			{
                defaultTheme = WordwallApp.DefaultTheme;
			}

			if(DocumentManager.TheDocument.SelectedTheme == null || !allowedThemes.Contains(DocumentManager.TheDocument.SelectedTheme))
			{
				DocumentManager.TheDocument.SelectedTheme = defaultTheme;
			}
	
			ThemeList.ItemsSource = allowedThemes;
			// Setting SelectedItem can raise ThemeList.SelectionChanged, which marks the document
			// modified and schedules a delayed demo refresh.
			ThemeList.SelectedItem = DocumentManager.TheDocument.SelectedTheme;
			ThemeList.Items.Refresh();
			ThemeList.ScrollIntoView(ThemeList.SelectedItem);
			// With one theme or none there is nothing to choose, so the box collapses.
			ThemeBox.Visibility = ThemeList.Items.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Takes the value of the last TimerGameOption in the selected game, or 0 if it has none,
		/// and writes it to every timer option of every other game. For example, a selected timer
		/// of 60 makes all other timers 60.
		/// </summary>
		void SyncTimerValuesAcrossGames()
		{				
			WordwallGame game = SafeGetSelectedGame();

			if(game == null)
			{
				return;
			}

			int value = 0;
			foreach(GameOption option in game.GameOptions)
			{
				if(option is TimerGameOption)
				{
					TimerGameOption t = (TimerGameOption)option;
					value = t.Value;
				}
			}

			foreach(WordwallGame g in DocumentManager.TheDocument.TheTemplate.Games)
			{
				if(g != game)
				{
					foreach(GameOption option in g.GameOptions)
					{
						if(option is TimerGameOption)
						{
							TimerGameOption t = (TimerGameOption)option;
							t.Value = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// The resulting order is the webgames (once webgames have been used), then the other
		/// accepted games, then the rejected games. Rejected means the game passes the filter but
		/// is unavailable or invalid, with Wordpad games counted as invalid when the wordpad
		/// manager is missing or unavailable.
		/// </summary>
		public void UpdateAvailableGames()
		{
			this.allowedGames.Clear();
			WordwallGame firstGame = null;

			bool disableWordpad = 
				WordwallApp.TheWordpadManager == null || !WordwallApp.TheWordpadManager.IsAvailable;

			List<WordwallGame> newlyAvailable = new List<WordwallGame>();

			// Sorting first means firstGame and the list order follow the template's sort.
			DocumentManager.TheDocument.TheTemplate.SortGames();
			foreach(WordwallGame game in DocumentManager.TheDocument.TheTemplate.Games)
			{
				bool display = false;
				// Despite its name, display is true for games the active filter excludes. Only
				// games with display false are considered.
				if(filterType == FilterEnum.Wordpad && game.PlayerMode != PlayerModeEnum.Wordpad)
				{
					display = true;
				}
				else if(filterType == FilterEnum.Webgame && game.PlayerMode != PlayerModeEnum.Webgame)
				{
					display = true;
				}
								
				if(display == false)
				{
					bool isValid = game.IsValid;
					if(game.PlayerMode == PlayerModeEnum.Wordpad)
					{
						if(disableWordpad)
						{
							isValid = false;
						}
					}
					
					if(game.IsAvailable && isValid != false)
					{
						this.allowedGames.Add(game);

						if(DocumentManager.TheDocument.TheTemplate.SelectedGame == game)
						{
							GameList.SelectedItem = game;
						}

						// Restores the saved game only while nothing is selected yet.
						if(DocumentManager.TheDocument.TheTemplate.SelectedGame == null && DocumentManager.TheDocument.SavedGameId == game.InternalGameId)
						{
							GameList.SelectedItem = DocumentManager.TheDocument.TheTemplate.SelectedGame = game;
						}

						if(firstGame == null)
						{
							firstGame = game;
						}
					}
					else
					{
						newlyAvailable.Add(game);
					}
				}
			}

			// If nothing was accepted, every template game is listed, including filtered and
			// invalid ones.
			if(this.allowedGames.Count == 0)
			{
				this.allowedGames.AddRange(DocumentManager.TheDocument.TheTemplate.Games);
			}


			// Move all wordpad games to the end if the wordpad is not available
			int n;
			WordwallGame g;
			for(n = 0; n < this.allowedGames.Count; n++)
			{
				g = this.allowedGames[n];
				if(g.PlayerMode == PlayerModeEnum.Wordpad)
				{
					if(disableWordpad)
					{
						// The n-- keeps the index on the item that moved into slot n. For example,
						// removing at 2 and then incrementing checks the new item 2.
						this.allowedGames.RemoveAt(n--);
						newlyAvailable.Add(g);
					}
				}
			}
			
			// Move all webgames to the front once webgames have been used
			if(WebgameManager.HasBeenUsed)
			{
				// Webgames keep their relative order when moved to the front.
				List<WordwallGame> webgames = new List<WordwallGame>();
				for(n = 0; n < this.allowedGames.Count; n++)
				{
					g = this.allowedGames[n];
					if(g.PlayerMode == PlayerModeEnum.Webgame)
					{
						allowedGames.RemoveAt(n);
						webgames.Add(g);
						n--;
					}
				}
				this.allowedGames.InsertRange(0,webgames);
			}

			// We might have filtered out the currently selected
			if(!allowedGames.Contains(DocumentManager.TheDocument.TheTemplate.SelectedGame))
			{
				DocumentManager.TheDocument.TheTemplate.SelectedGame = firstGame;	
				GameList.SelectedItem = firstGame;
			}

			// Rejected games stay visible. GameRulesBox disables the items whose IsValid is false.
			this.allowedGames.AddRange(newlyAvailable);
			// The same List instance is reassigned and it raises no change events, so
			// Items.Refresh is what updates the view.
			GameList.ItemsSource = this.allowedGames;
			GameList.Items.Refresh();
		}

		public void Update()
		{
			// Themes come first because SafeGetSelectedGame there can assign a selection that the
			// later steps rely on.
			UpdateThemes();

			UpdateButtonEnabling();
			UpdateDemo();
			UpdateStageRequirements();
			UpdateProperties();
		}

		/// <summary>
		/// Maps the selected game's PlayerMode to a stage: Wordpad and Webgame have their own
		/// stages, and any other mode goes to Play. If UpdateAvailableGames still leaves no
		/// selection, the access throws NullReferenceException.
		/// </summary>
		MainStageEnum NextStage
		{
			get
			{
				if(DocumentManager.TheDocument.TheTemplate.SelectedGame == null)
				{
					UpdateAvailableGames();
				}

				MainStageEnum next;

				if(DocumentManager.TheDocument.TheTemplate.SelectedGame.PlayerMode == PlayerModeEnum.Wordpad)
				{
					next = MainStageEnum.Wordpad;
				}
				else if(DocumentManager.TheDocument.TheTemplate.SelectedGame.PlayerMode == PlayerModeEnum.Webgame)
				{
					next = MainStageEnum.Webgame;
				}
				else
				{
					next = MainStageEnum.Play;
				}

				return next;
			}
		}

        #region Properties

        /// <summary>
        /// Rebuilds both option panels from the selected game, skipping IsMirrorRequired options.
        /// Time options go to the timer tab and all others to the rules tab. A tab with no controls
        /// is disabled.
        /// </summary>
        void UpdateProperties()
		{
			bool hasTimerOptions = false;
			bool hasRuleOptions = false;
			
			RuleOptions.Clear();
			TimerOptions.Clear();

			if(DocumentManager.TheDocument.TheTemplate.SelectedGame == null)
			{
				UpdateAvailableGames();
			}
			
			if(DocumentManager.TheDocument.TheTemplate.SelectedGame.GameOptions != null && DocumentManager.TheDocument.TheTemplate.SelectedGame.GameOptions.Count > 0)
			{
				foreach(GameOption option in DocumentManager.TheDocument.TheTemplate.SelectedGame.GameOptions)
				{
					if(!option.IsMirrorRequired)
					{
						PropertyControl c = PropertyControlBuilder.Build(option);
						if(c.IsTimeOption)
						{
							hasTimerOptions = true;
							TimerOptions.Add(c);
						}
						else
						{
							RuleOptions.Add(c);
							hasRuleOptions = true;
						}
						// Options flagged ForceRebuild also restart the preview whenever they
						// change.
						if(option.ForceRebuild)
						{
							c.Changed += (sender,e) =>
							{
								UpdateDemo();
							};
						}

						// Any change re-enables MakeDefault, which MakeDefaultOptions disabled.
						c.Changed += (sender,e) =>
						{
                            System.Windows.Controls.Button mb = ((GameOptionsBox)SideTabs.Box3).MakeDefault;
							if(!mb.IsEnabled)
							{
								mb.IsEnabled = true;
							}
						};
					}
				}
			}

			SideTabs.Tab3.IsEnabled = hasRuleOptions;
			SideTabs.Tab2.IsEnabled = hasTimerOptions;
		}
		
		#endregion

		void UpdateStageRequirements()
		{
			DocumentManager.TheDocument.UpdateStageVisibility();
			// Hidden rather than Collapsed keeps the layout space of whichever button is not
			// shown.
			if(NextStage == MainStageEnum.Play)
			{
				NextButton.Visibility = Visibility.Hidden;
				PlayButton.Visibility = Visibility.Visible;
			}
			else
			{
				NextButton.Visibility = Visibility.Visible;
				PlayButton.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Runs UpdateDemo through a ThreadManager instead of directly from the theme handler.
		/// </summary>
		void UpdateDemoWithDelay()
		{
			ThreadManager demoThread = 
				new ThreadManager(ThreadEnum.DispatchToMain,250,1)
				{
					Execute = delegate(object sender, ThreadEventArgs e)
					{
						this.UpdateDemo();
					}
				};
			demoThread.Start();
		}

		void UpdateDemo()
		{
			if(DocumentManager.TheDocument == null || DocumentManager.TheDocument.TheTemplate == null)
			{
				return;
			}			
			// With no template selection, the game highlighted in the list is adopted before the
			// preview starts.
			if(DocumentManager.TheDocument.TheTemplate.SelectedGame == null)
			{
				if(GameList.SelectedItem == null)
				{
					return;
				}
				DocumentManager.TheDocument.TheTemplate.SelectedGame = (WordwallGame)GameList.SelectedItem;
			}

			WordwallGame aGame = WordwallGame.Create(DocumentManager.TheDocument.TheTemplate.SelectedGame);
			Preview.Start( aGame, PreviewModeEnum.PickGame );
			UpdateInstructions();
		}

		/// <summary>
		/// Each tick shows instructionsList[e.Index % Count], trimmed. For example, index 4 with 3
		/// entries shows entry 1. A null or empty list leaves the text empty.
		/// </summary>
		void UpdateInstructions()
		{
			InstructionsText.Text = string.Empty;

			if(DocumentManager.TheDocument.TheTemplate.SelectedGame != null)
			{
				instructionsList = DocumentManager.TheDocument.TheTemplate.SelectedGame.ControlInstructionList;

				ThreadManager threadManager = 
					new ThreadManager(ThreadEnum.DispatchToMain,3000,int.MaxValue)
					{
						Execute = delegate(object sender, ThreadEventArgs e)
						{
							if(instructionsList == null || instructionsList.Count == 0)
							{
								return;
							}

							int index = e.Index % instructionsList.Count;
							InstructionsText.Text = instructionsList[index].Trim();
						}
					};
				threadManager.Start();
			}
		}

		/// <summary>
		/// Enables both buttons and clears both waiting icons without checking any state.
		/// </summary>
		public void UpdateButtonEnabling() 
		{
			this.NextButton.IsEnabled = true;
            this.PlayButton.IsEnabled = true;
			this.NextWaitingIcon.IsWaiting = false;
			this.PlayWaitingIcon.IsWaiting = false;
		}	
		
		#endregion

		#region Enums

		/// <summary>
		/// None shows every game, while Wordpad and Webgame limit the list to games of that
		/// PlayerMode.
		/// </summary>
		enum FilterEnum
		{
			None,Wordpad,Webgame
		}
		#endregion
	}
}
