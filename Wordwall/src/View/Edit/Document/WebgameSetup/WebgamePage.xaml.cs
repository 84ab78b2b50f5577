/*
 * Runs a web game session page. Construction either uses an existing session URL or starts a
 * worker that initialises WebgameManager, with Play disabled and the tools panel waiting until
 * that worker completes. Play starts the game through a dispatched ThreadManager. Changes to the
 * register's identities are pushed to the manager's name list. The network-options and retry
 * buttons refresh the panel through UpdateTools, which derives the URL text and the retry button's
 * visibility from manager state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Controls.Tabs;
using MILATOR.Wordwall.View.Edit.Document.Shared;
using MILATOR.Wordwall.View.Edit.Document.WordpadSetup;
using MILATOR.Wordwall.View.Edit.Main;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Edit.Document.WebgameSetup
{
    public partial class WebgamePage : UserControl
    {
        // public

        public PickNamesBox PickNames
        {
            get
            {
                // Null when the second side tab is not a PickNamesBox.
                return SideTabs.Box2 as PickNamesBox;
            }
        }

        // private

        private static bool hasShownPermissionsError;

        // constructor

        public WebgamePage()
        {
            InitializeComponent();

            // play events

            PlayButton.Click += delegate(object sender, RoutedEventArgs e)
            {
                // The checked state marks a start in progress; the threaded handler clears it once
                // Start returns.
                PlayButton.IsChecked = true;

                // thread play

                ThreadManager threadManager = new ThreadManager(ThreadEnum.DispatchToMain, 250);
                // The 250 is passed to ThreadManager along with ThreadEnum.DispatchToMain; the handler
                // touches PlayButton, so ThreadManager must run it where UI access is allowed.
                threadManager.Execute += delegate(object s2, ThreadEventArgs e2)
                {
                    Application.GameManager.Start();
                    PlayButton.IsChecked = false;
                };
                threadManager.Start();
            };

            // back button events

            BackButton.Click += delegate(object sender, RoutedEventArgs e)
            {
                // Back returns the document to the game stage.
                DocumentManager.TheDocument.CurrentStage = MainStageEnum.Game;
            };

            // users changes events

            ClassManager.Register.Identities.CollectionChanged += delegate(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // The whole identity list is resent on every collection change, whatever kind of
                // change it was.
                WebgameManager.EditNameList(ClassManager.Register.Identities);
            };

            // options connection

            WebgameTools.NetworkOptions.Click += delegate(object s, RoutedEventArgs e)
            {
                WebgameManager.ShowOptions();

                // Clearing the waiting state lets UpdateTools show the URL line again, and any
                // wait cursor is removed.
                WebgameTools.Waiting.IsWaiting = false;
                UpdateTools();
                Mouse.OverrideCursor = null;
            };
            WebgameTools.RetryConnection.Click += delegate(object s, RoutedEventArgs e)
            {
                // RestartSession runs inside this handler, so the wait cursor stays up for its
                // whole duration.
                Mouse.OverrideCursor = Cursors.Wait;

                WebgameManager.RestartSession();

                UpdateTools();
                Mouse.OverrideCursor = null;
            };

            // connect to url

            if (WebgameManager.HasUrl)
            {
                // A URL already exists, so no connection worker is started.
                PlayButton.IsEnabled = true;

                UpdateTools();
            }
            else
            {
                PlayButton.IsEnabled = false;

                // Waiting is set before UpdateTools so that the URL line starts collapsed.
                WebgameTools.Waiting.IsWaiting = true;
                UpdateTools();

                // connect thread

                ThreadManager threadManager = new ThreadManager(ThreadEnum.SingleWorker);
                threadManager.Execute += delegate(object s, ThreadEventArgs e)
                {
                    // Initialize runs on a SingleWorker thread, and Play stays disabled until
                    // Completed fires.
                    WebgameManager.Initialize();
                };                
                threadManager.Completed += delegate(object s, EventArgs e)
                {
                    WebgameTools.Waiting.IsWaiting = false;
                    UpdateTools();

                    PlayButton.IsEnabled = true;

                    // Local errors are reported only after initialisation has finished.
                    WebgameManager.ShowLocalErrors();
                };
                threadManager.Start();
            }

            // select session mode

            ClassManager.SetPlayerModeFromGame();
        }

        // methods

        private void UpdateTools()
        {
            // Local errors count only in local mode, so internet mode never shows retry for them.
            bool hasLocalErrors = WebgameManager.IsLocal && WebgameManager.HasLocalErrors;
            bool hasEmptyUrl = string.IsNullOrWhiteSpace(WebgameManager.DisplayUrl);

            WebgameTools.SessionUrl.Visibility = WebgameTools.Waiting.IsWaiting == true ? Visibility.Collapsed : Visibility.Visible;
            // A null or whitespace URL shows the connection error text instead.
            WebgameTools.SessionUrl.Text = hasEmptyUrl == true ?
                Localization.Resources.WebgameConnectionError : WebgameManager.DisplayUrl;

            // Example: a URL in local mode with local errors shows retry; the same URL in internet
            // mode hides it.
            WebgameTools.RetryConnection.Visibility = string.IsNullOrWhiteSpace(WebgameManager.DisplayUrl) || hasLocalErrors == true ?
                Visibility.Visible : Visibility.Collapsed;
        }
    }
}
