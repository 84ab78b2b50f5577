using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    /// <summary>
    /// A part of an item box that an image can be dragged onto (ContentDragLayer).
    /// </summary>
    public interface IImageDropTarget
    {
        /// <summary>
        /// The image being dragged over the target, shown as a preview; null when the drag leaves.
        /// </summary>
        ImageResource DragOverImage { set; }

        bool IsDragOver { get; }

        /// <summary>
        /// Takes the image; false when the target refuses it.
        /// </summary>
        bool DropImage(ImageResource image);

        /// <summary>
        /// Clears the image after it has been moved to another target.
        /// </summary>
        bool RemoveImage();
    }
}
