/*
 * Hosts the play surface of a game. It routes keyboard, text and button input to the IWordwallGame
 * in Game, and it takes game events that swap toolbars, set the keyboard icons and open overlays.
 * The two constructors set up either a maximized borderless window or a transparent window over a
 * given Rect, and both then run Initialize to wire the handlers. Every overlay goes through
 * ShowOverlay, which hides the toolbar while the overlay is up. When the overlay's Completed
 * fires, ShowOverlay restores the toolbar and then runs a callback that resumes the game, leaves
 * the leaderboard or picks a menu command. Game must be set before input arrives, because only the
 * Deactivated handler checks it for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Threading;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Play.MenuAndDisplay;
using MILATOR.Wordwall.View.Play.Overlays;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
namespace MILATOR.Wordwall.View.Play
{
	/// <summary>
	/// Interaction logic for PlayWindow.xaml
	/// </summary>
	public partial class PlayWindow : Window
	{
        /// <summary>
        /// Each toolbar-show event sets one of these two and nulls the other, so only the latest
        /// toolbar is held. Tile add and remove events are ignored while tileToolbar is null.
        /// </summary>
        private CustomToolbar customToolbar;
        private TileToolbar tileToolbar;
        /// <summary>
        /// The start and pause overlays are built once and reused. The central, leaderboard and
        /// corner menu overlays are built anew each time they are shown.
        /// </summary>
        private StartOverlay startOverlay;
        private LeaderboardOverlay leaderboardOverlay;
        private CentralMenuOverlay centralMenuOverlay;
        private PauseOverlay pauseOverlay;
        private CornerMenuOverlay cornerMenuOverlay;

        /// <summary>
        /// Set from outside and read only by this window's handlers and overlay callbacks.
        /// </summary>
        public IWordwallGame Game { private get; set; }

        // normal window
        public PlayWindow()
        {
            // A maximized window with no border fills the screen. It stays opaque, unlike the
            // overlay constructor.
            WindowState = System.Windows.WindowState.Maximized;
            WindowStyle = System.Windows.WindowStyle.None;
            AllowsTransparency = false;

            Initialize();
        }

        // overlay
        public PlayWindow(Rect area)
        {
            // The position and size are copied from area, so the window covers exactly that
            // rectangle and keeps the Normal window state.
            Left = area.Left;
            Top = area.Top;
            Width = area.Width;
            Height = area.Height;

            // WPF allows AllowsTransparency only with WindowStyle None, so the style is set first.
            WindowStyle = System.Windows.WindowStyle.None;
            AllowsTransparency = true;

            Initialize();
        }

        private void Initialize()
        {
            // This must run before the handlers below are attached, because the named controls are
            // created here.
            InitializeComponent();

            // PreviewKeyDown tunnels, so these keys are caught before any focused child control
            // sees them. Escape opens the menu only while the toolbar is visible, and ShowOverlay
            // hides the toolbar whenever an overlay is up.
            PreviewKeyDown += (sender, e) =>
            {
                if (e.Key == Key.Escape && Toolbar.Visibility == System.Windows.Visibility.Visible)
                {
                    Game.OnGameCommandRequestMenu();
                    e.Handled = true;
                    return;
                }

                // The function keys map to shortcuts numbered from 1. For example, F3 gives Key.F3
                // - Key.F1 + 1 = 3.
                if (e.Key >= Key.F1 && e.Key <= Key.F12)
                {
                    Game.OnGameCommandMenuShortcut(e.Key - Key.F1 + 1);
                    e.Handled = true;
                    return;
                }

                // When Alt is held, or for F10, WPF reports Key.System and puts the real key in
                // SystemKey, so those presses are handled here.
                if (e.SystemKey >= Key.F1 && e.SystemKey <= Key.F12)
                {
                    Game.OnGameCommandMenuShortcut(e.SystemKey - Key.F1 + 1);
                    e.Handled = true;
                    return;
                }
            };

            // Only the first character of each text input is forwarded. Backspace and either
            // line-end character become control commands, and marking the event handled keeps the
            // text from reaching child controls.
            PreviewTextInput += (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.Text)) return;
                var text = e.Text[0];

                switch (text)
                {
                case '\b': Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Backspace); break;
                case '\r':
                case '\n': Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter); break;
                default:
                    Game.OnGameCommandKeyboardText(text); break;
                }

                e.Handled = true;
            };

            // Navigation keys produce no text input, so they arrive through the bubbling KeyDown
            // instead.
            KeyDown += (sender, e) =>
            {
                OnKeyPress(e);
            };

            // If the last input came from the keyboard, the click is treated as Enter instead of
            // toggling the on-screen keyboard. The same guard appears on the menu and page
            // buttons.
            KeyboardShowButton.Click += (sender, e) =>
            {
                if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
                {
                    Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);
                    return;
                }
                // The on-screen keyboard receives the game before it is shown, and the show button
                // is swapped for the hide button.
                OnScreenKeyboard.Game = Game;
                OnScreenKeyboard.Visibility = System.Windows.Visibility.Visible;
                KeyboardHideButton.Visibility = System.Windows.Visibility.Visible;
                KeyboardShowButton.Visibility = System.Windows.Visibility.Hidden;
            };

            // This reverses the show handler: it restores the show button and hides both the hide
            // button and the keyboard.
            KeyboardHideButton.Click += (sender, e) =>
            {
                if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
                {
                    Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);
                    return;
                }   
                KeyboardShowButton.Visibility = System.Windows.Visibility.Visible;
                KeyboardHideButton.Visibility = System.Windows.Visibility.Hidden;
                OnScreenKeyboard.Visibility = System.Windows.Visibility.Hidden;
            };

            MenuButton.Click += (sender, e) =>
            {
                if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
                {
                    Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);
                    return;
                }
                Game.OnGameCommandRequestMenu();
            };

            // The quick exit button has no keyboard guard, so any click requests exit.
            QuickExitButton.Click += (sender, e) =>
            {
                Game.OnGameCommandRequestExit();
            };

            // After the page changes, UpdateToolbarPages refreshes the arrows and page text and
            // returns focus to the window.
            LeftButton.Click += (sender, e) =>
            {
                if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
                {
                    Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);
                    return;
                }
                Game.OnGameCommandPreviousPage();
                UpdateToolbarPages();
            };

            RightButton.Click += (sender, e) =>
            {
                if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
                {
                    Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);
                    return;
                }
                Game.OnGameCommandNextPage();
                UpdateToolbarPages();
            };
            
            // The game is stopped only when the application is not exiting, the main window is
            // hidden and DontStopGameOnClose is false. A caller can close this window without
            // stopping the game by setting that flag.
            Closed += (sender, e) =>
            {
                if (!MILATOR.Wordwall.Application.WordwallApp.IsExiting && 
                    !MILATOR.Wordwall.Application.WordwallApp.TheMainWindow.IsVisible &&   
                    !DontStopGameOnClose)
                {
                    GameManager.Stop();
                }
            };

            AbortButton.Click += (sender, e) =>
            {
                GameManager.Abort();
            };

            // Leaving the window while the game runs with no overlay up pauses it behind the pause
            // overlay, which resumes it on a click.
            Deactivated += (sender, e) =>
            {
                // This also requires the main window to be hidden. While the main window is
                // visible, losing focus does not pause the game.
                if (Game != null && !MILATOR.Wordwall.Application.WordwallApp.TheMainWindow.IsVisible && Toolbar.Visibility == System.Windows.Visibility.Visible)
                    ShowPauseOverlay();
            };
            
            // Clicking these buttons leaves keyboard focus where it was, so later key presses keep
            // going through the window's handlers instead of activating the button.
            MenuButton.Focusable = false;
            LeftButton.Focusable = false;
            RightButton.Focusable = false;
        }

         /// <summary>
         /// This is read only by the Closed handler.
         /// </summary>
         public bool DontStopGameOnClose { get; set; }
        /// <summary>
        /// Any key not listed falls through without a call, and the event is not marked handled.
        /// </summary>
        private void OnKeyPress(KeyEventArgs e)
        {
            switch (e.Key)
            {
            case Key.Left: Game.OnGameCommandKeyboardControl(KeyboardControlEnum.CursorLeft); break;
            case Key.Right: Game.OnGameCommandKeyboardControl(KeyboardControlEnum.CursorRight); break;
            case Key.Delete: Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Delete); break;
            case Key.End: Game.OnGameCommandKeyboardControl(KeyboardControlEnum.End); break;
            case Key.Home: Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Home); break;
            }
        }

        /// <summary>
        /// If no theme is selected, the whole setup is skipped and the toolbar keeps its current
        /// state.
        /// </summary>
        public void InitializeToolbar()
        {
            if (DocumentManager.TheDocument.SelectedTheme != null)
            {
                // Every toolbar control gets the same flag: positive contrast when the theme is
                // light, negative when it is dark.
                LeftButton.IsPositiveContrast = OnScreenKeyboard.IsPositiveContrast = PageText.IsPositiveContrast = ProgressDisplay.IsPositiveContrast = PlayTimer.IsPositiveContrast = RightButton.IsPositiveContrast = MenuButton.IsPositiveContrast = SketchTools.IsPositiveContrast = UrlDisplay.IsPositiveContrast = AbortButton.IsPositiveContrast = QuickExitButton.IsPositiveContrast = KeyboardShowButton.IsPositiveContrast = KeyboardHideButton.IsPositiveContrast = !DocumentManager.TheDocument.SelectedTheme.IsDark;

                UpdateToolbarPages();
                UrlDisplay.Update();
                Toolbar.Visibility = System.Windows.Visibility.Visible;
                // The custom toolbar area shows only after a toolbar event has set its content.
                CustomToolbarPresenter.Visibility = CustomToolbarPresenter.Content != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                // The abort and quick exit buttons stay hidden during normal play. ShowOverlay
                // shows abort for the start overlay, and ShowQuickExit shows quick exit.
                AbortButton.Visibility = System.Windows.Visibility.Hidden;
                QuickExitButton.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// For a game that is not paged, the paging controls are collapsed. Otherwise the arrows
        /// are enabled by bounds: with 3 pages, index 0 disables left and index 2 disables right.
        /// </summary>
        public void UpdateToolbarPages()
        {
            if (DocumentManager.TheDocument != null)
            {
                if (DocumentManager.TheDocument.TheGame != null)
                {
                    bool pageVisibility = DocumentManager.TheDocument.TheGame.IsPaged;

                    PageText.Visibility = LeftButton.Visibility = RightButton.Visibility = pageVisibility ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                    if (pageVisibility)
                    {
                        LeftButton.IsEnabled = DocumentManager.TheDocument.TheGame.PageIndex > 0;
                        RightButton.IsEnabled = DocumentManager.TheDocument.TheGame.PageIndex < DocumentManager.TheDocument.TheGame.PageCount - 1;

                        int pageIndex = DocumentManager.TheDocument.TheGame.PageIndex;
                        int pageCount = DocumentManager.TheDocument.TheGame.PageCount;

                        // With HasPageIndex, page 0 is shown as ≡ and the other pages are counted
                        // over pageCount - 1, so index 2 of 4 shows "2/3". Without it, numbering
                        // starts at 1, so index 2 of 4 shows "3/4".
                        if (DocumentManager.TheDocument.TheGame.HasPageIndex)
                        {
                            if (pageIndex == 0)
                            {
                                PageText.Text = " " + '≡' + " ";
                            }
                            else
                            {
                                PageText.Text = pageIndex.ToString() + "/" + (pageCount - 1).ToString();
                            }
                        }
                        else
                        {
                            PageText.Text = (pageIndex + 1).ToString() + "/" + (pageCount).ToString();
                        }

                    }


                }
            }

            // Focus returns to the window even when there is no document or game, so keyboard
            // input comes back here after a button click.
            Focus();
        }

        public void OnGameEventSketchChange(bool isEraserMode, int widthIndex, int colourIndex)
        {
            SketchTools.OnGameEventSketchChange(isEraserMode, widthIndex, colourIndex);
        }

        public void OnGameEventSketchVisibility(bool isVisible)
        {
            SketchTools.Visibility = (isVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden);
        }

        /// <summary>
        /// Only the corner menu overlay is refreshed, and only if one has been created.
        /// </summary>
        public void OnGameEventReadyChanged(bool isStarted, bool isPaused, bool isToolRunning)
        {
            if (cornerMenuOverlay != null)
            {
                cornerMenuOverlay.UpdateMenu();
            }
        }

        public void OnGameEventLeaderboard(LeaderboardResults results)
        {
            ShowLeaderboardOverlay(results);
        }

        /// <summary>
        /// Hidden hides and disables both buttons. Disabled shows the show button but greys it out.
        /// Enabled turns both buttons on and shows whichever one matches the current state of the
        /// on-screen keyboard.
        /// </summary>
        public void OnGameEventKeyboardIcon(KeyboardIconEnum state)
        {
            switch (state)
            {
            case KeyboardIconEnum.Hidden:
                KeyboardShowButton.Visibility = System.Windows.Visibility.Hidden;
                KeyboardShowButton.IsEnabled = false;
                KeyboardHideButton.Visibility = System.Windows.Visibility.Hidden;
                KeyboardHideButton.IsEnabled = false;
                OnScreenKeyboard.Visibility = System.Windows.Visibility.Hidden;
                break;

            case KeyboardIconEnum.Disabled:
                KeyboardShowButton.Visibility = System.Windows.Visibility.Visible;
                KeyboardShowButton.IsEnabled = false;
                KeyboardHideButton.Visibility = System.Windows.Visibility.Hidden;
                KeyboardHideButton.IsEnabled = false;
                OnScreenKeyboard.Visibility = System.Windows.Visibility.Hidden;
                break;

            case KeyboardIconEnum.Enabled:
                KeyboardShowButton.IsEnabled = true;
                KeyboardHideButton.IsEnabled = true;

                if (OnScreenKeyboard.IsVisible)
                {
                    KeyboardShowButton.Visibility = System.Windows.Visibility.Hidden;
                    KeyboardHideButton.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    KeyboardShowButton.Visibility = System.Windows.Visibility.Visible;
                    KeyboardHideButton.Visibility = System.Windows.Visibility.Hidden; 
                }
                break;
            }
        }

        /// <summary>
        /// Any overlay already shown is hidden, with false passed to Hide unlike
        /// HideCurrentOverlay, before the new menu opens. Styles not listed only hide the current
        /// overlay.
        /// </summary>
        public void OnGameEventShowMenu(MenuStyleEnum style, String title, List<IMenuCommand> commands)
        {
            var wordwallOverlay = OverlayPresenter.Content as OverlayControl;
            if (wordwallOverlay != null)
            {
                wordwallOverlay.Hide(false);
            }

            switch (style)
            {
            case MenuStyleEnum.QuickExit:
                ShowQuickExit();
                break;
            case MenuStyleEnum.Corner:
                ShowCornerMenuOverlay(title, commands, false);
                break;
            case MenuStyleEnum.MinimalCorner:
                ShowCornerMenuOverlay(title, commands, true);
                break;
            case MenuStyleEnum.MinimalCentral:
                ShowCentralMenuOverlay(title, commands);
                break;
            }
        }

        /// <summary>
        /// A new left-aligned toolbar replaces any earlier one. Its button clicks go through
        /// SelectMenuItem, which resumes the game when the command is null or disabled.
        /// </summary>
        public void OnGameEventShowToolbar(List<IMenuCommand> commands)
        {
            CustomToolbarPresenter.Visibility = System.Windows.Visibility.Visible;
            tileToolbar = null;
            customToolbar = new CustomToolbar(commands, !DocumentManager.TheDocument.SelectedTheme.IsDark, DocumentManager.TheDocument.TheView.SoundManager);
            CustomToolbarPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            CustomToolbarPresenter.Content = customToolbar;
            customToolbar.ButtonClicked += (s, e) =>
            {
                SelectMenuItem(customToolbar.Command);
            };
        }

        /// <summary>
        /// A new centered tile toolbar replaces any earlier toolbar. It gets the game and the
        /// view's object panel.
        /// </summary>
        public void OnGameEventShowTileToolbar(bool isDraggable, bool isDismissable)
        {
            CustomToolbarPresenter.Visibility = System.Windows.Visibility.Visible;
            tileToolbar = new TileToolbar(Game, DocumentManager.TheDocument.TheView.ObjectPanel, !DocumentManager.TheDocument.SelectedTheme.IsDark, isDraggable, isDismissable);
            customToolbar = null;
            CustomToolbarPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            CustomToolbarPresenter.Content = tileToolbar;
        }

        public void OnGameEventAddToTileToolbar(TileData tile)
        {
            if (tileToolbar != null)
            {
                tileToolbar.Add(tile);
            }
        }

        public void OnGameEventRemoveFromTileToolbar(TileData tile)
        {
            if (tileToolbar != null)
            {
                tileToolbar.Remove(tile);
            }
        }

        /// <summary>
        /// Completed is cleared first because the start and pause overlays are reused, and without
        /// this, callbacks from earlier showings would run again. The handlers run in the order
        /// they were added, so the toolbar is restored before onHide runs.
        /// </summary>
        private void ShowOverlay(OverlayControl overlay, bool fadeIn, Action<object, EventArgs> onHide)
        {
            overlay.Completed = null;
            overlay.Completed += (s, e) =>
            {
                Toolbar.Visibility = System.Windows.Visibility.Visible;
                CustomToolbarPresenter.Visibility = CustomToolbarPresenter.Content != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                AbortButton.Visibility = System.Windows.Visibility.Hidden;
            };
            overlay.Completed += (s, e) =>
            {
                onHide(s, e);
            };

            // The control instructions are collapsed here and are not brought back when the
            // overlay completes.
            ControlInstructionsText.Visibility = System.Windows.Visibility.Collapsed;

            Toolbar.Visibility = System.Windows.Visibility.Hidden;
            CustomToolbarPresenter.Visibility = System.Windows.Visibility.Hidden;
            // The abort button appears only while the start overlay is up, and the Completed
            // handler hides it again.
            AbortButton.Visibility = overlay is StartOverlay ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

            OverlayPresenter.Content = overlay;
            OverlayPresenter.Visibility = System.Windows.Visibility.Visible;

            overlay.Show(fadeIn);
        }

        /// <summary>
        /// This does nothing when the presenter holds no overlay.
        /// </summary>
        public void HideCurrentOverlay()
        {
            var wordwallOverlay = OverlayPresenter.Content as OverlayControl;
            if (wordwallOverlay != null)
            {
                wordwallOverlay.Hide(true);
            }
        }

        /// <summary>
        /// No overlay is opened and the game is not paused. The toolbars are hidden and only the
        /// quick exit button is left showing.
        /// </summary>
        private void ShowQuickExit()
        {
            QuickExitButton.Visibility = System.Windows.Visibility.Visible;
            AbortButton.Visibility = System.Windows.Visibility.Hidden;

            Toolbar.Visibility = System.Windows.Visibility.Hidden;
            CustomToolbarPresenter.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// The game is paused before the menu appears. When the menu closes, its chosen command
        /// goes to SelectMenuItem, which resumes the game if nothing usable was chosen.
        /// </summary>
        private void ShowCentralMenuOverlay(string title, List<IMenuCommand> commands)
        {
            Game.OnGameCommandPause();

            centralMenuOverlay = new CentralMenuOverlay(title, commands);
            ShowOverlay(centralMenuOverlay, true, (s, e) =>
            {
                SelectMenuItem(centralMenuOverlay.Command);
            });
        }

        /// <summary>
        /// The game is paused while the results show, and it is told to leave the leaderboard when
        /// the overlay completes.
        /// </summary>
        private void ShowLeaderboardOverlay(LeaderboardResults results)
        {
            Game.OnGameCommandPause();

            leaderboardOverlay = new LeaderboardOverlay(results);
            ShowOverlay(leaderboardOverlay, true, (s, e) =>
            {
                Game.OnGameCommandLeaderboardExit();
            });
        }

        /// <summary>
        /// Resume fades in and resumes the game on completion. Intro shows without a fade and
        /// starts the intro. Any other mode shows nothing.
        /// </summary>
        public void ShowStartOverlay(PostStartOverlayActionEnum mode)
        {
            if (startOverlay == null) startOverlay = new StartOverlay();
            switch (mode)
            {
            case PostStartOverlayActionEnum.Resume: ShowOverlay(startOverlay, true, (s, e) =>
            {
                Game.OnGameCommandResume();
            }
            ); break;
            case PostStartOverlayActionEnum.Intro: ShowOverlay(startOverlay, false, (s, e) =>
            {
                Game.OnGameCommandIntro(false);
            }
            ); break;

            }
        }

        public void ShowPauseOverlay()
        {
            // The pause call goes through GameManager.Game, while the resume callback uses this
            // window's Game.
            GameManager.Game.OnGameCommandPause();
            if (pauseOverlay == null) pauseOverlay = new PauseOverlay();
            ShowOverlay(pauseOverlay, true, (s, e) =>
            {
                Game.OnGameCommandResume();
            }
            );
        }

        /// <summary>
        /// The overlay is built and refreshed before it is shown, with the game paused in between.
        /// On completion, either the start overlay is chained with its flag reset, or the chosen
        /// command is selected.
        /// </summary>
        private void ShowCornerMenuOverlay(string title, List<IMenuCommand> commands, bool isMinimalStyle)
        {
            cornerMenuOverlay = new CornerMenuOverlay(Game, title, commands, DocumentManager.TheDocument.TheGame.ControlInstructionList, isMinimalStyle);
            Game.OnGameCommandPause();
            cornerMenuOverlay.UpdateMenu();

            ShowOverlay(cornerMenuOverlay, true, (s, e) =>
            {
                if (cornerMenuOverlay.IsStartOverlayToBeShown)
                {
                    ShowStartOverlay(PostStartOverlayActionEnum.Resume);
                    cornerMenuOverlay.IsStartOverlayToBeShown = false;
                }
                else
                {
                    SelectMenuItem(cornerMenuOverlay.Command);
                }
            });
        }
        /// <summary>
        /// A null or disabled command resumes the game. Otherwise a worker thread sends the menu
        /// exit, waits 500 ms, then sends the select, so the pause does not block the UI thread.
        /// </summary>
        private void SelectMenuItem(IMenuCommand command)
        {
            if (command != null && command.IsEnabled)
            {
                ThreadManager manager = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page);
                manager.Execute = (s2, e2) =>
                {
                    Game.OnGameCommandMenuExit(command);
                    Thread.Sleep(500);
                    Game.OnGameCommandMenuSelect(command);
                };
                manager.Start(ThreadPriority.Normal);
            }
            else
            {
                Game.OnGameCommandResume();
            }
        }


	}
}
