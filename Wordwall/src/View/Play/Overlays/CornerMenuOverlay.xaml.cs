/*
 * Runs a corner menu with two levels drawn on the same numbered buttons: the main level shows the
 * commands passed in, and the choose-game level lists games the user can switch to. The menuLevel
 * field records which level last filled the buttons, and OnMenuClick reads it to treat a button's
 * DataContext either as an IMenuCommand to keep in Command or as a WordwallGame to pass to
 * GameManager.SwitchGames. Either choice hides the overlay. Minimal mode keeps game switching,
 * instructions, the screen switcher, exit and resume out of view.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.View.Play.Overlays
{
    public partial class CornerMenuOverlay : OverlayControl
    {
        public enum MenuLevelEnum
        {
            Main,
            ChooseGame
        }

        /// <summary>
        /// When true, only the command buttons are shown, and the navigation handlers are never
        /// attached.
        /// </summary>
        private readonly bool isMinimal;
        private readonly string title;
        private readonly IWordwallGame game;
        private readonly List<IMenuCommand> commands;

        private MenuLevelEnum menuLevel;
        private List<WordwallGame> availableGames;

        public CornerMenuOverlay(IWordwallGame game, string title, List<IMenuCommand> commands, List<string> instructions, bool isMinimal)
        {
            InitializeComponent();

            this.game = game;
            this.title = title;
            this.commands = commands;
            this.isMinimal = isMinimal;

            // All twelve slots share one handler; what a click means is decided later from
            // menuLevel and the DataContext that the current level stored on the button.
            Menu1Button.Click += (s, e) => OnMenuClick(s);
            Menu2Button.Click += (s, e) => OnMenuClick(s);
            Menu3Button.Click += (s, e) => OnMenuClick(s);
            Menu4Button.Click += (s, e) => OnMenuClick(s);
            Menu5Button.Click += (s, e) => OnMenuClick(s);
            Menu6Button.Click += (s, e) => OnMenuClick(s);
            Menu7Button.Click += (s, e) => OnMenuClick(s);
            Menu8Button.Click += (s, e) => OnMenuClick(s);
            Menu9Button.Click += (s, e) => OnMenuClick(s);
            Menu10Button.Click += (s, e) => OnMenuClick(s);
            Menu11Button.Click += (s, e) => OnMenuClick(s);
            Menu12Button.Click += (s, e) => OnMenuClick(s);
            
            UpdateMenu();
            
            Command = null;

            if (isMinimal)
            {
                MenuGameButton.Visibility = Visibility.Collapsed;
                InstructionsContainer.Visibility = Visibility.Collapsed;
                Switcher.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Instructions are shown only for a non-null, non-empty list; a list of zero
                // strings collapses the container.
                InstructionsContainer.Visibility = (instructions != null && instructions.Count > 0) ? Visibility.Visible : Visibility.Collapsed;

                MenuGameButton.Click += (s, e) => UpdateGameMenu();
                MenuBackButton.Click += (s, e) => UpdateMainMenu();
                MenuResumeButton.Click += (s, e) => Hide(true);
                MenuExitButton.Click += (s, e) => this.game.OnGameCommandRequestExit();
            }

            InstructionsList.ItemsSource = instructions;
        }
        
        /// <summary>
        /// Set to true after a game switch from the choose-game level; nothing in this class sets
        /// it back to false.
        /// </summary>
        public bool IsStartOverlayToBeShown { get; set; }

        public IMenuCommand Command { get; private set; }

        // *** SYSTEM ***

        public void UpdateMenu()
        {
            // Always returns to the main level, even when UpdateMainMenu leaves early because no
            // document, game or template is loaded.
            menuLevel = MenuLevelEnum.Main;

            UpdateMainMenu();
        }

        private void UpdateMainMenu()
        {
            // Without a loaded document, game and template nothing can be shown, so the buttons
            // keep whatever they last displayed.
            if (DocumentManager.TheDocument == null || DocumentManager.TheDocument.TheGame == null || 
                DocumentManager.TheDocument.TheTemplate == null)
            {
                return;
            }

            GameDisplayText.Text = title;
            GameDisplayText.Visibility = title == null ? Visibility.Collapsed : Visibility.Visible;
            GameDisplaySeparator.Visibility = title == null ? Visibility.Collapsed : Visibility.Visible;

            MenuBackButton.Visibility = Visibility.Collapsed;
            MenuExitButton.Visibility = isMinimal ? Visibility.Collapsed : Visibility.Visible;
            MenuResumeButton.Visibility = isMinimal ? Visibility.Collapsed : Visibility.Visible;
            Switcher.Visibility = isMinimal ? Visibility.Collapsed : Visibility.Visible;

            UpdateAvailableGames();

            // The game button appears only outside minimal mode, for a swappable current game, and
            // with at least two games to pick from; with exactly one available game it stays
            // collapsed.
            MenuGameButton.Visibility = (!isMinimal && DocumentManager.TheDocument.TheGame.IsSwappable) && (availableGames.Count > 1) ? 
                Visibility.Visible : Visibility.Collapsed;
            // While the game's tool is running, the button stays visible but cannot be pressed.
            MenuGameButton.IsEnabled = !DocumentManager.TheDocument.TheGame.IsToolRunning;

            // Game specific items

            var currentItem = 0;
            
            if ((commands != null) && (commands.Count > 0))
            {
                // Command i fills slot i + 1, so commands[0] goes to Menu1Button and Shortcut1.
                for (; currentItem < commands.Count; ++currentItem)
                {
                    var command = commands[currentItem];

                    var menuButton = FindName("Menu" + (currentItem + 1) + "Button") as Button;
                    // There are only as many slots as named buttons; a longer command list throws
                    // here instead of dropping entries.
                    if (menuButton == null) throw new System.InvalidOperationException();

                    menuButton.Visibility = Visibility.Visible;
                    
                    // A command with no name is drawn as a disabled, centred divider, so it cannot
                    // be clicked.
                    if (command.Name == null)
                    {
                        menuButton.IsEnabled = false;
                        menuButton.HorizontalContentAlignment = HorizontalAlignment.Center;
                        menuButton.Content = "────────";
                    }
                    else
                    {
                        menuButton.HorizontalContentAlignment = HorizontalAlignment.Left;
                        menuButton.Content = command.Name;
                        menuButton.IsEnabled = command.IsEnabled;
                        // Tag is cleared because the game level stores a description there on the
                        // same button.
                        menuButton.Tag = null;
                        menuButton.DataContext = command;

                        var shortcutTextBlock = FindName("Shortcut" + (currentItem + 1)) as TextBlock;
                        // A FunctionKey of 0 means no shortcut; otherwise the label is built from
                        // the number, so 5 gives F5.
                        if (command.FunctionKey == 0)
                        {
                            shortcutTextBlock.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            shortcutTextBlock.Text = "F" + command.FunctionKey;
                            shortcutTextBlock.Visibility = Visibility.Visible;
                        }
                    }
                }
            }

            // Any remaining items must be hidden

            Button button;
            // Starting at the first unused slot, each further button is collapsed until FindName
            // finds no more; three commands leave Menu4Button onwards hidden.
            while ((button = FindName("Menu" + (currentItem + 1) + "Button") as Button) != null)
            {
                button.Visibility = Visibility.Collapsed;
                ++currentItem;
            }

            // Keep track of the menu's current level
            
            menuLevel = MenuLevelEnum.Main;
        }

        /// <summary>
        /// A game is listed only if it is available, swappable, valid and allowed by the selected
        /// theme; the list is built on the first call and reused after that.
        /// </summary>
        private void UpdateAvailableGames()
        {
            if (availableGames == null)
            {
                availableGames = new List<WordwallGame>();

                foreach (var game in DocumentManager.TheDocument.TheTemplate.Games)
                {
                    if (game.IsAvailable && game.IsSwappable && game.IsValid && 
                        DocumentManager.TheDocument.SelectedTheme.IsGameAllowed(game))
                    {
                        availableGames.Add(game);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the same slots to list the available games, showing Back in place of Exit and
        /// Resume and hiding the title.
        /// </summary>
        private void UpdateGameMenu()
        {
            var currentItem = 0;

            GameDisplaySeparator.Visibility = Visibility.Collapsed;
            GameDisplayText.Visibility = Visibility.Collapsed;

            MenuBackButton.Visibility = Visibility.Visible;
            MenuExitButton.Visibility = Visibility.Collapsed;
            MenuResumeButton.Visibility = Visibility.Collapsed;

            UpdateAvailableGames();

            MenuGameButton.Visibility = Visibility.Collapsed;

            // Game specific items

            for (; currentItem < availableGames.Count; ++currentItem)
            {
                var item = availableGames[currentItem];

                var menuButton = FindName("Menu" + (currentItem + 1) + "Button") as Button;
                if (menuButton == null) throw new System.InvalidOperationException();

                menuButton.Content = item.ReadableName;
                // The game already selected in the template is listed but disabled.
                menuButton.IsEnabled = !ReferenceEquals(DocumentManager.TheDocument.TheTemplate.SelectedGame, item);
                menuButton.Visibility = Visibility.Visible;
                // Tag carries the game's description; DataContext carries the game itself for
                // OnMenuClick.
                menuButton.Tag = item.ReadableDescription;
                menuButton.DataContext = item;
            }

            // Any remaining items must be hidden

            Button button;
            while ((button = FindName("Menu" + (currentItem + 1) + "Button") as Button) != null)
            {
                button.Visibility = Visibility.Collapsed;
                ++currentItem;
            }

            // Hide all the shortcut keys in this menu

            currentItem = 0;

            TextBlock shortcutKey;
            // Shortcuts belong to commands only, so every shortcut label is hidden, counting from
            // Shortcut1 until a name is not found.
            while ((shortcutKey = FindName("Shortcut" + (currentItem + 1)) as TextBlock) != null)
            {
                shortcutKey.Visibility = Visibility.Collapsed;
                ++currentItem;
            }
            
            // Keep track of the menu's current level

            menuLevel = MenuLevelEnum.ChooseGame;
        }

        // *** EVENTS ***

        private void OnMenuClick(object sender)
        {
            switch (menuLevel)
            {
                case MenuLevelEnum.Main:
                    var command = (IMenuCommand)((Button)sender).DataContext;
                    // Command is stored before Hide, so it is already set when the overlay closes.
                    Command = command;
                    Hide(true);
                    break;

                case MenuLevelEnum.ChooseGame:
                    var newGame = (WordwallGame)((Button)sender).DataContext;
                    GameManager.SwitchGames(newGame);
                    // The flag is set after the switch and before hiding, so it can be read once
                    // the overlay is gone.
                    IsStartOverlayToBeShown = true;
                    Hide(true);
                    break;

                default:
                    break;
            }
        }
    }
}
