/*
 * Edits two parallel item lists side by side, each with its own title, add label, limit, index
 * type, entry mode and toolbar, all supplied by the host before Initialize. The two ListEditors
 * are created in a fixed order. Their Index, 0 or 1, is how the other methods map a list back to
 * its items, limit, scroller and entry mode. Besides adding items to each list, the editor can
 * swap the contents of the two lists after recording a history step. It refuses the swap with a
 * message when the entry modes do not allow it.
 */
using System;
using System.Collections.Generic;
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
using MILATOR.Wordwall.View.Edit.Controls;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.Application.Clipboard;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Edit.Popup;



namespace MILATOR.Wordwall.View.Edit.Editors 
{
    public partial class TwinEditor : ContentEditor, ITwinEditor
    {
        #region Properties (Public)

        public ObservableList<Item> Items1 { private get; set; }
        public ObservableList<Item> Items2 { private get; set; }

        public int MaxItemCount1 { private get; set; }
        public int MaxItemCount2 { private get; set; }
        public string Title1 { private get; set; }
        public string Title2 { private get; set; }
        public string AddItemLabel1 { private get; set; }
        public string AddItemLabel2 { private get; set; }

        public IndexEnum IndexType1 { private get; set; }
        public IndexEnum IndexType2 { private get; set; }

        public EntryModeEnum EntryMode1 { private get; set; }
        public EntryModeEnum EntryMode2 { private get; set; }

        /// <summary>
        /// These types are handed to EditorBuilder.CreateToolbar during Initialize to build each
        /// list's toolbar.
        /// </summary>
        public Type Toolbar1 { private get; set; }
        public Type Toolbar2 { private get; set; }
        #endregion


        #region Initialize
        public override void Initialize()
        {
            // Only TwinData content is supported; anything else throws InvalidOperationException.
            if (!(ContentData is TwinData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;

            InitializeComponent();

            Toolbar1Container.Content = EditorBuilder.CreateToolbar(this, Toolbar1);
            Toolbar2Container.Content = EditorBuilder.CreateToolbar(this, Toolbar2);

            // Order matters: the first editor becomes index 0 over Items1 and the second becomes
            // index 1 over Items2.
            InitializeEditor(new ListEditor(ItemsList1, Items1, EntryMode1),
                             new ListEditor(ItemsList2, Items2, EntryMode2));
            TitleTextblock1.Text = Title1;
            TitleTextblock2.Text = Title2;
            AddButton1.Tag = AddItemLabel1;
            AddButton2.Tag = AddItemLabel2;

            AddButton1.Click += (sender, e) => AddItem(0);
            AddButton2.Click += (sender, e) => AddItem(1);

            // Starts with the first item of the first list selected, which assumes that list is
            // not empty.
            SetSelection(ContentData.Items[0].Items, 0);

            // Each list recomputes only its own IsAddAllowed flag when it changes.
            Items1.CollectionChanged += (sender, e) => IsAddAllowed1 = CanAddItem(0);
            Items2.CollectionChanged += (sender, e) => IsAddAllowed2 = CanAddItem(1);

            UpdateItemLimits();
        }

        public override void UpdateItemLimits()
        {
            // Each add button depends only on its own list and limit, so a full first list leaves
            // the second button enabled.
            AddButton1.IsEnabled = Items1.Count < MaxItemCount1;
            AddButton2.IsEnabled = Items2.Count < MaxItemCount2;
        }
        #endregion Initialize

        #region Edit Swap Support
        public override bool IsEnabledEditSwap
        {
            get { return true; }
        }

        protected override bool IsEntryModeCompatibleWith(System.Collections.Generic.IEnumerable<Item> sourceItems, Item targetItem)
        {
            // The target's parent list decides which entry mode the incoming items must fit: index
            // 0 uses EntryMode1, any other index uses EntryMode2.
            var n = GetParentItemListIndex(targetItem);
            if (n == 0)
            {
                return EntryModeHelper.IsCompatibleWith(EntryMode1, sourceItems);
            }
            else
            {
                return EntryModeHelper.IsCompatibleWith(EntryMode2, sourceItems);
            }
        }

        public override void OnEditSwap()
        {
            RetreiveData();

            // A refused swap shows a stop message and returns before the history step, so nothing
            // is recorded.
            if (!((TwinData)ContentData).IsSwapAllowed(EntryMode1, EntryMode2))
            {
                WordwallApp.ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageSwapErrorHeading,
                                        MILATOR.Wordwall.Localization.Resources.MessageSwapErrorBody,
                                        MessageEnum.Stop);
                return;
            }

            ContentData.DoHistory();

            // ToArray captures the selection before the swap, so the same items can be refocused
            // and reselected after the swap and UpdateData.
            var selectedItems = GetSelectedItems().ToArray();

            ((TwinData)ContentData).Swap();
            UpdateData();

            if (selectedItems.Any())
            {
                // Focus goes to the first selected item. It is registered with ContentBox and also
                // applied directly when that item's box is found.
                var cb = GetContentBoxFromItem(selectedItems.First());
                ContentBox.RegisterPreassignedFocus(selectedItems.First());
                if (cb != null) cb.Focus();
            }

            SetSelection(selectedItems);
        }
        #endregion


        #region Item Addition
        /// <summary>
        /// Left empty, so this editor changes no paste button state.
        /// </summary>
        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }


        #region IsAddAllowed Property (1)
        public bool IsAddAllowed1
        {
            get { return (bool)GetValue(IsAddAllowed1Property); }
            set { SetValue(IsAddAllowed1Property, value); }
        }
        /// <summary>
        /// Both flags default to true and are recomputed by the CollectionChanged handlers set up
        /// in Initialize.
        /// </summary>
        public static readonly DependencyProperty IsAddAllowed1Property =
            DependencyProperty.Register("IsAddAllowed1", typeof(bool), typeof(TwinEditor),
                new FrameworkPropertyMetadata(true, null, null));
        #endregion
        #region IsAddAllowed Property (2)
        public bool IsAddAllowed2
        {
            get { return (bool)GetValue(IsAddAllowed2Property); }
            set { SetValue(IsAddAllowed2Property, value); }
        }
        public static readonly DependencyProperty IsAddAllowed2Property =
            DependencyProperty.Register("IsAddAllowed2", typeof(bool), typeof(TwinEditor),
                new FrameworkPropertyMetadata(true, null, null));
        #endregion

        protected override bool CanAddItem(ListEditor listEditor)
        {
            // Any index other than 0 or 1 cannot add, so the method returns false.
            if (listEditor.Index == 0)
            {
                return Items1.Count < MaxItemCount1;
            }
            else if (listEditor.Index == 1)
            {
                return Items2.Count < MaxItemCount2;
            }
            return false;
        }
        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            if (listEditor == null)
            {
                // With no editor given, the item goes to the first list.
                listEditor = listEditors[0];
            }
            if (!CanAddItem(listEditor))
            {
                return;
            }

            RetreiveData();

            ContentData.DoHistory();

            // The list editor's index tells ContentData which of the two lists receives the new
            // item.
            var item = ContentData.AddItem(listEditor.Index);
            SafeSetRenderer(item);

            if (select)
            {
                SetSelection(listEditor.Items, item);

                // Only the list that received the item is scrolled to its end.
                if (listEditor.Index == 0)
                {
                    ItemsScroller1.ScrollToBottom();
                }
                else
                {
                    ItemsScroller2.ScrollToBottom();
                }
                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }
        #endregion
    }
}
