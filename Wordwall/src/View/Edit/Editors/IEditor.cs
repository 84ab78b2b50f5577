using System.Collections.Generic;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Edit.Document.EnterContent;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    /// <summary>
    /// The control that the Edit menu, the drag layer and the item boxes talk to
    /// (WordwallApp.TheEditor): a content editor, or the pick-names box while names are edited.
    /// </summary>
    public interface IEditor
    {
        bool IsEnabledEditCopy { get; }
        bool IsEnabledEditCut { get; }
        bool IsEnabledEditPaste { get; }
        bool IsEnabledEditUndo { get; }
        bool IsEnabledEditRedo { get; }
        bool IsEnabledEditSwap { get; }
        bool IsEnabledEditSort { get; }
        bool IsEnabledEditDelete { get; }
        bool IsEnabledEditDeleteImage { get; }

        /// <summary>
        /// True when the Edit menu shows its extended entries (sort, renderer).
        /// </summary>
        bool IsExtendedMenu { get; }

        void OnEditCopy();
        void OnEditCut();
        void OnEditPaste();
        void OnEditUndo();
        void OnEditRedo();
        void OnEditSwap();
        void OnEditDelete();
        void OnEditDeleteImage();
        void OnEditSort(SortEnum sortMode);
        void OnEditChangeRenderer(RendererEnum renderer);

        /// <summary>
        /// Puts the image on the selection and returns the image it replaced.
        /// </summary>
        IImageResource OnEditImage(IImageResource image);

        void OnItemDrop(IItemDropTarget destinationTarget, bool isInTopHalf, List<Item> itemsToDrag);
        List<IItemDropTarget> GetItemDropTargets();
        List<IImageDropTarget> GetImageDropTargets();
        List<Item> GetSelectedItems();
        List<Visual> GetSelectedVisuals();
        void SelectContentBox(ContentBox box);
        void BindTextBox(RichSubitemBox textBox);
        void SearchForImage(string text);

        ContentDragLayer DragLayer { get; }
    }
}
