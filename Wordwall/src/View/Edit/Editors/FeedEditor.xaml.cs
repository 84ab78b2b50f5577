/*
 * Edits content that holds a single item, such as one news feed entry. Initialize checks the
 * content type, builds one text list over the content's items and shows the title and description
 * only when they have text. An item can be added only while the content has none, and delete and
 * sort are switched off, so the list keeps at most one entry.
 */
using System;
using System.Windows;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    /// <summary>
    /// Editor for one item (a news feed entry), shown under the template's title and
    /// description.
    /// </summary>
    public partial class FeedEditor : IFeedEditor
    {
        public FeedEditor()
        {
        }

        #region properties
        public Item SoloItem { private get; set; }
        public string Title { private get; set; }
        public string Description { private get; set; }
        public string TemplateName { private get; set; }
        #endregion

        #region public functions
        /// <summary>
        /// Throws unless ContentData is SoloData.
        /// </summary>
        public override void Initialize()
        {
            // Any other content type stops initialisation before a control is built.
            if (!(ContentData is SoloData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;
            InitializeComponent();

            // The solo item is the only item of the content, so the list shows just that item.
            InitializeEditor(new ListEditor(ItemsList, ContentData.Items, EntryModeEnum.Text));

            TitleTextblock.Text = Title;
            // Empty or whitespace text collapses the block, so no blank gap is left above the
            // list.
            TitleTextblock.Visibility = string.IsNullOrWhiteSpace(Title) ? Visibility.Collapsed : Visibility.Visible;
            DescriptionTextblock.Text = Description;
            DescriptionTextblock.Visibility = string.IsNullOrWhiteSpace(Description) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The item count is fixed at one, so there is no limit to update here.
        /// </summary>
        public override void UpdateItemLimits()
        {
        }

        /// <summary>
        /// Deleting is turned off so the single item can't be removed.
        /// </summary>
        public override bool IsEnabledEditDelete
        {
            get { return false; }
        }

        /// <summary>
        /// Sorting a one-item list would change nothing, so it is turned off.
        /// </summary>
        public override bool IsEnabledEditSort
        {
            get { return false; }
        }
        #endregion

        #region editor functions
        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }

        /// <summary>
        /// The content holds exactly one item.
        /// </summary>
        protected override bool CanAddItem(ListEditor listEditor)
        {
            // True only while the content has no item; once one exists, AddItem does nothing.
            return ContentData.Items.Count == 0;
        }

        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            if (listEditor == null)
            {
                // Without an editor given, the only list editor is used.
                listEditor = listEditors[0];
            }

            if (!CanAddItem(listEditor))
            {
                return;
            }

            var item = ContentData.AddItem();
            SafeSetRenderer(item, true);

            if (select)
            {
                // Selects the new item in the content's item list.
                SetSelection(ContentData.Items, item);
            }
        }
        #endregion
    }
}
