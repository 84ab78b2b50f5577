/*
 * Provides the WPF editor for a single flat list of items bound to Items. The host sets the
 * setter-only properties, then calls Initialize, which wires the add and paste buttons and keeps
 * IsAddAllowed in step with the item count. Adding goes through RetreiveData, then a history step,
 * then ContentData.AddItem, so new items come from the data object itself. The paste button's
 * visibility and label follow the clipboard manager's item count.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Clipboard;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    public partial class SingleEditor : ISingleEditor
    {
        public SingleEditor()
        {
        }

        #region dependency properties
        /// <summary>
        /// Declared with new to hide an inherited member of the same name; it is recomputed from
        /// CanAddItem(0) on every change to Items.
        /// </summary>
        public new static readonly DependencyProperty IsAddAllowedProperty = DependencyProperty.Register("IsAddAllowed", typeof(bool), typeof(SingleEditor), new FrameworkPropertyMetadata(true, null, null));

        public bool IsAddAllowed { get { return (bool)GetValue(IsAddAllowedProperty); } set { SetValue(IsAddAllowedProperty, value); } }
        #endregion

        #region properties
        public ObservableList<Item> Items { private get; set; }
        public int MaxItemCount { private get; set; }
        public string Title { private get; set; }
        public string AddItemLabel { private get; set; }
        public IndexEnum IndexType { private get; set; }
        public EntryModeEnum EntryMode { private get; set; }
        #endregion

        #region public functions
        public override void Initialize()
        {
            // Rejects any content data that is not SingleData before any UI is built.
            if (!(ContentData is SingleData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;
            InitializeComponent();

            InitializeEditor(new ListEditor(ItemsList, Items, EntryMode));

            if (string.IsNullOrWhiteSpace(Title))
            {
                TitleTextblock.Visibility = Visibility.Collapsed;
            }
            else
            {
                TitleTextblock.Visibility = Visibility.Visible;
                TitleTextblock.Text = Title;
            }

            AddButton.Tag = AddItemLabel;
            AddButton.Click += (sender, e) => AddItem();
            // The paste button passes true to PasteItems, which is the only paste route this
            // editor wires up itself.
            PasteButton.Click += (sender, e) => PasteItems(true);

            Items.CollectionChanged += (sender, e) => IsAddAllowed = CanAddItem(0);

            UpdateItemLimits();
        }

        public override void UpdateItemLimits()
        {
            // Uses the same rule as CanAddItem; if MaxItemCount is never set, it stays 0 and the
            // button stays disabled.
            AddButton.IsEnabled = Items.Count < MaxItemCount;
        }
        #endregion

        #region editor functions
        protected override void UpdatePasteItemsButtons(bool clear)
        {
            // Passing clear hides the button even when the clipboard holds items.
            if (ClipboardManager.IsItemsAvailable && !clear)
            {
                // A single item gets its own label, while any other count fills {0} in the plural
                // label: 3 clipboard items produce that text with 3 in place of {0}.
                if (ClipboardManager.ItemCount == 1)
                {
                    PasteButton.Tag = MILATOR.Wordwall.Localization.Resources.ContentItemPaste;
                }
                else
                {
                    PasteButton.Tag = MILATOR.Wordwall.Localization.Resources.ContentItemsPaste.Replace("{0}", ClipboardManager.ItemCount.ToString());
                }

                PasteButton.Visibility = Visibility.Visible;
            }
            else
            {
                PasteButton.Visibility = Visibility.Collapsed;
            }
        }

        protected override bool CanAddItem(ListEditor listEditor)
        {
            // The listEditor argument is ignored, because this editor has only the one list.
            return Items.Count < MaxItemCount;
        }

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

            // have to do this first in case data is currently bad
            RetreiveData();

            ContentData.DoHistory();

            // The item is created by ContentData.AddItem rather than added here, and
            // SafeSetRenderer is then called on the item that comes back.
            var item = ContentData.AddItem();
            SafeSetRenderer(item, true);

            // Selection, scrolling and the achievements update happen only when select is true;
            // limits are refreshed either way.
            if (select)
            {
                SetSelection(Items, item);

                ItemsScroller.ScrollToBottom();

                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }
        #endregion
    }
}
