/*
 * Drives the Wordpad setup page: the Play and Back buttons, and an icon that shows the device's
 * status. On construction the page registers itself as a status listener and replays the current
 * status as a change from Disconnected, so the icon and tools start in step. Each status maps to
 * one of several shared images. While the status is Connected, a repeating callback alternates two
 * images until the status changes. Both buttons first retrieve and prune the names held in the
 * PickNamesBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Controls.Waiting;
using MILATOR.Wordwall.View.Edit.Document.EnterContent;
using MILATOR.Wordwall.View.Edit.Document.Shared;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Toolbox;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Edit.Document.WordpadSetup
{
	public partial class WordpadPage : UserControl, IWordpadStatusListener
    {
        #region Icons

        /// <summary>
        /// These images are static, so they load once and are shared by every instance of the page.
        /// </summary>
        private static BitmapImage radioError            = new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/radioError.png"));
        private static BitmapImage radioDisconnected     = new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/radioDisconnected.png"));
        private static BitmapImage radioActive           = new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/radioActive.png"));
        private static BitmapImage radioInitializing     = new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/radioInitializing.png"));
        private static BitmapImage radioSleep            = new BitmapImage(new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Wordpad/radioSleep.png"));

        /// <summary>
        /// Holds the image last set from a status change, so the method can skip a dispatch when
        /// nothing differs.
        /// </summary>
        private BitmapImage wordpadIconSource;

        #endregion

        /// <summary>
        /// The latest status, which the blinking callback reads to decide when to stop.
        /// </summary>
        private WordpadStatusEnum currentStatus;

        public WordpadPage()
        {
            InitializeComponent();

            PlayButton.Click += delegate {
                RetreiveAndPruneData();

                // The game starts only after the picked names have been saved.
                GameManager.Start();
            };

            BackButton.Click += delegate {
                RetreiveAndPruneData();
                // Back returns to the Game stage, the same stage that ContentPage's Next moves to.
                DocumentManager.TheDocument.CurrentStage = Main.MainStageEnum.Game;
            };

            // Connect
            WordwallApp.TheWordpadManager.AttachDeviceStatusListener(this);
            // The current status is replayed with oldStatus Disconnected and wasAvailable false,
            // so the icon and tools match the device immediately.
            this.OnWordpadStatusChanged(WordwallApp.TheWordpadManager.Device, WordpadStatusEnum.Disconnected, WordwallApp.TheWordpadManager.Status, false, WordwallApp.TheWordpadManager.IsAvailable);

            ClassManager.SetPlayerModeFromGame ();
        }

        // Shortcuts
        public PickNamesBox PickNames
        {
            // The as cast yields null when Box2 is some other type, so the two methods below rely
            // on Box2 being a PickNamesBox.
            get { return this.SideTabs.Box2 as PickNamesBox; }
        }

        public void RetreiveData ()
        {
			this.PickNames.RetreiveData ();
		}

		public void RetreiveAndPruneData ()
		{
			this.PickNames.RetreiveAndPruneData ();
		}

        public void OnWordpadStatusChanged(WordpadDevice device, WordpadStatusEnum oldStatus, WordpadStatusEnum newStatus, bool wasAvailable, bool isAvailable)
        {
            // The status is stored first so that a blinking callback started earlier sees the
            // change on its next tick.
            currentStatus = newStatus;
            this.WordpadTools.OnDeviceStatusChanged(newStatus);

            BitmapImage newSource = null;

            // A status not listed here leaves newSource null. If that differs from the cached
            // image, the icon is cleared.
            switch (newStatus)
            {
                case WordpadStatusEnum.Active  :
                    newSource = radioActive;
                    break;
                case WordpadStatusEnum.Disconnected :
                    newSource = radioDisconnected;
                    break;
                case WordpadStatusEnum.Error :
                case WordpadStatusEnum.TimedOut :
                    newSource = radioError;
                    break;
                case WordpadStatusEnum.Sleeping :
                    newSource = radioSleep;
                    break;
                case WordpadStatusEnum.Connected :
                    newSource = radioInitializing;
                    break;
            }

            if (newStatus == WordpadStatusEnum.Connected)
            {
                // Each tick swaps the image by the parity of e.Index: index 0 shows sleep, index 1
                // shows initializing, and so on.
                ThreadManager threadManager = new ThreadManager(ThreadEnum.DispatchToMain, 200, 100, Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page);
                threadManager.Execute += delegate(object s, ThreadEventArgs e)
                {
                    // The callback stops itself on the first tick after the status leaves
                    // Connected.
                    if (currentStatus != WordpadStatusEnum.Connected)
                    {
                        ThreadManager manager = s as ThreadManager;
                        manager.Stop();
                    }
                    else
                    {
                        // The blinking writes the image directly without touching
                        // wordpadIconSource, so the cache still tracks the last image chosen by
                        // status.
                        WordpadIcon.Source = (e.Index % 2 == 0) ? radioSleep : radioInitializing;
                    }
                };
                threadManager.Start(System.Threading.ThreadPriority.Normal);
            }

            // The update goes through ThreadManager.DispatchToMain and is skipped when the mapped
            // image is the same one last set.
            if (newSource != wordpadIconSource)
            {
        	    ThreadManager.DispatchToMain (delegate
                {
                    // The cache and the icon are updated together in the same dispatched call.
                    this.WordpadIcon.Source = (wordpadIconSource = newSource);
                }, 
                System.Windows.Threading.DispatcherPriority.Normal);
            }
        }
	}
}
