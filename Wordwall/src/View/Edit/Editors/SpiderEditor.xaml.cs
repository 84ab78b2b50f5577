using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    /// <summary>
    /// Editor for a spider diagram: a title item and a tree of items under it. The tree is shown
    /// as one list in depth-first order, each row indented by its depth; "Add item" adds a branch
    /// to the title and "Add sub-item" adds a child to the selected item.
    /// </summary>
    public partial class SpiderEditor : ISpiderEditor
    {
        /// <summary>
        /// Indent of each level below the first, in pixels.
        /// </summary>
        private const double IndentPerLevel = 24;

        /// <summary>
        /// The tree's items in depth-first order; the list the ListBox shows.
        /// </summary>
        private readonly ObservableList<Item> rows = new ObservableList<Item>();

        /// <summary>
        /// The depth of each row: 1 for a branch of the title.
        /// </summary>
        private readonly Dictionary<Item, int> depths = new Dictionary<Item, int>();

        public SpiderEditor()
        {
        }

        #region properties
        public Item TitleItem { private get; set; }
        public ObservableList<Item> Items { private get; set; }
        public int MaxTotalItemCount { private get; set; }
        public int MaxMaximumNesting { private get; set; }
        public int MaxSiblings { private get; set; }
        public IndexEnum IndexType { private get; set; }
        public EntryModeEnum EntryMode { private get; set; }
        #endregion

        private TreeData Data
        {
            get { return (TreeData)ContentData; }
        }

        #region public functions
        /// <summary>
        /// Throws unless ContentData is TreeData.
        /// </summary>
        public override void Initialize()
        {
            if (!(ContentData is TreeData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;
            InitializeComponent();

            TitleBox.DataContext = TitleItem;

            BuildRows();
            InitializeEditor(new ListEditor(ItemsList, rows, EntryMode));

            AddButton.Click += (sender, e) => AddItem();
            AddChildButton.Click += (sender, e) => AddChildItem();

            UpdateItemLimits();
        }

        public override void RetreiveData()
        {
            base.RetreiveData();
            TitleBox.RetrieveData();
        }

        /// <summary>
        /// Undo, redo and deletes change the tree, so the rows are built again from it first.
        /// </summary>
        public override void UpdateData()
        {
            BuildRows();
            base.UpdateData();
        }

        public override void UpdateItemLimits()
        {
            AddButton.IsEnabled = CanAddItem(0);
            AddChildButton.IsEnabled = CanAddChildItem(GetSelectedItems().FirstOrDefault());
        }

        public override void OnEditDelete()
        {
            List<Item> selectedItems = GetSelectedItems();
            if (selectedItems == null || selectedItems.Count == 0)
            {
                return;
            }

            RetreiveData();
            ContentData.DoHistory();
            foreach (Item item in selectedItems)
            {
                RemoveFromTree(item);
            }

            AfterTreeChange();
        }

        public override bool IsDragAndDropAllowed
        {
            get { return false; }
        }

        public override bool IsEnabledEditSort
        {
            get { return false; }
        }

        public override bool IsEnabledEditCut
        {
            get { return false; }
        }
        #endregion

        #region editor functions
        private void BuildRows()
        {
            rows.Clear();
            depths.Clear();
            AddRows(Items, 1);
        }

        private void AddRows(IEnumerable<Item> items, int depth)
        {
            foreach (Item item in items)
            {
                rows.Add(item);
                depths[item] = depth;
                AddRows(item.Items, depth + 1);
            }
        }

        private void OnRowLoaded(object sender, RoutedEventArgs e)
        {
            var row = (FrameworkElement)sender;
            var item = row.DataContext as Item;
            int depth;
            if (item != null && depths.TryGetValue(item, out depth))
            {
                row.Margin = new Thickness((depth - 1) * IndentPerLevel, 0, 0, 0);
            }
        }

        /// <summary>
        /// Delete or Backspace in an empty row removes that item and everything under it.
        /// </summary>
        private void OnBranchDelete(object sender, EventArgs e)
        {
            Item item = GetItemFromContentBox(sender);
            if (item == null)
            {
                return;
            }

            RetreiveData();
            ContentData.DoHistory();
            RemoveFromTree(item);
            AfterTreeChange();
        }

        private void RemoveFromTree(Item item)
        {
            Item parent = Data.FindParent(item);
            if (parent != null)
            {
                parent.Items.Remove(item);
            }
        }

        private void AfterTreeChange()
        {
            ContentData.UpdateIndices();
            UpdateData();
            EnsureDataNotBlank();
            SetSelection(rows, 0);
            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();
        }

        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }

        /// <summary>
        /// Items are counted over the whole tree, not per branch.
        /// </summary>
        protected override bool CanAddItem(ListEditor listEditor)
        {
            return rows.Count < MaxTotalItemCount && Items.Count < MaxSiblings;
        }

        private bool CanAddChildItem(Item parent)
        {
            int depth;
            return parent != null
                && depths.TryGetValue(parent, out depth)
                && depth < MaxMaximumNesting
                && parent.Items.Count < MaxSiblings
                && rows.Count < MaxTotalItemCount;
        }

        /// <summary>
        /// Adds a branch to the title.
        /// </summary>
        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            if (listEditor == null)
            {
                listEditor = listEditors[0];
            }

            if (!CanAddItem(listEditor))
            {
                return;
            }

            RetreiveData();
            ContentData.DoHistory();
            Item item = Data.AddChildItem(TitleItem);
            AfterAdd(item, select);
        }

        private void AddChildItem()
        {
            Item parent = GetSelectedItems().FirstOrDefault();
            if (!CanAddChildItem(parent))
            {
                return;
            }

            RetreiveData();
            ContentData.DoHistory();
            Item item = Data.AddChildItem(parent);
            AfterAdd(item, true);
        }

        private void AfterAdd(Item item, bool select)
        {
            BuildRows();
            UpdateData();

            if (select)
            {
                SetSelection(rows, item);
                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }

        /// <summary>
        /// Pasted lines would not know where they belong in the tree.
        /// </summary>
        protected override void PasteListText()
        {
            ShowPasteGridError();
        }
        #endregion
    }
}
