/*
 * Provides the WPF editor for grouped content: a list of group headers (Groups), each holding its
 * own list of items. The groups list is registered as list editor slot 0, and each group's item
 * list registers itself as slot group position + 1 when its ListBox loads. AddItem therefore reads
 * a slot index of 0 as "add a group" and any higher index as "add to that group". Per-group add
 * buttons are remembered as they load, so UpdateItemLimits can enable each one against
 * MaxItemsPerGroupCount. MaxGroupCount and IsGroupFixed limit the number of groups.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Toolbox.Converters;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    public partial class GroupEditor : IGroupEditor
    {
        #region fields
        /// <summary>
        /// Maps each group Item to the add-item button shown for it; it is filled by
        /// OnItemAddLoaded and read to enable buttons and to scroll to them.
        /// </summary>
        private readonly Dictionary<Item, Button> addButtonDictionary = new Dictionary<Item, Button>();
        #endregion

        public GroupEditor()
        {
        }

        #region dependency properties
        /// <summary>
        /// Bound flag recomputed from CanAddItem(0) whenever Groups changes; the handler is
        /// attached in AddGroup.
        /// </summary>
        public new static readonly DependencyProperty IsGroupAddAllowedProperty = DependencyProperty.Register("IsGroupAddAllowed", typeof(bool), typeof(GroupEditor), new FrameworkPropertyMetadata(true, null, null));

        public bool IsGroupAddAllowed { get { return (bool)GetValue(IsGroupAddAllowedProperty); } set { SetValue(IsGroupAddAllowedProperty, value); } }
        #endregion

        #region properties
        public bool IsGroupFixed { private get; set; }
        public string AddGroupLabel { private get; set; }
        public string AddItemLabel { private get; set; }
        public EntryModeEnum GroupEntryMode { private get; set; }
        public IndexEnum GroupIndexType { private get; set; }
        public int DefaultGroups { private get; set; }
        public ObservableList<Item> Groups { private get; set; }
        public EntryModeEnum ItemsEntryMode { private get; set; }
        public IndexEnum ItemsIndexType { private get; set; }
        public string Title { private get; set; }
        public int MaxGroupCount { private get; set; }
        public int MaxItemsPerGroupCount { private get; set; }

        // this is a format string
        public string DefaultHeader { private get; set; }

        #endregion

        public override bool IsDragAndDropAllowed
        {
            get
            {
                // Groups and items cannot be reordered by dragging in this editor.
                return false;
            }
        }

        #region public functions

        public override void Initialize()
        {
            if (!(ContentData is GroupData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;
            InitializeComponent();

            // Slot 0 is the groups list; per-group slots are added later by OnItemListLoaded.
            InitializeEditor(new ListEditor(EditGroupsList, Groups, GroupEntryMode));


            // Pads up to DefaultGroups without reading the boxes (retrieve false), since nothing
            // has been shown yet; with fixed groups AddGroup does nothing, so the loop stops when
            // a call adds no group.
            while (Groups.Count < DefaultGroups)
            {
                var countBefore = Groups.Count;
                AddGroup(false);
                if (Groups.Count == countBefore)
                {
                    break;
                }
            }

            // Selects the first group after padding, so the user starts on a group header.
            SetSelection(Groups, 0);

            // Unlike the other editors, only null hides the heading; an empty or blank Title still
            // shows the header.
            if (Title != null)
            {
                ItemsHeader.Visibility = Visibility.Visible;
                ItemsHeader.Text = Title;
            }
            else
            {
                ItemsHeader.Visibility = Visibility.Collapsed;
            }

            EditGroupsList.ItemsSource = Groups;

            UpdateItemLimits();
        }

        public override bool IsEnabledEditDelete
        {
            get
            {
                // can't delete anything if fixed data
                return !IsGroupFixed;
            }
        }

        public override void UpdateData()
        {
            // Clearing and then reassigning ItemsSource makes WPF rebuild every group container,
            // which fires the Loaded handlers again and re-registers the per-group list editors
            // and add buttons against the rebuilt list editors.
            EditGroupsList.ItemsSource = null;
            InitializeEditor(new ListEditor(EditGroupsList, Groups, GroupEntryMode));
            EditGroupsList.ItemsSource = Groups;

            UpdateItemLimits();

            EnsureDataNotBlank();
        }

        public override void UpdateItemLimits()
        {
            // Groups whose add button has not loaded yet have no dictionary entry and are skipped;
            // their button is first enabled or disabled on a later call.
            foreach (var item in Groups)
            {
                Button button;
                var hasFromCheck = addButtonDictionary.TryGetValue(item, out button);

                if (hasFromCheck)
                {
                    button.IsEnabled = item.Items.Count < MaxItemsPerGroupCount;
                }
            }
        }
        #endregion

        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            // CanAddItem returns false for a null editor, so the optional null default ends the
            // call here and no group or item is added.
            if (!CanAddItem(listEditor))
            {
                return;
            }

            // have to do this first in case data is currently bad
            RetreiveData();

            ContentData.DoHistory();

            // Slot 0 is the groups list, so adding there means adding a whole group.
            if (listEditor.Index == 0)
            {
                AddGroup(true);
                return;
            }

            // Guards a slot whose group no longer exists, since slot n maps to group n - 1.
            if (listEditor.Index > listEditors[0].Items.Count)
            {
                return;
            }

            WordwallApp.TheMainWindow.UpdateEditMenu();

            var item = new Item { Index = listEditor.Items.Count };
            listEditor.Items.Add(item);
            SafeSetRenderer(item, false);

            if (select)
            {
                SetSelection(listEditor.Items, item);

                Button addButton;
                // Slot n belongs to the group at position n - 1: slot 2 maps to the second group.
                var groupItem = listEditors[0].Items[listEditor.Index - 1];

                if (addButtonDictionary.TryGetValue(groupItem, out addButton))
                {
                    addButton.BringIntoView();
                }

                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }

        protected override bool CanAddItem(ListEditor listEditor)
        {
            // Group adds are limited by IsGroupFixed and MaxGroupCount; item adds are limited per
            // group by MaxItemsPerGroupCount.
            if (listEditor != null && listEditor.Index == 0)
            {
                return !IsGroupFixed && Groups.Count < MaxGroupCount;
            }

            return listEditor != null && listEditor.Items.Count < MaxItemsPerGroupCount;
        }

        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }

        #region event handlers

        private void AddGroup(bool retrieve)
        {
            // Fixed groups can never grow, which also ends the padding loop in Initialize.
            if (IsGroupFixed)
            {
                return;
            }

            if (!CanAddItem(0))
            {
                return;
            }

            // have to do this first in case data is currently bad
            if (retrieve)
            {
                RetreiveData();
            }

            ContentData.DoHistory();

            // The check comes after DoHistory, so a bad DefaultHeader throws once a history step
            // has already been recorded.
            if (DefaultHeader == null || !DefaultHeader.Contains("{0}"))
            {
                throw new InvalidOperationException("DefaultHeader parameter must contain {0}");
            }

            WordwallApp.TheMainWindow.UpdateEditMenu();

            var item = new Item
                {
                    Index = Groups.Count,
                    Text = string.Format(DefaultHeader, Groups.Count + 1)
                };
            // Every new group starts with one item at Index 0, so no group is ever created empty.
            var new1stItem = new Item {Index = 0};
            ContentBox.RegisterPreassignedSelectionMode(new1stItem, SelectionEnum.Browse); // to allow the SafeSetRenderer below to work
            item.Items.Add(new1stItem);

            Groups.Add(item);
            SafeSetRenderer(item, true);

            EditGroupsList.ScrollIntoView(item);
            SetSelection(Groups, item);

            // Attached on each successful AddGroup call rather than once in Initialize.
            Groups.CollectionChanged += (sender, e) => IsGroupAddAllowed = CanAddItem(0);

            DocumentManager.TheDocument.UpdateAchievements();
            UpdateItemLimits();
        }

        private void OnGroupAdd(object sender, RoutedEventArgs e)
        {
            AddGroup(true);

            var button = (Button)sender;
            var groupItem = button.DataContext as Item;

            // After the add, a button whose group is no longer the last is hidden. With a button
            // on group Index 2 and Groups growing to 4, 2 < 3 holds and the button collapses.
            if (groupItem.Index < Groups.Count - 1)
            {
                button.Visibility = Visibility.Collapsed;
            }
        }

        private void OnGroupHeaderLoaded(object sender, RoutedEventArgs e)
        {
            var headerBox = (HeaderBox)sender;
            // Focusing a group header clears any item selection, so edit commands do not act on
            // items while a header is being edited.
            headerBox.GotFocus += (a, b) => ClearSelection();
        }

        private void OnGroupButtonLoaded(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            var groupItem = button.DataContext as Item;

            // Only the button of the last group is made visible here; the buttons of earlier
            // groups keep the visibility they already have.
            if (groupItem.Index >= Groups.Count - 1)
            {
                button.Visibility = Visibility.Visible;
            }
        }

        private void OnItemAdd(object sender, RoutedEventArgs e)
        {
            var itemGroup = (Item)((Button)sender).DataContext;

            int index = Groups.FindIndex(i => itemGroup == i);

            // The index is shifted by one because slot 0 holds the groups list, not a group's
            // items.
            AddItem(index + 1, true);
        }

        private void OnItemAddLoaded(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            button.Tag = AddItemLabel;

            var item = button.DataContext as Item;

            // The indexer overwrites any earlier entry, so a container rebuilt after UpdateData
            // replaces the stale button.
            addButtonDictionary[item] = button;
        }

        private void OnItemListLoaded(object sender, RoutedEventArgs args)
        {
            var listBox = (ListBox)sender;
            var item = listBox.DataContext as Item;

            int index = Groups.FindIndex(i => i == item);

            // Registers this group's item list at slot index + 1, matching the mapping AddItem
            // uses.
            AddToEditor(index + 1, new ListEditor(listBox, Groups[index].Items, ItemsEntryMode));
        }
        #endregion
    }
}
