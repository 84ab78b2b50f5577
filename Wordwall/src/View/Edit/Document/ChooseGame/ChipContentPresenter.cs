/*
 * Passes the arranged size to ChipPanel content as both its ScreenSize and ObjectPanelSize before
 * normal arrangement, and leaves measuring to the base class.
 */
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.View.Play.Panels;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    class ChipContentPresenter : ContentPresenter
    {
        protected override Size MeasureOverride(Size constraint)
        {
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (Content is ChipPanel) {
                ChipPanel p = (ChipPanel)Content;
                // This runs before base.ArrangeOverride, so the panel already holds the new size
                // when the base arranges it.
                p.ScreenSize = p.ObjectPanelSize = arrangeSize;
            }

            return base.ArrangeOverride(arrangeSize);
        }
    }
}
