using System.Windows;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    /// <summary>
    /// An item box that dragged items can be dropped above or below (ContentDragLayer).
    /// </summary>
    public interface IItemDropTarget
    {
        /// <summary>
        /// The box's area in the coordinates of relativeTo, where the drop marker is drawn.
        /// </summary>
        Rect GetItemDropArea(FrameworkElement relativeTo);

        bool IsDragOverTopHalf { get; }

        bool IsDragOverBottomHalf { get; }
    }
}
