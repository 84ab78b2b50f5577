/*
 * Shows a set of adorner controls as the panel's only children and later takes them away. Adding
 * replaces every existing child and raises the appear event on each. Removing raises the disappear
 * event at once and schedules each child's removal through a ThreadManager dispatched to the main
 * thread.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Toolbox.Threading;
using S = System.Threading;

namespace MILATOR.Wordwall.View.Play.Panels
{
    public class AdornerPanel : PositionPanel
    {
        public void AddAdorner(IEnumerable<AdornerControl> adorners)
        {
            // Clearing first means each call shows only the latest set; an empty sequence just
            // empties the panel.
            if (Children.Count > 0)
            {
                Children.Clear();
            }

            foreach (var adorner in adorners)
            {
                Children.Add(adorner);
                adorner.SafeRaiseEvent(PositionControl.AppearOnScreenEvent);
            }
        }

        public void RemoveAdorner()
        {
            foreach (var adorner in Children)
            {
                var control = adorner as AdornerControl;

                //Remove after duration
                var removeClickedAdorner = new ThreadManager(ThreadEnum.DispatchToMain, 1000, 1, ThreadProtectionEnum.Page);
                removeClickedAdorner.Execute += (s2, e2) =>
                {
                    Children.Remove(control);
                };
                removeClickedAdorner.Start(S.ThreadPriority.Normal);

                control.SafeRaiseEvent(PositionControl.DisappearOffScreenEvent);
            }
        }
    }
}
