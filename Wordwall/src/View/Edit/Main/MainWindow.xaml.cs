/*
 * Hosts the application's main window, which draws its own window frame. It binds the open
 * documents to a tab strip and a drop-down, switches the content area between the selected
 * document's tab and a community view, and keeps the File, Edit, Settings and Help menus enabled
 * to match the active document, its stage and the online status. Edit commands from the menus go
 * to whatever object WordwallApp.TheEditor holds; UpdateEditor chooses it from the document's
 * stage, and it must be set before UpdateMenuEnabling reads it. A Win32 message hook installed in
 * OnSourceInitialized supplies the maximise bounds, a minimum size while an edge is dragged,
 * resize hit-testing against the grip rectangles found in OnApplyTemplate, and USB arrival and
 * removal events for attached listeners. Wordpad status and webgame address callbacks are sent on
 * to the UI thread, where the radio icon and the address take turns in one status area.
 */
namespace MILATOR.Wordwall.View.Edit.Main
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using System.Windows.Interop;
    using MILATOR.Wordwall.Core.ContentDatas;
    using MILATOR.Wordwall.Core.Conversion;
    using MILATOR.Wordwall.Core.Templates;
    using MILATOR.Wordwall.Application;
    using MILATOR.Wordwall.Application.Clipboard;
    using MILATOR.Wordwall.Application.Documents;
    using MILATOR.Wordwall.Application.Print;
    using MILATOR.Wordwall.View.Edit.Document;
    using MILATOR.Wordwall.View.Edit.Document.ChooseGame;
    using MILATOR.Wordwall.View.Edit.Document.EnterContent;
    using MILATOR.Wordwall.View.Edit.Document.WebgameSetup;
    using MILATOR.Wordwall.View.Edit.Document.WordpadSetup;
    using MILATOR.Wordwall.View.Edit.Popup;
    using MILATOR.Wordwall.Localization;
    using MILATOR.Response.Wordpad.Device;
    using MILATOR.Wordwall.View.Toolbox.Threading;
    using MILATOR.Wordwall.Services;
    using MILATOR.Wordwall.Core;

    /// <summary>
    /// The main window of the application.
    /// </summary>
    [TemplatePart(Name = "Part_CloseButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "Part_IconBorder", Type = typeof(System.Windows.Controls.Border))]
    [TemplatePart(Name = "Part_TitleDragDropBorder", Type = typeof(System.Windows.Controls.Border))]
    [TemplatePart(Name = "Part_RightResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    [TemplatePart(Name = "Part_UpResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    [TemplatePart(Name = "Part_DownResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    [TemplatePart(Name = "Part_LeftUpResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    [TemplatePart(Name = "Part_MinimiseButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "Part_RightDownResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    [TemplatePart(Name = "Part_LeftResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    [TemplatePart(Name = "Part_MaximiseButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "Part_RightUpResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    [TemplatePart(Name = "Part_LeftDownResizeRectangle", Type = typeof(System.Windows.Shapes.Rectangle))]
    public partial class MainWindow : Window, IWordpadStatusListener
    {
        #region Private Fields

        /// <summary>
        /// Set in OnSourceInitialized. The message hook, the monitor lookups, the client-to-screen
        /// conversions and IsDisposed all read it, so none of them can run before the window has a
        /// native handle.
        /// </summary>
        private HwndSource currentHwndSource;

        /// <summary>
        /// Template part that WmNcHitTest uses to report the system-menu area. Like the grippers
        /// below, it stays null when the template lacks the part, and IsPointWithExtent treats null
        /// as a miss.
        /// </summary>
        private Border windowIcon;

        /// <summary>
        /// The resize grips are filled in OnApplyTemplate from the named template parts.
        /// WmNcHitTest tests the mouse position against each grip to tell Windows which edge or
        /// corner is being dragged.
        /// </summary>
        private Rectangle bottomRightGripper;

        private Rectangle bottomLeftGripper;

        private Rectangle topLeftGripper;

        private Rectangle topRightGripper;

        private Rectangle leftGripper;

        private Rectangle rightGripper;

        private Rectangle topGripper;

        private Rectangle bottomGripper;

        /// <summary>
        /// The status images are static, so they are loaded once and shared by every instance.
        /// OnWordpadStatusChanged picks one per device status, and the blinking loop alternates
        /// between the sleep and initializing images.
        /// </summary>
        private static readonly BitmapImage radioError = 
            new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/miniRadioError.png"));

        private static readonly BitmapImage radioActive =
            new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/miniRadioActive.png"));

        private static readonly BitmapImage radioInitializing =
            new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/miniRadioInitializing.png"));

        private static readonly BitmapImage radioSleep =
            new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/miniRadioSleep.png"));

        /// <summary>
        /// The last image applied to WordpadIcon, or null while the icon is hidden. A new status
        /// updates the UI only when its image differs from this one.
        /// </summary>
        private BitmapImage wordpadIconSource;

        /// <summary>
        /// The latest device status, written on each status callback. The blinking delegate reads
        /// it so it can stop itself once the device leaves the Connected state.
        /// </summary>
        private WordpadStatusEnum currentStatus;

        /// <summary>
        /// Every UpdateMenuEnabling clears this flag and UpdateConversionOptions sets it. The
        /// costly conversion list is therefore rebuilt at most once per change, when the File menu
        /// is approached.
        /// </summary>
        private bool conversionOptionsUpToDate;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the clipboard manager.
        /// </summary>
        public ClipboardManager ClipboardManager { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of the main window.
        /// </summary>
        public MainWindow() : base()
        {
            // Must run first, because it creates every named menu item and control that the
            // handlers below subscribe to.
            InitializeComponent();

            Title = WordwallApp.WindowTitle;

            // handle document modification
            DocumentManager.ModifiedChanged += delegate(object sender, EventArgs e)
            {
                // Documents raise ModifiedChanged themselves, so the sender is the changed
                // document. Only a change to the active document affects the menus and the review
                // page.
                WordwallDocument document = (WordwallDocument)sender;

                if (document == DocumentManager.TheDocument)
                {
                    // update menu
                    UpdateMenuEnabling();

                    // update Review page
                    if (DocumentManager.TheDocument.CurrentTab != null)
                    {
                        // GetPage returns null when the current tab has no review page, so the
                        // update is skipped at other stages.
                        ReviewPage reviewPage = DocumentManager.TheDocument.CurrentTab.GetPage<ReviewPage>();

                        if (reviewPage != null)
                        {
                            reviewPage.Update();
                        }
                    }
                }
            }
            ;

            // handle user log out
            LogOutFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.TheApplication.OnLogOut();
            };

            // A change in whether the active document has a screenshot and thumbnail re-runs
            // UpdateMenuEnabling. The same change on other open documents is ignored.
            DocumentManager.HasScreenshotAndThumbnailChanged += delegate(object sender, EventArgs e)
            {
                WordwallDocument document = (WordwallDocument)sender;

                if (document == DocumentManager.TheDocument)
                {
                    UpdateMenuEnabling();
                }
            }
            ;

            // handle sort alpha
            AlphaSortMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Sorting goes to the current editor. That editor is null on the community view
                // and at stages without an editor, so each sort item does nothing there.
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.Alphabetically);
                }
            };

            // handle sort reverse alpha
            RevAlphaSortMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.ReverseAlphabetically);
                }
            };

            // handle sort number
            NumberSortMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.Numerically);
                }
            };

            // handle sort reverse number
            RevNumberSortMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.ReverseNumerically);
                }
            };

            // handle sort
            RandomSortMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.Random);
                }
            };

            // handle screenshot
            DeveloperScreenshotMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
            };

            // handle new document
            NewFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // With no tab selected, the community view is showing. Selecting the active
                // document first raises SelectionChanged, which unchecks the community button and
                // puts the document's tab back in the content area before the new document is
                // created.
                if (MainTabs.SelectedItem == null)
                {
                    MainTabs.SelectedItem = DocumentManager.TheDocument;
                }

                DocumentManager.OnFileNew();
            };

            // handle import
            ImportFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Imported resources are shown right away only when the active document is at its
                // content stage. At other stages the import happens without that refresh.
                DocumentManager.OnFileImport();

                if (DocumentManager.TheDocument != null)
                {
                    if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Content)
                    {
                        DocumentManager.TheDocument.TheEditor.ShowImportedResources();
                    }
                }
            };

            // handle export of the results to a spreadsheet
            ExportFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Export reads the active document's log. UpdateMenuEnabling enables this item
                // only when there is an active document with a game and a non-empty log.
                ExportManager.Export(DocumentManager.TheDocument.TheLog, ExportManager.ExportTargetEnum.Excel);
            };

            // handle print
            PrintFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Same follow-up as import: after printing, a document at its content stage
                // redisplays its imported resources.
                PrintManager.OnFilePrint();

                if (DocumentManager.TheDocument != null)
                {
                    if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Content)
                    {
                        DocumentManager.TheDocument.TheEditor.ShowImportedResources();
                    }
                }
            };

            // handle save
            SaveFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Saving needs an active document. A UserCancelledException means the user backed
                // out of the save and is ignored. Any other failure goes to the error reporter as
                // its full text, so no exception leaves the click handler.
                if (DocumentManager.TheDocument != null)
                {
                    try
                    {
                        DocumentManager.OnFileSave(DocumentManager.TheDocument);
                    }
                    catch (UserCancelledException)
                    {
                        // DO NOTHING
                    }
                    catch (Exception exception)
                    {
                        ServiceManager.RequestReportError(exception.ToString());
                    }
                }
            };

            // handle close all
            CloseAllFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                DocumentManager.OnFileCloseAll();
            };

            // handle close
            CloseFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                DocumentManager.OnFileClose();
            };

            // handle share
            ShareFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                DocumentManager.OnFileShare();
            };

            // handle exit
            ExitFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Passes true, as the template's close button does, so both exit paths behave the
                // same.
                WordwallApp.OnApplicationExit(true);
            };

            // handle saveas
            SaveAsFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                if (DocumentManager.TheDocument != null)
                {
                    try
                    {
                        DocumentManager.OnFileSaveAs(DocumentManager.TheDocument);
                    }
                    catch (UserCancelledException)
                    {
                        // DO NOTHING
                    }
                    catch (Exception exception)
                    {
                        ServiceManager.RequestReportError(exception.ToString());
                    }
                }
            };

            // handle open
            OpenFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Unlike save, opening does not need an active document, so there is no null
                // check. Cancellation and failures are handled as in save.
                try
                {
                    DocumentManager.OnFileOpen();
                }
                catch (UserCancelledException)
                {
                    // DO NOTHING
                }
                catch (Exception exception)
                {
                    ServiceManager.RequestReportError(exception.ToString());
                }
            };

            // version information
            VersionHelpMenu.Header = WordwallApp.ReadableApplicationVersion;

            // handle DRAG
            MainTabs.MouseDown += delegate(object sender, MouseButtonEventArgs e)
            {
                // The tab strip doubles as a drag area. DragMove moves the window while the left
                // button stays down, and it is called only when that button is pressed, which
                // DragMove requires.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            };

            // handle MAXIMISE TAB, COMMUNITY
            CommunityTabButton.MouseDoubleClick += delegate(object sender, MouseButtonEventArgs e)
            {
                // for some reason the checkbox doesn't get the call

                OnMaximiseButtonClick(sender, e);
            };

            // handle MAXIMISE TAB
            MainTabs.MouseDoubleClick += delegate(object sender, MouseButtonEventArgs e)
            {
                // Double-clicking the tab strip toggles between maximised and normal, as a title
                // bar would.
                OnMaximiseButtonClick(sender, e);
            };

            // handle visibility of drop button
            MainTabs.LayoutUpdated += delegate(object sender, EventArgs e)
            {
                // The fader and the drop-down appear only when the tabs overflow their area. For
                // example, an extent of 900 in a 600-wide area shows both, while 500 hides them.
                // Hidden, not Collapsed, is used, so they keep their layout space either way.
                MainTabsFader.Visibility
                    = DocumentsDropDown.Visibility
                    = MainTabsScroller.ExtentWidth > MainTabsArea.ActualWidth ? Visibility.Visible : Visibility.Hidden;
            }
            ;

            // handle tab selection
            MainTabs.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e)
            {
                // A null selection means the community view was chosen (ShowCommunity clears the
                // selection), so the else branch shows the community tab instead of a document.
                if (MainTabs.SelectedItem != null)
                {
                    // turn of community
                    if (CommunityTabButton.IsChecked == true)
                    {
                        CommunityTabButton.IsChecked = false;
                    }

                    // make selected document visible
                    ListBoxItem item = (ListBoxItem)MainTabs.ItemContainerGenerator.ContainerFromItem(MainTabs.SelectedItem);

                    // The selected tab becomes the active document before anything below reads
                    // DocumentManager.TheDocument.
                    DocumentManager.TheDocument = (WordwallDocument)MainTabs.SelectedItem;

                    MainTabs.ScrollIntoView(DocumentManager.TheDocument);

                    if (item != null)
                    {
                        // ContainerFromItem returns null while no container has been generated for
                        // the item, so BringIntoView is called only when one exists.
                        // ScrollIntoView above still scrolls the list.
                        item.BringIntoView();
                    }

                    ContentPresenter.Content = DocumentManager.TheDocument.CurrentTab;

                    // UpdateEditor must run before UpdateMenuEnabling, because the Edit menu is
                    // enabled from the WordwallApp.TheEditor that UpdateEditor sets for the new
                    // document.
                    UpdateEditor();
                    UpdateMenuEnabling();

                    // re-initialise content tools
                    var contentPage = DocumentManager.TheDocument.CurrentTab.GetPage<ContentPage>();

                    if (contentPage != null)
                    {
                        // Each content page owns its own tool set. The shared toolbar is pointed
                        // at this document's tools and its buttons are refreshed, so they reflect
                        // this document rather than the previous one.
                        ContentTools.ActiveTools = contentPage.ContentTools;
                        ContentTools.ActiveTools.UpdateButtons();
                    }

                    // fully update the game page because its normally done at the very last moment
                    if (DocumentManager.TheDocument.CurrentTab.GetPage<GamePage>() is GamePage gamePage)
                    {
                        gamePage.Update();
                    }

                    if (DocumentManager.TheDocument.TheEditor != null)
                    {
                        // Each time the document is reselected, its editor's selection is cleared.
                        DocumentManager.TheDocument.TheEditor.ResetSelection();
                    }

                    // the mode of the game needs to be set in association with the pick list for checking achievements
                    ClassManager.SetPlayerModeFromGame();
                }
                else
                {
                    ContentPresenter.Content = CommunityTab;
                }
            }
            ;

            // initialise tab list
            DocumentsDropDown.ItemsSource = DocumentManager.Documents;
            // The tab strip and the drop-down show the same document collection, so adding or
            // closing a document is reflected in both.
            MainTabs.ItemsSource = DocumentManager.Documents;

            // update
            UpdateMenuEnabling();

            // handle edit menu
            SwapEditMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                OnEditSwap();
            };

            // handle edit menu
            UndoEditMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                OnEditUndo();
            };

            // handle edit menu
            RedoEditMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                OnEditRedo();
            };

            // handle edit menu
            CopyEditMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                OnEditCopy();
            };

            // handle edit menu
            CutEditMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                OnEditCut();
            };

            // handle edit menu
            PasteEditMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                OnEditPaste();
            };

            // handle edit menu
            CommandManager.RequerySuggested += delegate(object s2, EventArgs e2)
            {
                // WPF raises RequerySuggested whenever command states may have changed, such as
                // after focus or input changes. The Edit items are therefore re-evaluated often,
                // not only when the tab changes.
                UpdateEditMenu();
            };

            // handle help
            LicenceHelpMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.OnHelpLicence();
            };

            // handle help
            ReportHelpMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.OnHelpReport();
            };

            // handle help
            FirmwareHelpMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.OnHelpFirmware();
            };

            // handle help
            OnlineHelpMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.OnHelpOnline();
            };

            // handle settings
            NotificationSettingsMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.GoToHelp("notifications/", WordwallApp.HelpUrlEnum.Full);
            };

            // handle settings
            LanguageFileMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Shows a modal list of the languages with the current one preselected. Only an OK
                // result (DialogResult true) changes the language; closing the dialog any other
                // way leaves it as it was.
                var list = new ListWindow();
                list.List.ItemsSource = WordwallApp.AvailableLanguages;
                list.List.SelectedItem = WordwallApp.SelectedLanguage;
                list.Heading = MILATOR.Wordwall.Localization.Resources.MessageChangeLocaleHeading;
                list.Body = MILATOR.Wordwall.Localization.Resources.MessageChangeLocaleBody;
                list.ShowDialog();

                if (list.DialogResult == true)
                {
                    WordwallApp.SelectedLanguage = (IdNamePair)list.List.SelectedItem;
                }
            };

            // handle settings
            SchoolSettingsMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.TheApplication.EditSchool();
            };

            // handle settings
            UserSettingsMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.TheApplication.EditUserPreferences();
            };

            // handle settings
            PasswordSettingsMenu.Click += delegate(object sender, RoutedEventArgs e)
            {
                WordwallApp.TheApplication.EditPassword();
            };

            // need to handle when the mouse reaches the file menu, so we don't bulk up the whole machine
            // with calculating which conversions are possible
            FileMenu.MouseEnter += delegate(object sender, MouseEventArgs e)
            {
                // Rebuilds only when UpdateMenuEnabling has marked the options stale; otherwise
                // the existing list is reused.
                if (!conversionOptionsUpToDate)
                {
                    UpdateConversionOptions();
                }
            }
            ;

            // Covers opening the menu by clicking as well as by hovering. After one rebuild the
            // flag makes the other handler's call a no-op.
            FileMenu.MouseDown += delegate(object sender, MouseButtonEventArgs e)
            {
                if (!conversionOptionsUpToDate)
                {
                    UpdateConversionOptions();
                }
            }
            ;

            // don't show developer menu any more.
            DeveloperMenu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// May be called off the UI thread, so the work is sent to it. The address shares its place
        /// with the Wordpad icon; OnWordpadStatusChanged hides the address or restores it from the
        /// stored Text.
        /// </summary>
        public void OnWebgameAddressChanged(string address)
        {
            ThreadManager.DispatchToMain(() =>
            {
                // An address is shown only when it is not blank and no Wordpad icon is visible. An
                // empty or null address always hides it.
                // Text always holds the latest address, which is what lets the Wordpad handler
                // bring it back later.
                WebgameAddress.Text = address;
                if (string.IsNullOrWhiteSpace(address) || WordpadIcon.Visibility == Visibility.Visible)
                {
                    WebgameAddress.Visibility = Visibility.Collapsed;
                }
                else
                {
                    WebgameAddress.Visibility = Visibility.Visible;
                }
            },
            System.Windows.Threading.DispatcherPriority.Normal);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs on each device status change. It refreshes the games only when availability flips,
        /// forwards the change to WordpadManager, then maps the new status to an icon and updates
        /// the status area on the UI thread. Example: Active to Connected swaps radioActive for
        /// radioInitializing and starts the blinking loop. Active to Disconnected maps to null,
        /// which hides the icon and lets a stored webgame address show again.
        /// </summary>
        public void OnWordpadStatusChanged(WordpadDevice device, WordpadStatusEnum oldStatus, WordpadStatusEnum newStatus, bool wasAvailable, bool isAvailable)
        {
            // Only a change in availability triggers the games refresh, not every status step.
            if (isAvailable != wasAvailable)
            {
                ThreadManager.DispatchToMain(delegate()
                {
                    UpdateAvailableGames();
                },
                System.Windows.Threading.DispatcherPriority.Normal);
            }
            WordpadManager.OnDeviceStatusChanged(device, oldStatus, newStatus, wasAvailable, isAvailable);

            currentStatus = newStatus;

            // Any status without a case below keeps this null, so the icon is hidden for it, as
            // for Disconnected.
            BitmapImage newSource = null;

            switch (newStatus)
            {
                case WordpadStatusEnum.Active:
                    newSource = radioActive; break;
                case WordpadStatusEnum.Disconnected:
                    newSource = null; break;
                case WordpadStatusEnum.Error:
                case WordpadStatusEnum.TimedOut:
                    newSource = radioError; break;
                case WordpadStatusEnum.Sleeping:
                    newSource = radioSleep; break;
                case WordpadStatusEnum.Connected:
                    newSource = radioInitializing; break;
            }

            if(newStatus == WordpadStatusEnum.Connected)
            {
                // While the status is Connected, a ThreadManager repeatedly sends this delegate to
                // the UI thread. Each tick picks the sleep or the initializing image by whether
                // e.Index is even or odd, and the first tick that finds another status stops the
                // manager.
                ThreadManager manager = new ThreadManager(ThreadEnum.DispatchToMain, 200, 100)
                {
                    Execute = delegate(object s, ThreadEventArgs e)
                    {
                        if(currentStatus != WordpadStatusEnum.Connected)
                        {
                            (s as ThreadManager).Stop();
                        }
                        else
                        {
                            WordpadIcon.Source = e.Index % 2 == 0 ? radioSleep : radioInitializing;
                        }
                    }
                };
                manager.Start();
            }

            // update status icon when it changes
            if (newSource != wordpadIconSource)
            {
                // The UI changes only when the image changes. Showing any image hides the webgame
                // address; hiding the icon restores the address if one is stored.
                // wordpadIconSource is updated inside this delegate, on the UI thread.
                ThreadManager.DispatchToMain(delegate()
                {
                    WordpadIcon.Visibility = newSource == null ? Visibility.Collapsed : Visibility.Visible;
                    if (newSource != null)
                    {
                        WebgameAddress.Visibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrWhiteSpace(WebgameAddress.Text))
                    {
                        WebgameAddress.Visibility = Visibility.Visible;
                    }
                    WordpadIcon.Source = wordpadIconSource = newSource;
                },
                System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the editor.
        /// </summary>
        public void UpdateEditor()
        {
            // Chooses the object that receives Edit-menu commands. No selected tab, which means
            // the community view, gives null. The content stage uses the document's editor. The
            // Wordpad and webgame stages use their page's PickNames, or null if the page is
            // missing. Every other stage gives null.
            if (MainTabs.SelectedItem == null)
            {
                WordwallApp.TheEditor = null;
            }
            else if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Content)
            {
                WordwallApp.TheEditor = DocumentManager.TheDocument.TheEditor;
            }
            else if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Wordpad)
            {
                WordpadPage selectPage = DocumentManager.TheDocument.CurrentTab.GetPage<WordpadPage>();
                WordwallApp.TheEditor = selectPage?.PickNames;
            }
            else if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Webgame)
            {
                WebgamePage selectPage = DocumentManager.TheDocument.CurrentTab.GetPage<WebgamePage>();
                WordwallApp.TheEditor = selectPage?.PickNames;
            }
            else
            {
                WordwallApp.TheEditor = null;
            }
        }

        private void OnDocumentTabCloseClick(object sender, RoutedEventArgs e)
        {
            // Each tab's close button has the tab's document as its DataContext, so that document
            // is closed, not necessarily the active one.
            WordwallDocument document = (WordwallDocument)((Button)sender).DataContext;

            DocumentManager.OnFileClose(document);
        }

        /// <summary>
        /// Updates the edit menu.
        /// </summary>
        public void UpdateEditMenu()
        {
            // Each item needs both an editor and that editor's matching capability flag. With no
            // editor, all seven items are disabled.
            SortMenu.IsEnabled = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsEnabledEditSort;
            SwapEditMenu.IsEnabled = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsEnabledEditSwap;

            CopyEditMenu.IsEnabled = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsEnabledEditCopy;
            CutEditMenu.IsEnabled = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsEnabledEditCut;
            PasteEditMenu.IsEnabled = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsEnabledEditPaste;
            UndoEditMenu.IsEnabled = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsEnabledEditUndo;
            RedoEditMenu.IsEnabled = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsEnabledEditRedo;
        }

        private void OnEditCopy()
        {
            // Each command checks the editor and its flag again at click time rather than trusting
            // the menu item's state. An item left enabled therefore does nothing when the editor
            // is gone or cannot act.
            if (WordwallApp.TheEditor != null)
            {
                if (WordwallApp.TheEditor.IsEnabledEditCopy)
                {
                    WordwallApp.TheEditor.OnEditCopy();
                }
            }
        }

        private void OnEditCut()
        {
            if (WordwallApp.TheEditor != null)
            {
                if (WordwallApp.TheEditor.IsEnabledEditCut)
                {
                    WordwallApp.TheEditor.OnEditCut();
                }
            }
        }

        private void OnEditPaste()
        {
            if (WordwallApp.TheEditor != null)
            {
                if (WordwallApp.TheEditor.IsEnabledEditPaste)
                {
                    WordwallApp.TheEditor.OnEditPaste();
                }
            }
        }

        private void OnEditUndo()
        {
            if (WordwallApp.TheEditor != null)
            {
                if (WordwallApp.TheEditor.IsEnabledEditUndo)
                {
                    WordwallApp.TheEditor.OnEditUndo();
                }
            }
        }

        private void OnEditSwap()
        {
            if (WordwallApp.TheEditor != null)
            {
                if (WordwallApp.TheEditor.IsEnabledEditSwap)
                {
                    WordwallApp.TheEditor.OnEditSwap();
                }
            }
        }

        private void OnEditRedo()
        {
            if (WordwallApp.TheEditor != null)
            {
                if (WordwallApp.TheEditor.IsEnabledEditRedo)
                {
                    WordwallApp.TheEditor.OnEditRedo();
                }
            }
        }

        public void EnsureCommunityTabExists()
        {
            // The community tab is created on first use and reused afterwards, so its state
            // persists between visits.
            if(CommunityTab == null)
            {
                CommunityTab = new CommunityTab();
            }
        }

        public void ShowCommunity()
        {
            // Must come before clearing the selection, because that raises SelectionChanged, whose
            // null branch puts CommunityTab in the content area.
            EnsureCommunityTabExists();

            MainTabs.SelectedItem = null;
            CommunityTab.UserBox.Refresh();

            // With no selected tab, UpdateEditor sets the editor to null, so the menu update that
            // follows disables the Edit menu.
            UpdateEditor();
            UpdateMenuEnabling();

            ContentPresenter.Content = CommunityTab;

            // Checks the community button if it is not already checked, so the button matches the
            // view when ShowCommunity is called from code.
            if(CommunityTabButton.IsChecked == false)
            {
                CommunityTabButton.IsChecked = true;
            }
        }

        private void OnDocumentConvertLoaded(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            // The active document has no template to convert from, so the item is disabled. Its
            // earlier child items are left in place.
            if (DocumentManager.TheDocument.TheTemplate == null)
            {
                menuItem.IsEnabled = false;
            }
            else
            {
                bool sectionEnabled = false;

                // remove items added the last time the menu was loaded
                menuItem.Items.Clear();

                // Adds one entry per template that ConversionManager allows as a target for the
                // active document's template and game. The header pairs the source and target
                // readable names with an arrow. The entry's Tag carries the target template, which
                // the click handler reads back.
                foreach (Template template in WordwallApp.Templates)
                {
                    if (ConversionManager.IsConversionAllowed(DocumentManager.TheDocument.TheTemplate, DocumentManager.TheDocument.TheGame, template, ConvertSourceEnum.Content))
                    {
                        MenuItem convertItem = new MenuItem()
                        {
                            Header = DocumentManager.TheDocument.TheTemplate.ReadableName + " → " + template.ReadableName
                        };
                        convertItem.Tag = template;
                        menuItem.Items.Add(convertItem);
                        sectionEnabled = true;

                        convertItem.Click += delegate(object sender2, RoutedEventArgs e2)
                        {
                            DocumentManager.OnFileConvert(DocumentManager.TheDocument, (Template)((MenuItem)sender2).Tag, ConvertSourceEnum.Content);
                        };
                    }
                }

                // Enabled only when at least one target qualified; an empty list disables the
                // item.
                menuItem.IsEnabled = sectionEnabled;
            }
        }

        private void OnDocumentCloseLoaded(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            // Closing from this menu needs a second document. With one document open, both this
            // item and close-all-but-this are disabled.
            menuItem.IsEnabled = DocumentManager.Documents.Count > 1;
        }

        private void OnDocumentCloseAllButThisLoaded(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            menuItem.IsEnabled = DocumentManager.Documents.Count > 1;
        }

        private void OnDocumentSaveLoaded(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            // Context-menu items take their document from DataContext. When that is not a
            // WordwallDocument, the enabled state is left as it was.
            if (menuItem.DataContext is WordwallDocument)
            {
                WordwallDocument document = (WordwallDocument)menuItem.DataContext;

                menuItem.IsEnabled = document.IsReadyToSave;
            }
        }

        private void OnDocumentSaveAsLoaded(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            if (menuItem.DataContext is WordwallDocument)
            {
                WordwallDocument document = (WordwallDocument)menuItem.DataContext;

                menuItem.IsEnabled = document.IsReadyToSave;
            }
        }

        private void OnDocumentClose(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            // Acts on the document the context menu belongs to, which may differ from the active
            // one.
            if (menuItem.DataContext is WordwallDocument)
            {
                WordwallDocument document = (WordwallDocument)((MenuItem)sender).DataContext;

                DocumentManager.OnFileClose(document);
            }
        }

        private void OnDocumentCloseAllButThis(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            if (menuItem.DataContext is WordwallDocument)
            {
                WordwallDocument document = (WordwallDocument)((MenuItem)sender).DataContext;

                DocumentManager.OnFileCloseAllButThis(document);
            }
        }

        private void OnDocumentSave(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            if (menuItem.DataContext is WordwallDocument)
            {
                WordwallDocument document = (WordwallDocument)((MenuItem)sender).DataContext;

                // Errors are handled as in the File menu's save. Whatever the outcome, the saved
                // document then becomes the active one.
                try
                {
                    DocumentManager.OnFileSave(document);
                }
                catch (UserCancelledException)
                {
                    // DO NOTHING
                }
                catch (Exception exception)
                {
                    ServiceManager.RequestReportError(exception.ToString());
                }

                DocumentManager.TheDocument = document;
            }
        }

        private void OnDocumentSaveAs(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            if (menuItem.DataContext is WordwallDocument)
            {
                WordwallDocument document = (WordwallDocument)((MenuItem)sender).DataContext;

                try
                {
                    DocumentManager.OnFileSaveAs(document);
                }
                catch (UserCancelledException)
                {
                    // DO NOTHING
                }
                catch (Exception exception)
                {
                    ServiceManager.RequestReportError(exception.ToString());
                }


                DocumentManager.TheDocument = document;
            }
        }

        private void OnDocumentSelect(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;

            if (menuItem.DataContext is WordwallDocument)
            {
                WordwallDocument document = (WordwallDocument)((MenuItem)sender).DataContext;

                // The chosen document is moved to the front of the shared list that both the tab
                // strip and the drop-down show, and is then made active.
                DocumentManager.MoveToFirst(document);
                DocumentManager.TheDocument = document;
            }
        }

        public void UpdateMenuEnabling()
        {
            // A document counts as active only when one is set, a tab is selected (not the
            // community view) and it has a template; most File items below need all three. For
            // Close and Close All, && binds tighter than ||: they are enabled when the active
            // document has gone past the Template stage, or whenever more than one document is
            // open. A single document still at the Template stage disables both.
            bool isActiveDocument = DocumentManager.TheDocument != null && MainTabs.SelectedItem != null && DocumentManager.TheDocument.TheTemplate != null;

            // new can always be done
            NewFileMenu.IsEnabled = true;

            // share
            ShareFileMenu.IsEnabled = isActiveDocument && WordwallApp.IsSharingAllowed;

            // close
            CloseAllFileMenu.IsEnabled = CloseFileMenu.IsEnabled =
                isActiveDocument && DocumentManager.TheDocument.FurthestStage != MainStageEnum.Template
                        || DocumentManager.Documents.Count > 1;

            // save, save as
            SaveFileMenu.IsEnabled = isActiveDocument && DocumentManager.TheDocument.IsReadyToSave;
            // Save and Save As share one rule: the active document must report IsReadyToSave.
            SaveAsFileMenu.IsEnabled = isActiveDocument && DocumentManager.TheDocument.IsReadyToSave;

            // import
            ImportFileMenu.IsEnabled = isActiveDocument && DocumentManager.TheDocument.CurrentStage == MainStageEnum.Content;

            // print
            PrintFileMenu.IsEnabled = isActiveDocument && DocumentManager.TheDocument.CurrentStage != MainStageEnum.Template;

            // The licence and report help items show only when the language is English and the
            // application is not offline. Collapsed removes them from the menu entirely.
            LicenceHelpMenu.Visibility = ReportHelpMenu.Visibility 
                = WordwallApp.IsEnglish && WordwallApp.Status != WordwallApp.StatusEnum.Offline ? Visibility.Visible : Visibility.Collapsed;

            // export
            ExportFileMenu.IsEnabled = isActiveDocument && DocumentManager.TheDocument.TheGame != null && DocumentManager.TheDocument.TheLog != null && !DocumentManager.TheDocument.TheLog.IsEmpty;

            // change password
            // get user
            PasswordSettingsMenu.IsEnabled = SchoolSettingsMenu.IsEnabled = UserSettingsMenu.IsEnabled = WordwallApp.Status != WordwallApp.StatusEnum.Offline;

            // EDIT
            EditMenu.IsEnabled = WordwallApp.TheEditor != null;

            // The Edit items are refreshed only while the Edit menu is enabled. With no editor
            // they keep their earlier states, but the disabled parent makes them unreachable.
            if (EditMenu.IsEnabled)
            {
                UpdateEditMenu();
            }

            // Marks the conversion list stale instead of rebuilding it here; the File menu's mouse
            // handlers rebuild it when needed.
            conversionOptionsUpToDate = false;
        }

        private void UpdateConversionOptions()
        {
            // Uses the same active-document test as UpdateMenuEnabling. This list matches the
            // per-document convert menu, but its entries act on the active document.
            bool isActiveDocument = DocumentManager.TheDocument != null && MainTabs.SelectedItem != null && DocumentManager.TheDocument.TheTemplate != null;

            // CONVERT
            if (isActiveDocument)
            {
                bool sectionEnabled = false;

                // create conversion menu
                ConvertFileMenu.Items.Clear();

                // The list is cleared and rebuilt with one entry per allowed target, so no entries
                // from an earlier document or template remain. Each click converts the document
                // that is active at click time, using the target stored in the item's Tag.
                foreach (Template template in WordwallApp.Templates)
                {
                    if (ConversionManager.IsConversionAllowed(DocumentManager.TheDocument.TheTemplate, DocumentManager.TheDocument.TheGame, template, ConvertSourceEnum.Content))
                    {
                        MenuItem convertItem = new MenuItem()
                        {
                            Header = DocumentManager.TheDocument.TheTemplate.ReadableName + " → " + template.ReadableName
                        };
                        convertItem.Tag = template;
                        ConvertFileMenu.Items.Add(convertItem);
                        sectionEnabled = true;

                        convertItem.Click += delegate(object sender, RoutedEventArgs e)
                        {
                            DocumentManager.OnFileConvert(DocumentManager.TheDocument, (Template)((MenuItem)sender).Tag, ConvertSourceEnum.Content);
                        }
                        ;
                    }
                }

                ConvertFileMenu.IsEnabled = sectionEnabled;
            }
            else
            {
                // remove all old conversion menu items
                ConvertFileMenu.Items.Clear();
                // Without an active document the list is emptied and disabled, so no conversion
                // can be chosen from the community view or from a document without a template.
                ConvertFileMenu.IsEnabled = false;
            }

            // Set in both branches, so later File menu visits skip the rebuild until
            // UpdateMenuEnabling marks the list stale again.
            conversionOptionsUpToDate = true;
        }

        public void UpdateDocumentSelection()
        {
            // Returns early when the active document is not among the open ones, so the tab strip
            // is never asked to select a document it does not list.
            if (!DocumentManager.Documents.Contains(DocumentManager.TheDocument))
            {
                // the active document is not in the list; can be true when no documents are active
                return;
            }

            // currently this is on, so it should be off when you pick a tab
            if (DocumentManager.TheDocument != null)
            {
                if (CommunityTabButton.IsChecked == true)
                {
                    CommunityTabButton.IsChecked = false;
                }
            }

            // select the document if it isn't selected already
            if (MainTabs.SelectedItem != DocumentManager.TheDocument)
            {
                // Setting SelectedItem raises SelectionChanged, which updates the content area,
                // the editor and the menus; the stage refresh and menu update then run for the
                // newly selected tab. The block runs only when the selection differs, so repeated
                // calls do nothing.
                MainTabs.SelectedItem = DocumentManager.TheDocument;
                CurrentTab.RefreshStage(true);
                UpdateMenuEnabling();
            }
        }

        public CommunityTab CommunityTab
        {
            get;
            private set;
        }

        public DocumentTab CurrentTab
        {
            get
            {
                // Returns null when no document is active; otherwise returns that document's own
                // tab.
                if (DocumentManager.TheDocument == null)
                {
                    return null;
                }
                else
                {
                    return DocumentManager.TheDocument.CurrentTab;
                }
            }
        }

        #endregion

        #region Specialized Properties

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The native handle exists only once the source is initialized, which is why the hook
            // and the device registration are set up here and not in the constructor.
            IntPtr handle = new WindowInteropHelper(this).Handle;
            currentHwndSource = HwndSource.FromHwnd(handle);
            currentHwndSource.AddHook(new HwndSourceHook(this.WinProc));

            // Passes the window handle to HidDeviceHelper's registration; WinProc handles the
            // WM_DEVICECHANGE messages that arrive for this window.
            HidDeviceHelper.RegisterDeviceNotification(currentHwndSource.Handle);
            base.OnSourceInitialized(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Closing the main window disposes the whole application object.
            WordwallApp.TheApplication.Dispose();
        }

        /// <summary>
        /// Updates the log in status.
        /// </summary>
        private void UpdateLogInStatus()
        {
            // The offline indicator and the community button are always in opposite states:
            // offline shows the indicator and hides the button, and online does the reverse.
            ConnectionStatus.Visibility = WordwallApp.Status == WordwallApp.StatusEnum.Offline ? Visibility.Visible : Visibility.Collapsed;
            CommunityTabButton.Visibility = WordwallApp.Status == WordwallApp.StatusEnum.Offline ? Visibility.Collapsed : Visibility.Visible;

            // handle when available
            if (WordwallApp.Status != WordwallApp.StatusEnum.Offline)
            {
                // Community is reachable only while online. Offline, the button is hidden and has
                // no click handler. The handler is attached once however often this runs.
                CommunityTabButton.Click -= OnCommunityTabButtonClick;
                CommunityTabButton.Click += OnCommunityTabButtonClick;
            }
        }

        private void OnCommunityTabButtonClick(object sender, RoutedEventArgs e)
        {
            ShowCommunity();
        }

        /// <summary>
        /// Called when the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            Button minimiseButton;
            Button maximiseButton;
            Button closeButton;

            // handle MINIMISE
            minimiseButton = this.GetTemplateChild("Part_MinimiseButton") as Button;

            // GetTemplateChild returns null when the template has no part of that name, so each
            // button handler is attached only if the part is found.
            if (minimiseButton != null)
            {
                minimiseButton.Click += new RoutedEventHandler(this.OnMinimiseButtonClick);
            }

            // handle MAXIMISE
            maximiseButton = this.GetTemplateChild("Part_MaximiseButton") as Button;

            if (maximiseButton != null)
            {
                maximiseButton.Click += new RoutedEventHandler(this.OnMaximiseButtonClick);
            }

            // handle CLOSE
            closeButton = this.GetTemplateChild("Part_CloseButton") as Button;

            if (closeButton != null)
            {
                // The template's close button exits the application instead of just closing this
                // window.
                closeButton.Click += delegate(object sender, RoutedEventArgs e)
                {
                    WordwallApp.OnApplicationExit(true);
                };
            }

            // get registered template parts for sizing and gripping
            this.windowIcon = this.GetTemplateChild("Part_IconBorder") as Border;
            this.bottomRightGripper = this.GetTemplateChild("Part_RightDownResizeRectangle") as Rectangle;
            this.bottomLeftGripper = this.GetTemplateChild("Part_LeftDownResizeRectangle") as Rectangle;
            this.topLeftGripper = this.GetTemplateChild("Part_LeftUpResizeRectangle") as Rectangle;
            this.topRightGripper = this.GetTemplateChild("Part_RightUpResizeRectangle") as Rectangle;
            this.leftGripper = this.GetTemplateChild("Part_LeftResizeRectangle") as Rectangle;
            this.rightGripper = this.GetTemplateChild("Part_RightResizeRectangle") as Rectangle;
            this.topGripper = this.GetTemplateChild("Part_UpResizeRectangle") as Rectangle;
            this.bottomGripper = this.GetTemplateChild("Part_DownResizeRectangle") as Rectangle;

            // update the log in status and listen for changes
            UpdateLogInStatus();

            // handle maximise on double click
            Border titleBorder = this.GetTemplateChild("Part_TitleDragDropBorder") as Border;

            if (titleBorder != null)
            {
                // A double click on the title area toggles between maximised and normal, and a
                // single press drags the window. The empty catch absorbs exceptions from these
                // calls, such as the InvalidOperationException DragMove throws when the left
                // button is not down.
                titleBorder.MouseDown += delegate(object s, MouseButtonEventArgs e)
                {
                    try
                    {
                        if (e.ClickCount > 1)
                        {
                            if (this.WindowState == System.Windows.WindowState.Maximized)
                            {
                                this.WindowState = System.Windows.WindowState.Normal;
                            }
                            else
                            {
                                this.WindowState = System.Windows.WindowState.Maximized;
                            }
                        }
                        else
                        {
                            this.DragMove();
                        }
                    }
                    catch
                    {
                    }
                };
            }

            // determine if the window should show all buttons or just some
            if (this.ResizeMode == System.Windows.ResizeMode.NoResize)
            {
                // Button visibility follows ResizeMode. NoResize hides both minimise and maximise,
                // CanMinimize hides only maximise, and CanResize or CanResizeWithGrip show both.
                minimiseButton.Visibility = System.Windows.Visibility.Collapsed;
                maximiseButton.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (this.ResizeMode == System.Windows.ResizeMode.CanMinimize)
            {
                maximiseButton.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                minimiseButton.Visibility = Visibility.Visible;
                maximiseButton.Visibility = Visibility.Visible;
            }
        }

        private void OnMinimiseButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exceptions from changing the window state are swallowed, so a failed minimise
                // leaves the window as it was.
                WindowState = System.Windows.WindowState.Minimized;
            }
            catch
            {
            }
        }

        private void OnMaximiseButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A maximised window returns to normal, and any other state, including minimised,
                // becomes maximised. The tab strip and community button double-click handlers also
                // call this.
                if (WindowState == System.Windows.WindowState.Maximized)
                {
                    WindowState = System.Windows.WindowState.Normal;
                }
                else
                {
                    WindowState = System.Windows.WindowState.Maximized;
                }
            }
            catch
            {
            }
        }

        [System.Security.SecurityCritical]
        private IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Stays zero unless the hit test sets it. It is returned for every message, and
            // handled decides whether WPF still processes the message.
            IntPtr ret = IntPtr.Zero;

            switch (msg)
            {
                case NativeMethods.WM_GETMINMAXINFO:
                    handled = this.WmGetMinMaxInfo(lParam);
                    break;
                case NativeMethods.WM_SIZING:
                    handled = this.WmSizing(wParam, lParam);
                    break;
                case NativeMethods.WM_NCHITTEST:
                    handled = this.WmNcHitTest(lParam, out ret);
                    break;
                case NativeMethods.WM_DEVICECHANGE:
                    // Device arrival and removal are passed on only when the application supports
                    // the Wordpad feature. Other device-change types are ignored, and handled
                    // stays false.
                    if (WordwallApp.TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.Wordpad))
                    {
                        switch (wParam.ToInt32())
                        {
                            case NativeMethods.DEVICEARRIVAL:
                                this.InvokeUsbDeviceInserted(new WmDeviceChangeEventArgs(lParam));
                                break;
                            case NativeMethods.DEVICEREMOVECOMPLETE:
                                this.InvokeUsbDeviceRemoved(new WmDeviceChangeEventArgs(lParam));
                                break;
                        }
                    }
                    break;
            }
            return ret;
        }

        private int DoubleToInt32(double value)
        {
            // Rounds up so a fractional WPF minimum is never undercut: a MinWidth of 799.2 gives
            // 800, and 800 stays 800.
            return (int)System.Math.Ceiling(value);
        }

        [System.Security.SecurityCritical]
        private bool WmGetMinMaxInfo(IntPtr lParam)
        {
            // lParam points to the MINMAXINFO that Windows is about to use for this window; it is
            // read, changed and written back.
            NativeMethods.MINMAXINFO structure = (NativeMethods.MINMAXINFO)NativeMethods.PtrToStructure(lParam, typeof(NativeMethods.MINMAXINFO));
            IntPtr flags = NativeMethods.MonitorFromWindow(currentHwndSource.Handle, NativeMethods.MONITOR_DEFAULTTONEAREST);
            NativeMethods.MONITORINFO monitorInfo = new NativeMethods.MONITORINFO();
            NativeMethods.GetMonitorInfo(flags, monitorInfo);

            // The maximised position is the work area's offset from the monitor's corner, and the
            // maximised size is the work area's size, so a maximised window fills the work area
            // without covering a taskbar. Example: on a 1920x1080 monitor with a 40-pixel taskbar
            // at the bottom, the work area ends at 1040, giving position (0,0) and size 1920x1040.
            // A 60-pixel taskbar on the left gives position (60,0) and size 1860x1080.
            structure.ptMaxPosition.x = Math.Abs(monitorInfo.rcMonitor.left - monitorInfo.rcWork.left);
            structure.ptMaxPosition.y = Math.Abs(monitorInfo.rcMonitor.top - monitorInfo.rcWork.top);
            structure.ptMaxSize.x = Math.Abs(monitorInfo.rcWork.left - monitorInfo.rcWork.right);
            structure.ptMaxSize.y = Math.Abs(monitorInfo.rcWork.top - monitorInfo.rcWork.bottom);

            // Writing the structure back is what hands the new bounds to Windows, and returning
            // true marks the message handled.
            Marshal.StructureToPtr(structure, lParam, true);

            return true;
        }

        [System.Security.SecurityCritical]
        private bool WmSizing(IntPtr wParam, IntPtr lParam)
        {
            // lParam points to the drag rectangle in screen coordinates, which WM_SIZING lets the
            // window change before it is resized.
            NativeMethods.RECT structure = (NativeMethods.RECT)NativeMethods.PtrToStructure(lParam, typeof(NativeMethods.RECT));
            int width = System.Math.Abs(structure.right - structure.left);
            int height = System.Math.Abs(structure.bottom - structure.top);
            int minWidth = this.DoubleToInt32(this.MinWidth);
            int minHeight = this.DoubleToInt32(this.MinHeight);

            // The rectangle is adjusted only when it falls below the minimum. The dragged edge is
            // moved back while the opposite edge stays fixed. Example: with a MinWidth of 800,
            // right at 1000 and the left edge dragged to 300 (width 700), left is set to 200.
            if (width < minWidth
                || height < minHeight)
            {
                // wParam names the edge or corner being dragged. Corners check width and height
                // separately, so only the dimension that is too small is corrected.
                switch ((NativeMethods.SizingWindowSide)(int)wParam)
                {
                    // Top edge.
                    case NativeMethods.SizingWindowSide.Top:
                        if (height < minHeight)
                        {
                            structure.top = structure.bottom - minHeight;
                        }
                        break;

                    // Bottom edge.
                    case NativeMethods.SizingWindowSide.Bottom:
                        if (height < minHeight)
                        {
                            structure.bottom = structure.top + minHeight;
                        }
                        break;

                    // Left edge.
                    case NativeMethods.SizingWindowSide.Left:
                        if (width < minWidth)
                        {
                            structure.left = structure.right - minWidth;
                        }
                        break;

                    // Right edge.
                    case NativeMethods.SizingWindowSide.Right:
                        if (width < minWidth)
                        {
                            structure.right = structure.left + minWidth;
                        }
                        break;

                    // Bottom left corner.
                    case NativeMethods.SizingWindowSide.BottomLeft:
                        if (width < minWidth)
                        {
                            structure.left = structure.right - minWidth;
                        }
                        if (height < minHeight)
                        {
                            structure.bottom = structure.top + minHeight;
                        }
                        break;

                    // Bottom right corner.
                    case NativeMethods.SizingWindowSide.BottomRight:
                        if (width < minWidth)
                        {
                            structure.right = structure.left + minWidth;
                        }
                        if (height < minHeight)
                        {
                            structure.bottom = structure.top + minHeight;
                        }
                        break;

                    // Top left corner.
                    case NativeMethods.SizingWindowSide.TopLeft:
                        if (width < minWidth)
                        {
                            structure.left = structure.right - minWidth;
                        }
                        if (height < minHeight)
                        {
                            structure.top = structure.bottom - minHeight;
                        }
                        break;

                    // Top right corner.
                    case NativeMethods.SizingWindowSide.TopRight:
                        if (width < minWidth)
                        {
                            structure.right = structure.left + minWidth;
                        }
                        if (height < minHeight)
                        {
                            structure.top = structure.bottom - minHeight;
                        }
                        break;
                }
                Marshal.StructureToPtr(structure, lParam, true);
            }

            // Always reports the message handled, whether or not the rectangle changed.
            return true;
        }

        private bool WmNcHitTest(IntPtr lParam, out IntPtr result)
        {
            // For WM_NCHITTEST, lParam packs the cursor's screen position as signed 16-bit words,
            // so positions on a monitor to the left of or above the primary one stay negative.
            int x = NativeMethods.SignedLOWORD(lParam);
            int y = NativeMethods.SignedHIWORD(lParam);
            // The point is converted to window-relative device pixels and then to WPF units, so it
            // can be compared with the layout of the grip elements.
            NativeMethods.POINT point = this.GetPointRelativeToWindow(x, y);
            System.Windows.Point logicalUnits = this.DeviceToLogicalUnits(new System.Windows.Point((double)point.x, (double)point.y));

            // Corners are tested before edges, so where a corner grip overlaps an edge grip the
            // window resizes diagonally. Under RightToLeft, the corner codes are swapped left for
            // right; edge codes are returned unchanged.
            if (this.IsPointWithExtent(logicalUnits, this.topLeftGripper))
            {
                if (this.FlowDirection == System.Windows.FlowDirection.LeftToRight)
                {
                    result = (IntPtr)NativeMethods.HTTOPLEFT;
                }
                else
                {
                    result = (IntPtr)NativeMethods.HTTOPRIGHT;
                }

                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.topRightGripper))
            {
                if (this.FlowDirection == System.Windows.FlowDirection.LeftToRight)
                {
                    result = (IntPtr)NativeMethods.HTTOPRIGHT;
                }
                else
                {
                    result = (IntPtr)NativeMethods.HTTOPLEFT;
                }

                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.bottomLeftGripper))
            {
                if (this.FlowDirection == System.Windows.FlowDirection.LeftToRight)
                {
                    result = (IntPtr)NativeMethods.HTBOTTOMLEFT;
                }
                else
                {
                    result = (IntPtr)NativeMethods.HTBOTTOMRIGHT;
                }

                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.bottomRightGripper))
            {
                if (this.FlowDirection == System.Windows.FlowDirection.LeftToRight)
                {
                    result = (IntPtr)NativeMethods.HTBOTTOMRIGHT;
                }
                else
                {
                    result = (IntPtr)NativeMethods.HTBOTTOMLEFT;
                }

                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.topGripper))
            {
                result = (IntPtr)NativeMethods.HTTOP;
                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.bottomGripper))
            {
                result = (IntPtr)NativeMethods.HTBOTTOM;
                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.leftGripper))
            {
                result = (IntPtr)NativeMethods.HTLEFT;
                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.rightGripper))
            {
                result = (IntPtr)NativeMethods.HTRIGHT;
                return true;
            }
            if (this.IsPointWithExtent(logicalUnits, this.windowIcon))
            {
                // HTSYSMENU
                result = (IntPtr)3;
                return true;
            }
            // Returning zero with false lets the message fall through to normal processing.
            result = IntPtr.Zero;
            return false;
        }

        [System.Security.SecurityCritical]
        public bool IsDisposed()
        {
            // Relies on OnSourceInitialized having run; a zero handle means the native window is
            // gone.
            return this.currentHwndSource.Handle == IntPtr.Zero;
        }

        public bool IsPointWithExtent(Point point, FrameworkElement element)
        {
            // A template part that was not found never matches.
            if (element == null)
            {
                return false;
            }

            // Get the x and y coordinate relative to the element, within the client area of the window.
            GeneralTransform transform = this.TransformToDescendant(element);

            // If no transform is available, the window coordinates are used unchanged.
            Point relativePoint = point;

            if (transform != null)
            {
                // Transform the window coordinate to the element coordinate.
                if (!transform.TryTransform(point, out relativePoint))
                {
                    return false;
                }
            }

            // If the x and y coordinates are within the bounds of the container element, we're good.
            if (relativePoint.X < 0d || relativePoint.Y < 0d ||
                relativePoint.X > element.RenderSize.Width ||
                relativePoint.Y > element.RenderSize.Height)
            {
                return false;
            }

            // The edges count as inside: for a 5x5 grip, (0,0) and (5,5) match, while (5.1,2) does
            // not.
            return true;
        }

        /// <summary>
        /// Get the origin of the windows client area in screen coordinates.
        /// </summary>
        /// <returns>The point in screen coordinates, in device units.</returns>
        [System.Security.SecurityCritical]
        private NativeMethods.POINT GetWindowScreenLocation(System.Windows.FlowDirection flowDirection)
        {
            // In LeftToRight the client origin is the client area's top-left corner, (0,0) in
            // client coordinates.
            NativeMethods.POINT pt = new NativeMethods.POINT(0, 0);

            if (flowDirection == System.Windows.FlowDirection.RightToLeft)
            {
                // In RTL the origin is the top right of the client area.
                NativeMethods.RECT clientRect = new NativeMethods.RECT(0, 0, 0, 0);
                NativeMethods.GetClientRect(new System.Runtime.InteropServices.HandleRef(this, this.currentHwndSource.Handle), ref clientRect);
                pt.x = clientRect.right;
                pt.y = clientRect.top;
            }

            NativeMethods.ClientToScreen(new System.Runtime.InteropServices.HandleRef(this, this.currentHwndSource.Handle), pt);

            // pt is now in actual device pixels.
            return pt;
        }

        /// <summary>
        /// Calculate the point relative to the window's client area from an screen coordinate in device units.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <returns>Device pixels relative to top left of window.</returns>
        [System.Security.SecuritySafeCritical]
        [System.Security.SecurityCritical]
        internal NativeMethods.POINT GetPointRelativeToWindow(int x, int y)
        {
            NativeMethods.POINT windowScreenLocation = this.GetWindowScreenLocation(this.FlowDirection);

            // Example: a cursor at screen x 1250 with the client origin at 1000 gives 250.
            return new NativeMethods.POINT(x - windowScreenLocation.x, y - windowScreenLocation.y);
        }

        /// <summary>
        /// Convert device points to logical units, which are device independent values used by WPF.
        /// </summary>
        /// <param name="ptDeviceUnits">Points in device units.</param>
        /// <returns>Values in device independent units.</returns>
        [System.Security.SecuritySafeCritical]
        [System.Security.SecurityCritical]
        internal System.Windows.Point DeviceToLogicalUnits(System.Windows.Point ptDeviceUnits)
        {
            // TransformFromDevice removes the DPI scale: at 150% scaling, 300 device pixels become
            // 200 WPF units.
            return this.currentHwndSource.CompositionTarget.TransformFromDevice.Transform(ptDeviceUnits);
        }

        private void UpdateAvailableGames()
        {
            // Games can be updated only for a selected document that has a tab; on the community
            // view nothing happens.
            if (MainTabs.SelectedItem != null && DocumentManager.TheDocument != null && DocumentManager.TheDocument.CurrentTab != null)
            {
                DocumentManager.TheDocument.CurrentTab.UpdateAvailableGames();
            }
        }

        #endregion

        #region USB Insert/Removal Code

        /// <summary>
        /// Private events raised from WinProc on device arrival and removal; listeners subscribe
        /// through AttachDeviceChangeListener.
        /// </summary>
        private event WmDeviceEventHandler UsbDeviceInserted;

        private event WmDeviceEventHandler UsbDeviceRemoved;

        private void InvokeUsbDeviceInserted(WmDeviceChangeEventArgs args)
        {
            // The null check covers the case with no subscribers, when the event field is null.
            if (this.UsbDeviceInserted != null)
            {
                this.UsbDeviceInserted(this, args);
            }
        }

        private void InvokeUsbDeviceRemoved(WmDeviceChangeEventArgs args)
        {
            if (this.UsbDeviceRemoved != null)
            {
                this.UsbDeviceRemoved(this, args);
            }
        }

        public void AttachDeviceChangeListener(IWmDeviceChangeListener listener)
        {
            // Each listener is subscribed to both events as a pair.
            this.UsbDeviceInserted += new WmDeviceEventHandler(listener.OnWmDeviceChangeInserted);
            this.UsbDeviceRemoved += new WmDeviceEventHandler(listener.OnWmDeviceChangeRemoved);
        }

        public void DetachDeviceChangeListener(IWmDeviceChangeListener listener)
        {
            // Removal works with newly created delegates because delegates compare equal when they
            // wrap the same method on the same target. Removing a listener that was never attached
            // has no effect.
            this.UsbDeviceInserted -= new WmDeviceEventHandler(listener.OnWmDeviceChangeInserted);
            this.UsbDeviceRemoved -= new WmDeviceEventHandler(listener.OnWmDeviceChangeRemoved);
        }

        public void DetachDeviceChangeListeners()
        {
            // Drops every attached listener from both events at once.
            this.UsbDeviceInserted = null;
            this.UsbDeviceRemoved = null;
        }

        #endregion
    }
}
