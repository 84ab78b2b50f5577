/*
 * Hosts a live, playable preview of a WordwallGame. Start stops any previous game and builds the
 * new one into Scroller and AbsoluteChipPanel with a theme chosen by the preview mode. For webfeed
 * games it links a fresh webfeed device and interface to the game, then starts the game as a
 * preview and may add demo players on a worker thread. Keyboard input on Scroller goes to the
 * current game. UpdateFromItem pushes edited item text into matching spider tiles and falls back
 * to Rebuild, which repeats Start with the stored mode.
 */
using System;
using MILATOR.Response.Webfeed.Device;
using MILATOR.Response.Webfeed.Game;
using MILATOR.Response.Webfeed.Interface;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Application.Print;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Edit.Main;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.View.Toolbox.UI;
using ThreadPriority = System.Threading.ThreadPriority;
using LocalizationResources = MILATOR.Wordwall.Localization.Resources;
using MILATOR.Wordwall.Core.Exceptions;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.View.Play.MenuAndDisplay;
using System.Windows.Input;
using MILATOR.Wordwall.View.Play;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    public partial class GamePreview
    {
        /// <summary>
        /// Game being previewed; null until the first Start, and the keyboard handlers ignore input
        /// while it is null.
        /// </summary>
        WordwallGame temporaryGame;
        /// <summary>
        /// Remembered so Rebuild can repeat the build with the same theme choice.
        /// </summary>
        PreviewModeEnum mode;
        /// <summary>
        /// Theme used only in EnterContent mode: one palette, all capabilities.
        /// </summary>
        readonly Theme contentPreviewTheme = new Theme { InternalName = "Preview", NumberOfPalettes = 1, Capabilities = ThemeCapabilities.All };

        //Constructor
        public GamePreview()
        {
            InitializeComponent();

            // Both watermarks show the same upper-cased localized "preview" caption.
            PreviewWatermark1.Text = PreviewWatermark2.Text = LocalizationResources.GamePreview.ToUpper();


            // Any mouse press inside the control focuses Scroller, so the keyboard handlers below
            // receive later key presses.
            PreviewMouseDown += delegate { Scroller.Focus(); };

            // Text input is mapped to game commands: backspace and CR/LF become control commands,
            // any other character is sent as text; e.g. typing "a" calls
            // OnGameCommandKeyboardText('a'). Handled is set so Scroller does nothing further with
            // it.
            Scroller.PreviewTextInput += delegate(object sender, TextCompositionEventArgs e)
            {
                if (temporaryGame == null)
                    return;

                // Empty text is skipped so that e.Text[0] cannot fail.
                if (string.IsNullOrEmpty(e.Text)) return;

                // Only the first character is used; any further characters in the same input are
                // dropped.
                char keyPressed = e.Text[0];

                switch (keyPressed)
                {
                    case '\b': // Backspace
                        temporaryGame.OnGameCommandKeyboardControl(KeyboardControlEnum.Backspace);
                        break;
                    case '\r': // Enter
                    case '\n': // New Line
                        temporaryGame.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);
                        break;
                    default:
                        temporaryGame.OnGameCommandKeyboardText(keyPressed);
                        break;
                }
                e.Handled = true;
            };

            // Covers cursor and editing keys that raise no text input. Handled is not set, so
            // these keys keep routing after the game gets them.
            Scroller.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (temporaryGame == null)
                    return;

                switch (e.Key)
                {
                    // Movement
                    case Key.Left:
                        temporaryGame.OnGameCommandKeyboardControl(KeyboardControlEnum.CursorLeft);
                        break;
                    case Key.Right:
                        temporaryGame.OnGameCommandKeyboardControl(KeyboardControlEnum.CursorRight);
                        break;
                    case Key.Delete:
                        temporaryGame.OnGameCommandKeyboardControl(KeyboardControlEnum.Delete);
                        break;
                    case Key.Home:
                        temporaryGame.OnGameCommandKeyboardControl(KeyboardControlEnum.Home);
                        break;
                    case Key.End:
                        temporaryGame.OnGameCommandKeyboardControl(KeyboardControlEnum.End);
                        break;
                }
            };
        }

        //Properties
        public WordwallGame Game
        {
            get
            {
                return temporaryGame;
            }
        }

        //Methods
        public void UpdateFromItem(Item item)
        {
            // Scans the document view's tiles for spider tile data bound to this exact item
            // instance.
            foreach (TileControl tile in DocumentManager.TheDocument.TheView.ObjectPanel.Tiles)
            {
                if (tile.ObjectData is SpiderTileData)
                {
                    if (((SpiderTileData)tile.ObjectData).MemoryItem == item)
                    {
                        // For the central tile, a switch between blank and non-blank text (tags
                        // stripped on the item side) needs a full rebuild; e.g. stored "" and new
                        // "<b>Hi</b>" differ. The loop then stops, so no further tiles are updated
                        // in place.
                        if (((SpiderTileData)tile.ObjectData).Level == 0)
                        { // Rebuild if central item and status of primary text has changed
                            if (String.IsNullOrWhiteSpace(((SpiderTileData)tile.ObjectData).PrimaryText) !=
                                String.IsNullOrWhiteSpace(item.Text.StripTags()))
                            {
                                Rebuild();
                                break;
                            }
                        }

                        // Update tile
                        ((SpiderTileData)tile.ObjectData).PrimaryText = tile.PrimaryTextContent = item.Text;
                        tile.ResetFront();
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing before the first Start. Otherwise it restarts the same game in the last
        /// mode, and Start stops it first.
        /// </summary>
        void Rebuild()
        {
            if (temporaryGame != null)
            {
                Start(temporaryGame, mode);
            }
        }

        /// <summary>
        /// Asks the nearest GamePage ancestor, or this control if it is one, to refresh its
        /// buttons; does nothing when no such ancestor exists.
        /// </summary>
        public void UpdateWaiting()
        {
            // Find Super Parent
            var superParent = this.FindAncestorOrSelf<GamePage>();
            if (superParent != null)
                superParent.UpdateButtonEnabling();
        }
        /// <summary>
        /// Sends stop but keeps the reference, so Game, Rebuild and keyboard input still target
        /// this game.
        /// </summary>
        public void Stop()
        {
            if (temporaryGame != null)
            {
                temporaryGame.OnGameCommandStop();
            }
        }

        /// <summary>
        /// The wait cursor is cleared on both the success and the build-failure paths.
        /// </summary>
        public void Start(WordwallGame newTemporaryGame, PreviewModeEnum newMode)
        {
            // Set state
            Mouse.OverrideCursor = Cursors.Wait;

            mode = newMode;

            // Clean Up
            if (temporaryGame != null)
            {
                // Runs even when the new game is the same instance, as in Rebuild, so the game is
                // stopped before it is rebuilt.
                temporaryGame.OnGameCommandStop();
            }
            temporaryGame = newTemporaryGame;

            // Set Screen Size
            LayerManager.ScreenSize = new System.Windows.Size(Scroller.Width, Scroller.Height);

            try // Webgames can have custom settings that will throw exceptions
            {
                // Print uses the print theme and turns off hit testing so the preview cannot be
                // clicked; PickGame uses the document's selected theme; EnterContent uses
                // contentPreviewTheme. Any other mode builds nothing.
                switch (mode)
                {
                    case PreviewModeEnum.Print:
                        TemplateBuilder.BuildForPreview(DocumentManager.TheDocument.TheTemplate, temporaryGame, 0, PrintManager.PrintTheme, WordwallApp.DefaultTheme, Scroller, AbsoluteChipPanel);
                        this.IsHitTestVisible = false;
                        break;
                    case PreviewModeEnum.PickGame:
                        TemplateBuilder.BuildForPreview(DocumentManager.TheDocument.TheTemplate, temporaryGame, 0, DocumentManager.TheDocument.SelectedTheme, WordwallApp.DefaultTheme, Scroller, AbsoluteChipPanel);
                        break;
                    case PreviewModeEnum.EnterContent:
                        TemplateBuilder.BuildForPreview(DocumentManager.TheDocument.TheTemplate, temporaryGame, 0, contentPreviewTheme, WordwallApp.DefaultTheme, Scroller, AbsoluteChipPanel);
                        break;
                }

                if (this.temporaryGame.PlayerMode == PlayerModeEnum.Webfeed)
                {
                    var iface = new WebfeedInterface();

                    // Any webfeed device already held by the app is disposed and replaced, then
                    // device, interface and game are cross-linked.
                    if (WordwallApp.TheWebfeedDevice != null) WordwallApp.TheWebfeedDevice.Dispose();
                    WordwallApp.TheWebfeedDevice = new WebfeedDevice();

                    iface.Device = WordwallApp.TheWebfeedDevice;                // ways to get hold of objects
                    WordwallApp.TheWebfeedDevice.Interface = iface;             // ways to get hold of objects
                    this.temporaryGame.WebfeedInterface = iface;                // from each other
                    iface.Game = this.temporaryGame;
                }

                // This must be after all CreateDisplayObjects/CreateFrontObjects or will fail sometimes in WinnerGame
                DocumentManager.TheDocument.TheView.PlayTimer = PlayTimer;
            }
            catch (WordwallGameBuildException exception)
            {
                // Show Error
                MessageWindow win = new MessageWindow();
                // Modal stop message; the body falls back to the default text when the exception
                // carries no message.
                win.Icon = MessageEnum.Stop;
                win.Heading = LocalizationResources.MessageBadActivityHeading;
                if (exception.ErrorMessage == null)
                    win.Body = LocalizationResources.MessageBadActivityBodyDefault;
                else
                    win.Body = exception.ErrorMessage;    // Show Warning
                win.ShowDialog();


                // Only when the document is on the Game stage does it go back to Content; before
                // this control is loaded, the switch waits for the Loaded event.
                if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Game)
                    if (this.IsLoaded)
                        DocumentManager.TheDocument.CurrentStage = MainStageEnum.Content;
                    else
                        this.Loaded += delegate { DocumentManager.TheDocument.CurrentStage = MainStageEnum.Content; };

                // Reset Cursor
                Mouse.OverrideCursor = null;
                // Finished
                return;
            }

            // Reset Cursor
            Mouse.OverrideCursor = null;

            // Start
            temporaryGame.OnGameCommandStartAsPreview();

            // temporaryGame already holds the new game even if the build failed above. On success,
            // Wordpad and Webgame games get their demo players created on a ThreadManager worker
            // at normal priority.
            if (temporaryGame.PlayerMode == PlayerModeEnum.Wordpad)
            {
                ThreadManager threadDemoPlayer = new ThreadManager(ThreadEnum.SingleWorker, 500, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page);
                threadDemoPlayer.Execute = delegate
                {
                    temporaryGame.CreateWordpadDemoPlayers();
                };
                threadDemoPlayer.Start(ThreadPriority.Normal);
            }

            if (temporaryGame.PlayerMode == PlayerModeEnum.Webgame)
            {
                ThreadManager threadDemoPlayer = new ThreadManager(ThreadEnum.SingleWorker, 500, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page);
                threadDemoPlayer.Execute = delegate
                {
                    temporaryGame.CreateWebgameDemoPlayers();
                };
                threadDemoPlayer.Start(ThreadPriority.Normal);
            }

            // Every call to Start adds another handler, so UpdateWaiting runs once per Start made
            // so far whenever the screenshot or thumbnail changes.
            DocumentManager.HasScreenshotAndThumbnailChanged += delegate
            {
                this.UpdateWaiting();
            };
        }
    }
}
