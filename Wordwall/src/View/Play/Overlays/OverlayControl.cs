using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Application.Sound;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.View.Play.Overlays
{
    /// <summary>
    /// An <see cref="OverlayControl"/> is any <see cref="UserControl"/> that
    /// appears above all other controls.
    /// </summary>
    public abstract class OverlayControl : UserControl
    {
        public EventHandler Completed;
        private bool isHiding;

        // used so that panels will not become visible again momentarily
        // once they are hidden. interaction with menuPanelLock is explained
        // in the method 'Show'.
        private static bool menuPanelLock = false;

        protected OverlayControl()
        {
            // Any key pressed while the overlay has focus closes it and is marked handled so it
            // goes no further.
            PreviewKeyDown += new KeyEventHandler((sender, e) =>
                {
                    Hide();
                    e.Handled = true;
                });

            isHiding = false;
        }

        public void Hide(bool fadeOut = true)
        {
            // ignore if hiding operations are still in progress
            if (isHiding)
            {
                return;
            }

            var overlayGrid = FindName("OverlayGrid") as UIElement;

            // The instant path leaves isHiding unset, so it can run again, and it needs both
            // OverlayGrid and a Completed handler.
            if (!fadeOut)
            {
                overlayGrid.Visibility = Visibility.Hidden;
                Completed(this, EventArgs.Empty);
                return;
            }

            isHiding = true;

            // if at all possible, animate the disappearance of the control
            if (overlayGrid != null)
            {
                SoundManager.GetInstance().Play(WordwallAppSounds.SwitchMenu, 1.0f, 0.5f);

                // Steps of 0.02 take about fifty ticks from fully visible to transparent.
                overlayGrid.Opacity = 1.0;

                double i = 1.0;

                var tm = new ThreadManager(ThreadEnum.DispatchToMain, 10, 50)
                {
                    Execute = (s, e) =>
                    {
                        i -= 0.02;
                        overlayGrid.Opacity = i;
                    },
                    Completed = (s2, e2) =>
                    {
                        // Completed is raised only after the fade finishes, so listeners see the
                        // grid already hidden.
                        overlayGrid.Visibility = Visibility.Hidden;
                        Completed(this, EventArgs.Empty);
                    }
                };

                tm.Start();
            }
        }

        public virtual void Show(bool fadeIn)
        {
            // block any messy attempts at showing menu panels
            // while other menu panels are still fading or inert
            for (int i = 0; i < 12; i++)
            {
                if (!menuPanelLock)
                {
                    break;
                }

                Thread.Sleep(50);
            }

            // The lock is released only when the fade-in completes, so without an OverlayGrid it
            // stays set and later calls wait the full 600 ms.
            menuPanelLock = true;

            // A new Show lets a later Hide run again even if an earlier fade-out was interrupted.
            isHiding = false;

            var overlayGrid = FindName("OverlayGrid") as UIElement;

            // if at all possible, animate the appearance of the control
            if (overlayGrid != null)
            {
                overlayGrid.Visibility = Visibility.Visible;
                overlayGrid.Opacity = 0.0;

                double i = 0.0;

                var tm = new ThreadManager(ThreadEnum.DispatchToMain, 10, 50)
                {
                    Execute = (s, e) =>
                    {
                        i += 0.02;
                        overlayGrid.Opacity = i;
                    },
                    Completed = (s, e) =>
                    {
                        menuPanelLock = false;
                    }
                };

                tm.Start();
            }
        }
    }
}
