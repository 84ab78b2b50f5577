/*
 * Edits one list of items plus a single yes/no choice that applies to the whole list, held in
 * CheckItem. The host sets the write-only properties, then calls Initialize. Initialize checks the
 * content type, binds the view to this editor and wires the add, paste and paired check buttons,
 * then shows the stored choice. The choice also selects which IndexType the view uses, one for
 * checked and another for unchecked. Additions go through AddItem, which keeps the list under
 * MaxItemCount and records a history step first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Application.Clipboard;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;


namespace MILATOR.Wordwall.View.Edit.Editors
{
    /// <summary>
    /// One main item type, plus a single checked/unchecked choice for the whole list
    /// </summary>
    public partial class SingleWithCheckEditor : ContentEditor, ISingleWithCheckEditor
    {
        #region Properties (Public)

        /// <summary>
        /// Write-only from outside; the host fills these before Initialize, which reads them.
        /// </summary>
        public ObservableList<Item> Items { private get; set; }
        public Item CheckItem { private get; set; }

        public int MaxItemCount { private get; set; }
        public string Title { private get; set; }
        public string ChecksTitle { private get; set; }
        public string CheckedText { private get; set; }
        public string UncheckedText { private get; set; }
        public string AddItemLabel { private get; set; }
        
        public IndexEnum IndexTypeWhenChecked { private get; set; }
        public IndexEnum IndexTypeWhenUnchecked { private get; set; }

        public EntryModeEnum EntryMode { private get; set; }

        #endregion


        #region Initialize

        public override void Initialize()
        {
            // Only SingleWithCheckData content is supported; any other type fails at once with
            // InvalidOperationException.
            if (!(ContentData is SingleWithCheckData))
            {
                throw new InvalidOperationException();
            }

            // Set before InitializeComponent so bindings in the markup resolve against this
            // editor, for example IsAddAllowed and IndexType.
            DataContext = this;

            InitializeComponent();

            ChecksTextblock.Text = ChecksTitle;
            CheckedTextblock.Text = CheckedText;
            UncheckedTextblock.Text = UncheckedText;

            InitializeEditor(new ListEditor(ItemsList, Items, EntryMode));
            AddButton.Tag = AddItemLabel;

            AddButton.Click += (sender, e) => AddItem();
            PasteButton.Click += (sender, e) => PasteItems(true);
            // Any change to the content items recomputes IsAddAllowed, which the view can bind to.
            ContentData.Items.CollectionChanged += (sender, e) => IsAddAllowed = CanAddItem(0);

            // Check and Uncheck act as a pair of radio buttons. Each click sets the shared
            // CheckItem, picks the matching index type and forces the other button to the opposite
            // state. It also stops the click from bubbling further and flags a major document
            // change.
            Check.Click += (s, e) =>
            {
                // IsChecked is a nullable bool, so a null state takes the unchecked branch.
                if (Check.IsChecked is true)
                {
                    CheckItem.IsChecked = true;
                    IndexType = IndexTypeWhenChecked;
                }
                else
                {
                    CheckItem.IsChecked = false;
                    IndexType = IndexTypeWhenUnchecked;
                }
                Uncheck.IsChecked = !Check.IsChecked;
                e.Handled = true;

                DocumentManager.TheDocument.SetMajorModification();
            };
            Uncheck.Click += (s, e) =>
            {
                if (Uncheck.IsChecked is true)
                {
                    CheckItem.IsChecked = false;
                    IndexType = IndexTypeWhenUnchecked;
                }
                else
                {
                    CheckItem.IsChecked = true;
                    IndexType = IndexTypeWhenChecked;
                }
                Check.IsChecked = !Uncheck.IsChecked;
                e.Handled = true;

                DocumentManager.TheDocument.SetMajorModification();
            };
            
            // Setting IsChecked in code does not raise Click, so this initial sync changes no data
            // and marks no modification.
            Check.IsChecked = CheckItem.IsChecked;
            Uncheck.IsChecked = !CheckItem.IsChecked;

            IndexType = CheckItem.IsChecked ? IndexTypeWhenChecked : IndexTypeWhenUnchecked;

            UpdateItemLimits();
            // Assumes the content has at least one item; that first item is registered to receive
            // focus.
            var focusItem = ContentData.Items[0];
            ContentBox.RegisterPreassignedFocus(focusItem);
        }
        #endregion Initialize
        #region Item Addition
        public override void UpdateItemLimits()
        {
            // The add button stays enabled only below the limit; with MaxItemCount 3, the third
            // item disables it.
            AddButton.IsEnabled = Items.Count < MaxItemCount;
        }
        protected override void UpdatePasteItemsButtons(bool clear)
        {
            // The paste button appears only when the clipboard holds items and clear is false;
            // otherwise it collapses.
            if (ClipboardManager.IsItemsAvailable && !clear)
            {
                if (ClipboardManager.ItemCount == 1)
                {
                    PasteButton.Tag = MILATOR.Wordwall.Localization.Resources.ContentItemPaste;
                }
                else
                {
                    // For several items the "{0}" placeholder gets the count, so 4 items put "4"
                    // into the label.
                    PasteButton.Tag = MILATOR.Wordwall.Localization.Resources.ContentItemsPaste.Replace("{0}", ClipboardManager.ItemCount.ToString());
                }
                PasteButton.Visibility = Visibility.Visible;
            }
            else
            {
                PasteButton.Visibility = Visibility.Collapsed;
            }
        }

        #region IsAddAllowed Property
        public bool IsAddAllowed
        {
            get { return (bool)GetValue(IsAddAllowedProperty); }
            set { SetValue(IsAddAllowedProperty, value); }
        }
        /// <summary>
        /// Defaults to true until the first collection change recomputes it.
        /// </summary>
        public static readonly DependencyProperty IsAddAllowedProperty =
            DependencyProperty.Register("IsAddAllowed", typeof(bool), typeof(SingleWithCheckEditor),
                new FrameworkPropertyMetadata(true, null, null));
        #endregion

        protected override bool CanAddItem(ListEditor listEditor)
        {
            return Items.Count < MaxItemCount;
        }
        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            // A call with no editor, as from the add button, targets the only list.
            if (listEditor == null)
            {
                listEditor = listEditors[0];
            }
            if (!CanAddItem(listEditor))
            {
                return;
            }

            // Data is gathered and a history step recorded before the item is added, so the
            // recorded state is the one without the new item.
            RetreiveData();

            ContentData.DoHistory();

            var item = ContentData.AddItem(0);
            SafeSetRenderer(item);

            if (select)
            {
                // A newly added item is selected and the list is scrolled to its end, where the
                // item appears.
                SetSelection(ContentData.Items, item);

                ItemsScroller.ScrollToBottom();
                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }
        #endregion

        public IndexEnum IndexType
        {
            get { return (IndexEnum)GetValue(IndexTypeProperty); }
            set { SetValue(IndexTypeProperty, value); }
        }


        /// <summary>
        /// Registered without metadata, so it holds the default IndexEnum value until Initialize
        /// sets it from CheckItem.
        /// </summary>
        public static readonly DependencyProperty IndexTypeProperty =
            DependencyProperty.Register("IndexType", typeof(IndexEnum), typeof(SingleWithCheckEditor));
    }
}
