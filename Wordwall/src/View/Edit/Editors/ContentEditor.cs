/*
 * Provides the shared base for content editors that show one or more item lists. Each list is
 * wrapped in a ListEditor that pairs a ListBox with the ObservableList of Items it displays.
 * Derived editors hand their lists to InitializeEditor, and the item boxes then report load,
 * focus, modify, delete and drop events back here. Those events update per-item selection modes,
 * the item-to-box map and item indices. Most edit-menu commands first pull pending box text into
 * the data with RetreiveData and record a history step on ContentData, then change items and
 * refresh indices, selection, the renderer tools and the preview. Selection is held on the boxes,
 * or preregistered on ContentBox for items with no loaded box, and listWithSelection records which
 * list currently holds it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Clipboard;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.View.Toolbox.Converters;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Edit.Document.EnterContent;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.View.Edit.Document;
using MILATOR.Wordwall.Toolbox.Xml;
using System.Windows.Input;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    public abstract class ContentEditor : UserControl, IEditor, IContentEditor
    {
        #region Construction

        /// <summary>
        /// Starts with isVirgin set, so the first item modification records a history step. The
        /// Loaded handler gives the first item of the first list the selection and focus. It does
        /// so only when no text box has been bound yet and that list has at least one item.
        /// </summary>
        protected ContentEditor()
        {
            isVirgin = true;

            Loaded += delegate(object sender, RoutedEventArgs e)
                {
                    if (boundTextBox == null)
                        if (listEditors != null)
                            if (listEditors.Count != 0)
                                if (listEditors[0].Items.Count != 0)
                                {
                                    ResetSelection();
                                }
                };
        }

        #endregion



        #region IEditor

        public abstract void Initialize();


        public ContentDragLayer DragLayer
        {
            get;
            set;
        }



        // UI must use this instead of accessing list editors directly.
        public bool CanAddItem(int editorIndex)
        {
            // Out-of-range indices, including negative ones, report false rather than throwing.
            // This lets PasteItems pass the -1 that GetParentItemListIndex returns for an item in
            // no list.
            if (editorIndex < 0 || editorIndex >= listEditors.Count)
                return false;

            return CanAddItem(listEditors[editorIndex]);
        }

        /// <summary>
        /// Each derived editor decides whether the given list may take one more item. PasteItems
        /// checks this before every insert and stops at the first refusal.
        /// </summary>
        protected abstract bool CanAddItem(ListEditor listEditor);

        /// <summary>
        /// The select flag lets bulk pastes add rows without moving focus. The list and grid pastes
        /// read the new row at the old count and treat an unchanged count as a refusal, so they
        /// expect a successful call to grow the list by one at its end.
        /// </summary>
        protected abstract void AddItem(ListEditor listEditor = null, bool select = true);

        public abstract void UpdateItemLimits();

        protected abstract void UpdatePasteItemsButtons(bool clear);

        /// <summary>
        /// Derived editors override this to false to turn off drag and drop. GetItemDropTargets and
        /// GetSelectedVisuals then return null, and OnItemDrop does nothing.
        /// </summary>
        public virtual bool IsDragAndDropAllowed
        {
            get { return true; }
        }

        public bool IsExtendedMenu
        {
            get { return true; }
        }

        #endregion

        #region Editors

        // Add the editors in the same order they appear left to right.
        // But if there are two parts to an editor, add the left before the
        // right; it will keep them in the right z-order.
        protected void InitializeEditor(params ListEditor[] newListEditors)
        {
            // The original array is kept so UpdateData can rebuild the editor from the same
            // ListEditor objects after undo, redo, delete or sort.
            recoveryListEditors = newListEditors;
            int index = 0;
            foreach (ListEditor listEditor in newListEditors)
            {
                listEditor.List.ItemsSource = listEditor.Items;
                // Index records each editor's position in the array, which matches its position in
                // listEditors built below.
                listEditor.Index = index++;
            }

            // The map is recreated empty on every call, including the calls from UpdateData. Boxes
            // re-add themselves through OnItemLoaded as they load. Until then
            // GetContentBoxFromItem returns null and selection falls back to the preassigned modes
            // on ContentBox.
            itemToContentBoxMap = new Dictionary<Item, ContentBox>();

            listEditors = new List<ListEditor>(newListEditors);

            // Runs after listEditors is assigned because it iterates that list and may call
            // AddItem on any list that is empty.
            EnsureDataNotBlank();
        }

        /// <summary>
        /// Replaces the editor at an existing slot or appends a new one. Only the append sets
        /// Index, so a replacement keeps whatever Index it already carried. Example: with three
        /// editors, index 1 replaces the second, while index 5 appends a fourth with Index 3.
        /// recoveryListEditors is left as it was, so a later UpdateData rebuilds from the array
        /// passed to InitializeEditor.
        /// </summary>
        protected void AddToEditor(int index, ListEditor listEditor)
        {
            if (index < listEditors.Count)
                listEditors[index] = listEditor;
            else
            {
                listEditor.Index = listEditors.Count;
                listEditors.Add(listEditor);
            }

            listEditor.List.ItemsSource = listEditor.Items;
        }

        /// <summary>
        /// Acts only when the current tab has at least one page child. If the ContentPage's first
        /// side box is a ContentSearchBox, it switches the side tabs to tab 1 when that box isn't
        /// already showing, then starts the image search there.
        /// </summary>
        public void SearchForImage(string text)
        {
            if (DocumentManager.TheDocument.CurrentTab.PageContainer.Children.Count > 0)
            {
                var contentPage = DocumentManager.TheDocument.CurrentTab.GetPage<ContentPage>();
                var box = contentPage.SideTabs.Box1 as ContentSearchBox;
                if (box != null)
                {
                    if (!contentPage.SideTabs.IsBox1)
                        contentPage.SideTabs.Select(1);

                    box.SearchForImage(text);
                }
            }
        }

        // Editing data can result in it becoming blank, so editor adds
        // blank rows as necessary.
        public virtual void EnsureDataNotBlank()
        {
            // Each empty list gets one new item, added with select true. Callers run this after
            // deletes, cuts, drops and rebuilds that can leave a list empty.
            foreach (ListEditor listEditor in listEditors)
                if (listEditor.Items.Count == 0)
                    AddItem(listEditor, true);
        }

        /// <summary>
        /// Gathers image drop targets from every loaded box, in list order and then item order.
        /// Items whose box has not loaded contribute nothing.
        /// </summary>
        public virtual List<IImageDropTarget> GetImageDropTargets()
        {
            List<IImageDropTarget> list = new List<IImageDropTarget>();

            foreach (ListEditor listEditor in listEditors)
            {
                foreach (Item item in listEditor.Items)
                {
                    ContentBox box = GetContentBoxFromItem(item);
                    if (box != null)
                        list.AddRange(box.GetImageDropTargets());
                }
            }

            return list;
        }

        /// <summary>
        /// Returns null rather than an empty list when drag and drop is off. Otherwise each loaded
        /// box is itself an item drop target.
        /// </summary>
        public List<IItemDropTarget> GetItemDropTargets()
        {
            if (!IsDragAndDropAllowed)
                return null;

            List<IItemDropTarget> list = new List<IItemDropTarget>();

            foreach (ListEditor listEditor in listEditors)
            {
                foreach (Item item in listEditor.Items)
                {
                    ContentBox box = GetContentBoxFromItem(item);
                    if (box != null)
                        list.Add(box);
                }
            }

            return list;
        }



        /// <summary>
        /// The box is passed to the active tools on every call, even when it is already bound.
        /// Switching to another box first commits the old one if it reports edits: its flag is
        /// cleared, every box's text is pulled into the data and a history step is recorded.
        /// </summary>
        public void BindTextBox(RichSubitemBox textBox)
        {
            ContentTools.ActiveTools.BindTextBox(textBox);

            if (boundTextBox == textBox)
                return;

            // Unbind the current text box by writing its content to data if it's different
            // from the existing data and if it's in edit mode.
            if (boundTextBox != null)
                if (boundTextBox.IsModified)
                {
                    boundTextBox.IsModified = false;
                    RetreiveData();
                    ContentData.DoHistory();
                    WordwallApp.TheMainWindow.UpdateEditMenu();
                }

            // The edit menu is refreshed after every switch because cut, copy, paste and
            // delete-image enablement all depend on boundTextBox.
            boundTextBox = textBox;

            WordwallApp.TheMainWindow.UpdateEditMenu();
        }



        /// <summary>
        /// Empty hook. The edit commands call it after changing items, so derived editors can
        /// redraw a preview.
        /// </summary>
        public virtual void UpdatePreview()
        {
        }

        public virtual void StopPreview()
        {
        }



        /// <summary>
        /// Selects the first item of the first list, replacing any selection in all lists, and
        /// focuses its box if that box is loaded. Does nothing when there are no lists or the first
        /// list is empty.
        /// </summary>
        public void ResetSelection()
        {
            if (listEditors == null || listEditors.Count == 0)
                return;

            ListEditor listEditor = listEditors[0];

            if (listEditor.Items.Count == 0)
                return;

            Item selectedItem = listEditor.Items[0];

            AddToSelection(selectedItem, AddModeEnum.Replace);

            ContentBox box = GetContentBoxFromItem(selectedItem);
            if (box != null)
                box.Focus();
        }

        /// <summary>
        /// Changes the selection only for boxes whose DataContext is an Item held in one of the
        /// lists.
        /// </summary>
        public void SelectContentBox(ContentBox box)
        {
            Item item = GetItemFromContentBox(box);
            if (item != null)
            {
                AddToSelection(item, AddModeEnum.Replace);
                box.Focus();
            }
        }

        protected void SetSelection(ListEditorItem item)
        {
            SetSelection(item.Editor.Items, item.ItemIndex);
        }

        /// <summary>
        /// Only this list is touched, so other lists keep their modes. The index is clamped into
        /// range: with three items, 7 becomes 2 and -1 becomes 0. The item whose stored Index
        /// equals it becomes Single and all others None, so the result relies on indices having
        /// been renumbered by UpdateIndices.
        /// </summary>
        protected void SetSelection(ObservableList<Item> itemList, int index)
        {
            if (itemList.Count == 0)
                return;

            if (index < 0)
                index = 0;

            if (index > itemList.Count - 1)
                index = itemList.Count - 1;

            foreach (Item item in itemList)
                if (item.Index == index)
                    SafeSetSelectionMode(item, SelectionEnum.Single);
                else
                    SafeSetSelectionMode(item, SelectionEnum.None);

            // Focus goes straight to the box when it is loaded and still bound to this item.
            // Otherwise the focus is registered on ContentBox as preassigned for the item.
            Item focusedItem = itemList[index];
            ContentBox box = GetContentBoxFromItem(focusedItem);
            if (box != null && box.DataContext == focusedItem)
                box.Focus();
            else
                ContentBox.RegisterPreassignedFocus(itemList[index]);

            UpdateItemLimits();
        }

        /// <summary>
        /// An item that is not in the given list changes no selection, but the renderer tools and
        /// item limits are still refreshed.
        /// </summary>
        protected void SetSelection(ObservableList<Item> itemList, Item item)
        {
            if (itemList == null || item == null)
                return;

            int index = itemList.IndexOf(item);
            if (index != -1)
                SetSelection(itemList, index);

            UpdateRenderer();
            UpdateItemLimits();
        }

        /// <summary>
        /// Looks up the list holding the item. An item in no list yields a null list, which makes
        /// the next overload return at once.
        /// </summary>
        protected void SetSelection(Item item)
        {
            if (item == null)
                return;

            ObservableList<Item> itemList = GetParentItemList(item);
            SetSelection(itemList, item);
        }

        /// <summary>
        /// A single item takes the single-item path, so it becomes Single and gets focus. Two or
        /// more items are marked Multi by membership in the array, without moving focus. Only items
        /// in the first item's list are considered; array entries from other lists are ignored.
        /// </summary>
        protected void SetSelection(Item[] items)
        {
            if (items == null || items.Length == 0)
                return;

            ObservableList<Item> itemList = GetParentItemList(items[0]);

            if (items.Length == 1)
            {
                SetSelection(itemList, items[0]);
                return;
            }
            else
            {
                ListBox listBox = GetParentListBox(items[0]);

                foreach (Item item in itemList)
                {
                    bool isInSelectionList = false;
                    foreach (Item selectedItem in items)
                        if (selectedItem == item)
                        {
                            isInSelectionList = true;
                            break;
                        }

                    if (isInSelectionList)
                        SafeSetSelectionMode(item, SelectionEnum.Multi);
                    else
                        SafeSetSelectionMode(item, SelectionEnum.None);
                }
            }

            UpdateItemLimits();
        }

        // The selection mode is different based on which modifier key is pressed. This is the same as Windows Explorer.
        // The default is to simply set the selection of the current item and deselect all others.
        enum AddModeEnum { Replace, AddItem, AddRange };
        /// <summary>
        /// Guarded by isSelectionChangedBlocked, which it also sets for its own run. Any call that
        /// re-enters while it runs, or while OnItemDrop is moving items, is ignored.
        /// </summary>
        private void AddToSelection(Item item, AddModeEnum addingMode)
        {
            if (isSelectionChangedBlocked)
                return;

            // An item that sits in no list leaves the selection unchanged.
            ObservableList<Item> itemList = GetParentItemList(item);
            ListBox listBox = GetParentListBox(item);

            if (itemList == null || listBox == null)
                return;

            isSelectionChangedBlocked = true;

            int index;
            int listIndex = 0;
            // Selection is confined to one list. Every item of the other lists is cleared, and
            // listWithSelection is set to the position of the item's list, which GetSelectedItems
            // and the selection count read.
            foreach (ListEditor listEditor in listEditors)
            {
                if (listEditor.Items != itemList)
                {
                    foreach (Item itemToClear in listEditor.Items)
                        if (itemToClear != item)
                            SafeSetSelectionMode(itemToClear, SelectionEnum.None);
                }
                else
                    listWithSelection = listIndex;

                listIndex++;
            }

            switch (addingMode)
            {
                // Plain click: the item becomes Single and every other item in its list becomes
                // None.
                case AddModeEnum.Replace:
                    foreach (Item listItem in itemList)
                        SafeSetSelectionMode(listItem, listItem == item ? SelectionEnum.Single : SelectionEnum.None);
                    break;

                // Toggles the item between None and the interim SingleOrMulti, then normalizes. If
                // nothing is left selected the item is set back to Single, so the last selected
                // item can't be toggled off. Otherwise every selected item becomes Multi when two
                // or more are selected, or Single when one is. Example: with A selected,
                // ctrl-click B gives a count of 2, so A and B become Multi; ctrl-click B again
                // gives 1, so A becomes Single.
                case AddModeEnum.AddItem:
                    SafeSetSelectionMode(item, SafeGetSelectionMode(item) == SelectionEnum.None ? SelectionEnum.SingleOrMulti : SelectionEnum.None);

                    index = GetSelectionCount(itemList);
                    if (index == 0)
                        SafeSetSelectionMode(item, SelectionEnum.Single);
                    else
                        foreach (Item itemToCheck in itemList)
                            if (SafeGetSelectionMode(itemToCheck) != SelectionEnum.None)
                                SafeSetSelectionMode(itemToCheck, index > 1 ? SelectionEnum.Multi : SelectionEnum.Single);

                    listBox.ScrollIntoView(item);
                    break;

                // The selection is counted before the clicked item is marked, so a shift-click
                // with nothing selected just selects that item. Otherwise the span from the lowest
                // to the highest selected Index, clicked item included, is filled with
                // SingleOrMulti and then normalized by the new count. Example: item 1 selected,
                // shift-click item 4 fills items 1 to 4, the count is 4, and all four become
                // Multi.
                case AddModeEnum.AddRange:
                    index = GetSelectionCount(itemList);

                    SafeSetSelectionMode(item, SelectionEnum.Single);

                    if (index != 0)
                    {
                        // The sentinels are always replaced, because the clicked item was just
                        // marked and so at least one item counts as selected.
                        int loIndex = Int32.MaxValue;
                        int hiIndex = Int32.MinValue;
                        foreach (Item itemToCheck in itemList)
                            if (SafeGetSelectionMode(itemToCheck) != SelectionEnum.None)
                            {
                                if (itemToCheck.Index < loIndex)
                                    loIndex = itemToCheck.Index;
                                if (itemToCheck.Index > hiIndex)
                                    hiIndex = itemToCheck.Index;
                            }

                        foreach (Item itemToCheck in itemList)
                            if (itemToCheck.Index >= loIndex && itemToCheck.Index <= hiIndex)
                                SafeSetSelectionMode(itemToCheck, SelectionEnum.SingleOrMulti);

                        index = GetSelectionCount(itemList);
                        foreach (Item itemToCheck in itemList)
                            if (SafeGetSelectionMode(itemToCheck) == SelectionEnum.SingleOrMulti)
                                SafeSetSelectionMode(itemToCheck, index > 1 ? SelectionEnum.Multi : SelectionEnum.Single);
                    }

                    listBox.ScrollIntoView(item);
                    break;
            }

            isSelectionChangedBlocked = false;
        }



        /// <summary>
        /// Pulls text from every loaded box into its item. Callers run this before a history step
        /// or a structural change, so the snapshot and the change include text still held in a box.
        /// </summary>
        public virtual void RetreiveData()
        {
            foreach (ListEditor listEditor in listEditors)
            {
                foreach (Item item in listEditor.Items)
                {
                    ContentBox box = GetContentBoxFromItem(item);
                    if (box != null)
                        box.RetrieveData();
                }
            }
        }

        /// <summary>
        /// Out-of-range editor indices are ignored silently.
        /// </summary>
        protected void AddItem(int editorIndex, bool select = true)
        {
            if (editorIndex < 0 || editorIndex >= listEditors.Count)
                return;

            AddItem(listEditors[editorIndex], select);
        }

        /// <summary>
        /// Does nothing until InitializeEditor and ContentData have both been set. It refreshes
        /// each ListBox's item view, then reruns InitializeEditor on the original array. That
        /// rebinds the sources, resets Index values, empties the item-to-box map and adds a blank
        /// row to any empty list.
        /// </summary>
        public virtual void UpdateData()
        {
            if (listEditors == null || recoveryListEditors == null || ContentData == null)
                return;

            foreach (ListEditor listEditor in listEditors)
                listEditor.List.Items.Refresh();

            InitializeEditor(recoveryListEditors);

            UpdateItemLimits();
        }

        /// <summary>
        /// The item must be in one of the lists, because the ListBox is looked up through it.
        /// </summary>
        protected void RefreshListContainingItem(Item item)
        {
            ListBox box = GetParentListBox(item);
            box.Items.Refresh();
            UpdateItemLimits();
        }

        /// <summary>
        /// Switches the current tab's ContentPage side tabs to tab 2, when a page and its side tabs
        /// exist.
        /// </summary>
        public void ShowImportedResources()
        {
            ContentPage page = DocumentManager.TheDocument.CurrentTab.GetPage<ContentPage>();
            if (page != null && page.SideTabs != null)
                page.SideTabs.Select(2);
        }

        /// <summary>
        /// Switches the current tab's ContentPage side tabs to tab 1, when a page and its side tabs
        /// exist.
        /// </summary>
        public void ShowSearchResources()
        {
            ContentPage page = DocumentManager.TheDocument.CurrentTab.GetPage<ContentPage>();
            if (page != null && page.SideTabs != null)
                page.SideTabs.Select(1);
        }

        #region Item Event Handlers

        /// <summary>
        /// Each box registers itself under its item when it loads, and a later load for the same
        /// item replaces the entry. This map is the only route from an item to its box.
        /// </summary>
        protected void OnItemLoaded(object sender, RoutedEventArgs e)
        {
            ContentBox box = (ContentBox)sender;
            Item item = GetItemFromContentBox(box);
            itemToContentBoxMap[item] = box;

            UpdateScrollBars();
        }

        /// <summary>
        /// Empty hook, called each time an item box loads.
        /// </summary>
        protected virtual void UpdateScrollBars()
        {
        }

        /// <summary>
        /// Every modification marks the document as changed. Only the first modification seen by
        /// this editor records a history step, because isVirgin is set back to true only in the
        /// constructor.
        /// </summary>
        protected void OnItemModified(object sender, EventArgs e)
        {
            SetModified();

            if (isVirgin)
            {
                isVirgin = false;
                ContentData.DoHistory();
                WordwallApp.TheMainWindow.UpdateEditMenu();
            }
        }

        /// <summary>
        /// Maps the modifier keys to an add mode. Each key test requires that key alone, so shift
        /// plus ctrl falls through to Replace.
        /// </summary>
        protected void OnItemFocussed(object sender, EventArgs e)
        {
            Item item = GetItemFromContentBox(sender);
            if (IsShiftPressed) // shift-click multi-selects
                AddToSelection(item, AddModeEnum.AddRange);
            else if (IsControlPressed) // ctrl-click toggles selection
                AddToSelection(item, AddModeEnum.AddItem);
            else
                AddToSelection(item, AddModeEnum.Replace);

            UpdateItemLimits();
            UpdateRenderer();
        }

        public void SetModified()
        {
            DocumentManager.TheDocument.SetMajorModification();
        }



        /// <summary>
        /// The default accepts any items at any target. Derived editors can reject a drop or an
        /// item paste whose items don't suit the target's list. OnItemDrop checks this before its
        /// history step, so a rejected drop records nothing.
        /// </summary>
        protected virtual bool IsEntryModeCompatibleWith(IEnumerable<Item> sourceItems, Item targetItem)
        {
            return true;
        }

        // Some lists, specifically simple ones, may not allow dragging items.
        public void OnItemDrop(IItemDropTarget destinationTarget, bool isInTopHalf, List<Item> itemsToDrag)
        {
            if (!IsDragAndDropAllowed)
                return;

            // Don't drag anything that's blank. It can happen if you drag too fast and try it.
            if (itemsToDrag == null || itemsToDrag.Count == 0)
            {
                return;
            }

            // Box text is committed before items move, so the moved items carry their latest text.
            RetreiveData();

            // The destination item comes from the drop target's DataContext. All dragged items are
            // removed from the list of the first dragged item.
            Item destinationItem = GetItemFromContentBox(destinationTarget);
            ObservableList<Item> sourceList = GetParentItemList(itemsToDrag[0]);
            ObservableList<Item> destinationList = GetParentItemList(destinationItem);

            if (!IsEntryModeCompatibleWith(itemsToDrag, destinationItem))
                return;

            // History is recorded only once the drop is known to go ahead.
            ContentData.DoHistory();
            WordwallApp.TheMainWindow.UpdateEditMenu();
            // Blocks AddToSelection while items are removed and re-inserted, so selection changes
            // during the move are ignored.
            isSelectionChangedBlocked = true;

            // I started off trying to perform the shuffle within the same list, but unless I like pain I need
            // to remove then re-add them as a bulk operation.
            foreach (Item itemToDrag in itemsToDrag)
                sourceList.Remove(itemToDrag);

            // Indices are renumbered after removal, so the destination's Index is its position
            // without the dragged items. Example: dragging item 1 onto the bottom half of item 3
            // in a five-item list. After removal item 3 has Index 2, so the insertion index is 3
            // and the dragged item lands just after it.
            UpdateIndices();

            int insertionIndex = destinationItem.Index;
            if (!isInTopHalf)
                ++insertionIndex;

            GetParentListBox(destinationItem);

            // Dragged items keep their relative order and go in one after another. Once the index
            // passes the end of the list they are appended.
            foreach (Item itemToDrag in itemsToDrag)
            {
                if (insertionIndex < destinationList.Count)
                    destinationList.Insert(insertionIndex, itemToDrag);
                else
                    destinationList.Add(itemToDrag);

                ++insertionIndex;
            }

            // The source list may now be empty if all of its items moved to another list.
            EnsureDataNotBlank();

            UpdateIndices();

            isSelectionChangedBlocked = false;
            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();

            // Selection is applied after the block is lifted, otherwise AddToSelection would
            // ignore it.
            SetSelection(itemsToDrag.ToArray());
        }



        /// <summary>
        /// Removes the sender's item, refills an emptied list, then renumbers and rebuilds the
        /// editor. It selects the item now at the deleted position, clamped to the end of the list.
        /// ItemIndex was captured before the removal, and the rebuild reuses the same ListEditor
        /// objects, so Editor.Items is still the live list.
        /// </summary>
        protected void OnItemDelete(object sender, EventArgs e)
        {
            ListEditorItem listEditorItem = GetListEditorItem(sender);
            if (listEditorItem == null)
                return;

            listEditorItem.Editor.Items.Remove(listEditorItem.Item);

            EnsureDataNotBlank();

            UpdateIndices();
            UpdateData();

            SetSelection(listEditorItem.Editor.Items, listEditorItem.ItemIndex);
            UpdateRenderer();
            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();
            UpdatePreview();
        }

        /// <summary>
        /// Moves to the previous item, or with shift or ctrl extends the selection to it as a
        /// range. On the first item only the renderer tools are refreshed.
        /// </summary>
        protected virtual void OnItemFocusUp(object sender, EventArgs e)
        {
            ListEditorItem listEditorItem = GetListEditorItem(sender);

            if (listEditorItem != null)
                if (listEditorItem.ItemIndex > 0)
                    if (IsShiftPressed || IsControlPressed)
                        AddToSelection(listEditorItem.Editor.Items[listEditorItem.ItemIndex - 1], AddModeEnum.AddRange);
                    else
                        SetSelection(listEditorItem.Editor.Items[listEditorItem.ItemIndex - 1]);

            UpdateRenderer();
        }

        /// <summary>
        /// Down from the last item adds and selects a new item, but only when the current box has
        /// content, so repeated presses can't pile up blank rows. From any other item it moves or
        /// extends the selection like OnItemFocusUp. The sender must be a ContentBox.
        /// </summary>
        protected virtual void OnItemFocusDown(object sender, EventArgs e)
        {
            ContentBox box = (ContentBox)sender;

            ListEditorItem listEditorItem = GetListEditorItem(sender);
            if (listEditorItem == null)
                return;

            int maxIndex = listEditorItem.Editor.Items.Count - 1;

            if (listEditorItem.ItemIndex == maxIndex)
            {
                if (!box.IsEmpty)
                    AddItem(listEditorItem.Editor, true);
            }
            else if (listEditorItem.ItemIndex < maxIndex)
                if (IsShiftPressed || IsControlPressed)
                    AddToSelection(listEditorItem.Editor.Items[listEditorItem.ItemIndex + 1], AddModeEnum.AddRange);
                else
                    SetSelection(listEditorItem.Editor.Items, listEditorItem.ItemIndex + 1);

            UpdateRenderer();
        }

        #endregion

        #endregion

        #region Edit menu

        /// <summary>
        /// Clears only the image of the bound box; other selected items keep theirs.
        /// </summary>
        public void OnEditDeleteImage()
        {
            if (boundTextBox != null)
                boundTextBox.Image = null;
        }

        /// <summary>
        /// Deletes every selected item and remembers the old Index and list of the first one, which
        /// sets where the selection lands after renumbering. Example: items 2 to 4 of six selected;
        /// three items remain, and index 2 is within range, so the former item 5 is selected.
        /// </summary>
        public virtual void OnEditDelete()
        {
            int selectedIndex = -1;
            ObservableList<Item> baseItemList = null;
            List<Item> selectedItems = GetSelectedItems();

            if (selectedItems == null || selectedItems.Count == 0)
                return;

            foreach (Item deleteItem in selectedItems)
            {
                ObservableList<Item> itemList = GetParentItemList(deleteItem);
                itemList.Remove(deleteItem);
                if (selectedIndex == -1)
                {
                    selectedIndex = deleteItem.Index;
                    baseItemList = itemList;
                }
            }

            EnsureDataNotBlank();

            UpdateIndices();
            UpdateData();

            SetSelection(baseItemList, selectedIndex);
            UpdateItemLimits();
            UpdateRenderer();
            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();
            UpdatePreview();
        }

        /// <summary>
        /// Unknown is ignored. With fewer than two items selected, only the bound box changes,
        /// after its text is pulled in. With more, each selected loaded box commits its data and
        /// takes the renderer. The tools then show the resulting shared renderer.
        /// </summary>
        public void OnEditChangeRenderer(RendererEnum renderer)
        {
            if (renderer != RendererEnum.Unknown)
            {
                List<Item> items = GetSelectedItems();
                if (items.Count < 2)
                {
                    if(boundTextBox != null)
                    {
                        boundTextBox.RetreiveText();
                        boundTextBox.Renderer = renderer;
                    }
                }
                else
                {
                    foreach (Item item in items)
                    {
                        ContentBox cb = GetContentBoxFromItem(item);
                        if(cb != null)
                        {
                            cb.RetrieveData();
                            cb.Renderer = renderer;
                        }
                    }
                }
                UpdateRenderer();
            }
        }

        /// <summary>
        /// Only an ImageResource opens the modal image window. Any other resource, or a window
        /// closed without a change, returns the input unchanged. A change commits box text and
        /// records history before the edited image is returned.
        /// </summary>
        public IImageResource OnEditImage(IImageResource image)
        {
            if (image is ImageResource)
            {
                ImageWindow window = new ImageWindow();
                window.Image = (ImageResource)image;
                window.IsToolboxShowing = true;
                window.ShowDialog();

                if (window.IsImageChanged)
                {
                    RetreiveData();
                    ContentData.DoHistory();
                    return window.Image;
                }
            }

            return image;
        }

        /// <summary>
        /// Sorts with the bound box's item as context, or null when no box is bound. When the bound
        /// box is the right part of a DoubleBox and its item has exactly one subitem, that subitem
        /// is passed instead. The editor is then rebuilt and the first item selected.
        /// </summary>
        public void OnEditSort(SortEnum sortMode)
        {
            RetreiveData();
            ContentData.DoHistory();

            Item box = null;

            if (boundTextBox != null)
            {
                box = GetItemFromContentBox(boundTextBox);

                if (boundTextBox.ParentContentBox is DoubleBox)
                {
                    DoubleBox db = (DoubleBox)boundTextBox.ParentContentBox;
                    if (db.Part_Content2 == boundTextBox)
                        if (box.Items.Count == 1)
                            box = box.Items[0];
                }
            }

            ContentData.Sort(sortMode, box);
            UpdateData();
            ResetSelection();

            UpdatePreview();
        }



        /// <summary>
        /// Copies with no additional columns. Overrides can pass a column count to the protected
        /// overload.
        /// </summary>
        public virtual void OnEditCopy()
        {
            OnEditCopy(0);
        }

        public virtual void OnEditSwap()
        {
        }

        /// <summary>
        /// With a non-blank text selection in the bound box and at most one item selected, this is
        /// a plain text copy inside the box. Otherwise the selected items go to the clipboard.
        /// </summary>
        protected void OnEditCopy(int additionalColumns)
        {
            if (boundTextBox == null)
                return;

            // Regular cut and paste of text will also cut an paste the image.
            if (!boundTextBox.TextBox.Selection.IsEmpty
                && !string.IsNullOrWhiteSpace(boundTextBox.TextBox.Selection.Text)
                && GetSelectedItemCount() < 2)
            {
                boundTextBox.TextBox.Copy();
                return;
            }

            CopySelectedItems(false, additionalColumns);
        }

        public virtual void OnEditCut()
        {
            OnEditCut(0);
        }

        /// <summary>
        /// Same split as the copy overload, except that an item cut also removes the originals,
        /// through CopySelectedItems.
        /// </summary>
        protected void OnEditCut(int additionalColumns)
        {
            if (boundTextBox == null)
                return;

            // Regular cut and paste of text will also cut an paste the image.
            if (!boundTextBox.TextBox.Selection.IsEmpty
                && !string.IsNullOrWhiteSpace(boundTextBox.TextBox.Selection.Text)
                && GetSelectedItemCount() < 2)
            {
                boundTextBox.TextBox.Cut();
                return;
            }

            CopySelectedItems(true, additionalColumns);
        }

        /// <summary>
        /// Commits box text and records history, then dispatches on the clipboard's most recent
        /// format. Grid text defaults to an error message and list text to a single-column paste;
        /// derived editors can override both. Formats not listed paste nothing.
        /// </summary>
        public virtual void OnEditPaste()
        {
            if (boundTextBox == null)
                return;

            RetreiveData();
            ContentData.DoHistory();

            switch (ClipboardManager.MostRecentFormat)
            {
                case ClipboardEnum.Items:
                    PasteItems(false);
                    break;

                case ClipboardEnum.ListText:
                    PasteListText();
                    break;

                case ClipboardEnum.GridText:
                    PasteGridText();
                    break;

                case ClipboardEnum.SimpleText:
                    boundTextBox.PasteText(ClipboardManager.Text);
                    break;

                case ClipboardEnum.Image:
                    PasteImage();
                    break;
            }
        }



        /// <summary>
        /// Pending box text is pulled in and the bound box's modified flag is cleared before
        /// undoing. This stops BindTextBox from later committing the box's older text over the
        /// restored data. A successful undo rebuilds the lists and clears all selection.
        /// </summary>
        public void OnEditUndo()
        {
            if (!ContentData.CanUndo)
                return;

            RetreiveData();

            if (boundTextBox != null && boundTextBox.IsModified)
                boundTextBox.IsModified = false;

            if (ContentData.Undo())
            {
                WordwallApp.TheMainWindow.UpdateEditMenu();
                UpdateData();
                ClearSelection();
                UpdatePreview();
            }
        }

        /// <summary>
        /// Mirrors OnEditUndo, with the same flag clearing, rebuild and cleared selection on
        /// success.
        /// </summary>
        public void OnEditRedo()
        {
            if (!ContentData.CanRedo)
                return;

            RetreiveData();

            if (boundTextBox != null && boundTextBox.IsModified)
                boundTextBox.IsModified = false;

            if (ContentData.Redo())
            {
                WordwallApp.TheMainWindow.UpdateEditMenu();
                UpdateData();
                ClearSelection();
                UpdatePreview();
            }
        }

        /// <summary>
        /// Sets every item in every list to None, using preassigned modes for items with no loaded
        /// box.
        /// </summary>
        protected void ClearSelection()
        {
            foreach (ListEditor listEditor in listEditors)
                foreach (Item item in listEditor.Items)
                    SafeSetSelectionMode(item, SelectionEnum.None);
        }

        /// <summary>
        /// Requires a bound box whose item sits in one of the lists. History is recorded for copy
        /// as well as cut. After a cut, the selection returns to the lowest selected Index.
        /// Example: items 3 and 5 of eight cut; the former item 4 now sits at 3 and is selected.
        /// </summary>
        private void CopySelectedItems(bool removeOriginals, int addtionalColumns)
        {
            RetreiveData();
            ContentData.DoHistory();

            WordwallApp.TheMainWindow.UpdateEditMenu();

            Item baseItem = GetItemFromContentBox(boundTextBox.ParentContentBox);
            ObservableList<Item> itemList = GetParentItemList(baseItem);
            ListBox listBox = GetParentListBox(baseItem);

            if (itemList == null || listBox == null)
                return;

            // Starting at the last position keeps the minimum within range even when nothing is
            // selected.
            int index = itemList.Count - 1;
            List<Item> selectedItems = GetSelectedItems();
            foreach (Item selectedItem in selectedItems)
                if (selectedItem.Index < index)
                    index = selectedItem.Index;

            ClipboardManager.Copy(selectedItems, addtionalColumns);

            if (removeOriginals)
            {
                foreach (Item selectedItem in selectedItems)
                    itemList.Remove(selectedItem);
                UpdateIndices();

                EnsureDataNotBlank();

                SetSelection(itemList, index);
                UpdateRenderer();
                UpdatePasteItemsButtons(false);
                SetModified();
                DocumentManager.TheDocument.UpdateAchievements();
                UpdatePreview();
            }
        }

        /// <summary>
        /// Pastes a fresh copy of the clipboard items at the bound box's item, or appends them when
        /// addToEnd is set. An empty target item is removed first so the paste takes its place.
        /// Pasting stops at the first item CanAddItem refuses, and the items pasted so far are
        /// selected.
        /// </summary>
        protected void PasteItems(bool addToEnd)
        {
            Item targetItem = GetItemFromContentBox(boundTextBox.ParentContentBox);
            WordwallApp.TheMainWindow.UpdateEditMenu();

            ObservableList<Item> itemList = GetParentItemList(targetItem);
            ListBox listBox = GetParentListBox(targetItem);

            if (itemList == null || listBox == null)
                if (!addToEnd)
                    return;

            // The list index and the target's Index are read before an empty target is removed,
            // since afterwards the item is in no list. Reusing its Index puts the first pasted
            // item where the target was.
            int editorIndex = GetParentItemListIndex(targetItem);

            int index = 0;
            if (targetItem != null)
                index = targetItem.Index;

            Item[] pasteItems = ClipboardManager.GetCopyOfItems();

            if (!IsEntryModeCompatibleWith(pasteItems, targetItem))
                return;

            if (targetItem != null)
                if(targetItem.IsEmpty)
                    itemList.Remove(targetItem);

            List<Item> pastedItems = new List<Item>();
            foreach (Item item in pasteItems)
            {
                // Pasting stops at the item limit. The items pasted so far are kept and
                // selected.
                if (!CanAddItem(editorIndex))
                    break;

                if (!addToEnd && index < itemList.Count)
                    itemList.Insert(index, item);
                else
                    itemList.Add(item);
                ++index;
                pastedItems.Add(item);
            }

            SetSelection(pastedItems.ToArray());

            UpdateIndices();
            UpdatePasteItemsButtons(true);
            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();
            UpdatePreview();
        }

        /// <summary>
        /// With several items selected, the tools get their shared renderer, or Unknown when any
        /// selected item has no loaded box or two boxes differ. Example: renderers A, A, B give
        /// Unknown. With one or none selected, the tools show the bound box's renderer, or Unknown
        /// when no box is bound.
        /// </summary>
        protected void UpdateRenderer()
        {
            int selectionCount = GetSelectedItemCount();
            if (selectionCount > 1)
            {
                List<Item> selectedItems = GetSelectedItems();
                RendererEnum renderer = RendererEnum.Unknown;

                for (int index = 0; index < selectedItems.Count; ++index)
                {
                    Item item = selectedItems[index];
                    ContentBox box = GetContentBoxFromItem(item);
                    if(box == null)
                        renderer = RendererEnum.Unknown;
                    else if(index == 0)
                        renderer = box.Renderer;
                    else if (box.Renderer != renderer)                
                            renderer = RendererEnum.Unknown;
                }

                ContentTools.ActiveTools.UpdateRenderer(renderer);
            }
            else
            {
                if(boundTextBox == null)
                    ContentTools.ActiveTools.UpdateRenderer(RendererEnum.Unknown);
                else
                    ContentTools.ActiveTools.UpdateRenderer(boundTextBox.Renderer);
            }
        }

        public void UpdateIndices()
        {
            // Renumbers the items in the data first, then copies each item's Index onto its loaded
            // box.
            ContentData.UpdateIndices();

            // If list editors are null then it's not displaying an editor but we still need to update the indices.
            if (listEditors != null)
            {
                foreach (ListEditor listEditor in listEditors)
                {
                    foreach (Item item in listEditor.Items)
                    {
                        ContentBox box = GetContentBoxFromItem(item);
                        if(box != null)
                            box.Index = item.Index;
                    }
                }
            }
        }

        #region Clipboard

        /// <summary>
        /// Sets the bound box's image only when the clipboard holds an image and the box's entry
        /// mode allows images.
        /// </summary>
        private void PasteImage()
        {
            if (!ClipboardManager.IsImageAvailable)
                return;

            if (!BoxEntryModeHelper.IsImageAllowed(boundTextBox))
                return;

            WordwallApp.TheMainWindow.UpdateEditMenu();

            boundTextBox.Image = ClipboardManager.Image;
        }

        /// <summary>
        /// By default shows the wrong-size message; two-part editors can override this with
        /// PasteGridTextIntoDouble.
        /// </summary>
        protected virtual void PasteGridText()
        {
            ShowPasteGridError();
        }

        /// <summary>
        /// By default writes the lines into the bound box's list through PasteListTextIntoSingle.
        /// </summary>
        protected virtual void PasteListText()
        {
            PasteListTextIntoSingle();
        }

        /// <summary>
        /// Shows a modal message with a stop icon, used for clipboard grids that don't fit.
        /// </summary>
        protected void ShowPasteGridError()
        {
            new MessageWindow
            {
                Heading = Localization.Resources.MessageClipboardWrongSizeTitle,
                Body = Localization.Resources.MessageClipboardWrongSizeTitle,
                Icon = MessageEnum.Stop
            }.ShowDialog();
        }

        /// <summary>
        /// Writes each non-blank clipboard line into successive items, starting at the bound box's
        /// item and overwriting their text, converted by the list's EntryMode. Blank lines are
        /// skipped without using a row. Example: bound at item 2 of four, lines a, blank, b, c: a
        /// goes to item 2, b to item 3, and c to a newly added item 4.
        /// </summary>
        protected void PasteListTextIntoSingle()
        {
            WordwallApp.TheMainWindow.UpdateEditMenu();
            string[] clipboardText = ClipboardManager.ListText;
            Item item = null;

            if (boundTextBox == null)
            {
                return;
            }

            ListEditorItem listEditorItem = GetListEditorItem(boundTextBox.ParentContentBox);
            if (listEditorItem == null)
                return;

            // Pending box text is committed to the items before the lines overwrite them.
            RetreiveData();

            int index = listEditorItem.ItemIndex;
            List<Item> lineItems = new List<Item>();
            foreach (string rawText in clipboardText)
            {
                if (!string.IsNullOrWhiteSpace(rawText))
                {
                    if (index >= listEditorItem.Editor.Items.Count)
                    {
                        // A row is added when the text runs past the end. If the limit blocks the
                        // add, pasting stops and the rows filled so far are refreshed.
                        AddItem(listEditorItem.Editor, false);
                        if (index >= listEditorItem.Editor.Items.Count)
                        {
                            break;
                        }
                        item = listEditorItem.Editor.Items[index];
                        item.Text = ToWordwallXml(rawText, listEditorItem.Editor.EntryMode);
                    }
                    else
                    {
                        item = listEditorItem.Editor.Items[index];
                        item.Text = ToWordwallXml(rawText, listEditorItem.Editor.EntryMode);
                    }

                    // The bound box gets its new text directly; other boxes pick it up when the
                    // list is refreshed below.
                    if (boundTextBox.ParentContentBox.DataContext == item)
                        boundTextBox.Text = item.Text;

                    ++index;
                    lineItems.Add(item);
                }
            }

            // If every line was blank, item stays null and there is nothing to refresh.
            if (item == null)
                return;

            RefreshListContainingItem(item);
            UpdateIndices();
            UpdatePreview();
            SetSelection(lineItems.ToArray());
            DocumentManager.TheDocument.UpdateAchievements();
            UpdatePreview();
        }

        /// <summary>
        /// Works like the single-list paste, but always starts at the first item. It writes only
        /// the side of the bound DoubleBox: Text with LeftEntryMode for the left part, Text1 with
        /// RightEntryMode for the right. The other side of each item is left unchanged.
        /// </summary>
        protected void PasteListTextIntoDouble()
        {
            WordwallApp.TheMainWindow.UpdateEditMenu();
            string[] clipboardText = ClipboardManager.ListText;
            Item item = null;

            if (boundTextBox == null)
            {
                return;
            }

            ListEditorItem listEditorItem = GetListEditorItem(boundTextBox.ParentContentBox);
            if (listEditorItem == null)
                return;

            // The parent box is cast to DoubleBox, so this suits only editors whose items use
            // DoubleBox.
            bool isLeft = ((DoubleBox)boundTextBox.ParentContentBox).Part_Content1 == boundTextBox;

            List<Item> lineItems = new List<Item>();

            int index = 0;
            foreach (string rawText in clipboardText)
            {
                if (!string.IsNullOrWhiteSpace(rawText))
                {
                    if (index >= listEditorItem.Editor.Items.Count)
                    {
                        AddItem(listEditorItem.Editor, false);
                        if (index >= listEditorItem.Editor.Items.Count)
                        {
                            break;
                        }
                        item = listEditorItem.Editor.Items[index];
                    }
                    else
                        item = listEditorItem.Editor.Items[index];

                    if (isLeft)
                        item.Text = ToWordwallXml(rawText, listEditorItem.Editor.LeftEntryMode);
                    else
                        item.Text1 = ToWordwallXml(rawText, listEditorItem.Editor.RightEntryMode);

                    if (boundTextBox.ParentContentBox.DataContext == item)
                        if (isLeft)
                            boundTextBox.Text = item.Text;
                        else
                            boundTextBox.Text = item.Text1;

                    ++index;
                    lineItems.Add(item);
                }
            }

            if (item == null)
                return;

            RefreshListContainingItem(item);
            UpdateIndices();
            SetSelection(lineItems.ToArray());
            DocumentManager.TheDocument.UpdateAchievements();
            UpdatePreview();
        }

        /// <summary>
        /// Needs exactly two clipboard columns, otherwise it shows the wrong-size message. Each
        /// grid row fills one item from the top: column 0 into Text and column 1 into Text1,
        /// converted by the left and right entry modes. Blank rows are not skipped. Rows the item
        /// limit refuses end the paste.
        /// </summary>
        protected void PasteGridTextIntoDouble()
        {
            if (ClipboardManager.GridColumns != 2)
            {
                ShowPasteGridError();
                return;
            }

            WordwallApp.TheMainWindow.UpdateEditMenu();
            string[,] clipboardText = ClipboardManager.GridText;
            Item item = null;
            List<Item> selectedItems = new List<Item>();

            if (boundTextBox == null)
            {
                return;
            }

            ListEditorItem listEditorItem = GetListEditorItem(boundTextBox.ParentContentBox);
            if (listEditorItem == null)
                return;

            int index = 0;
            for (int row = 0; row < ClipboardManager.GridRows; ++row)
            {
                if (index >= listEditorItem.Editor.Items.Count)
                {
                    AddItem(listEditorItem.Editor, false);
                    if (index >= listEditorItem.Editor.Items.Count)
                    {
                        break;
                    }
                    item = listEditorItem.Editor.Items[index];
                }
                else
                    item = listEditorItem.Editor.Items[index];

                // The grid is indexed column first, then row.
                string rawText1 = ToWordwallXml(clipboardText[0, row], listEditorItem.Editor.LeftEntryMode);
                string rawText2 = ToWordwallXml(clipboardText[1, row], listEditorItem.Editor.RightEntryMode);

                item.Text = rawText1;
                item.Text1 = rawText2;

                // Loaded DoubleBoxes are updated directly so they show the new text without
                // waiting for a refresh.
                DoubleBox box = GetContentBoxFromItem(item) as DoubleBox;
                if (box != null)
                {
                    box.Text = rawText1;
                    box.Text1 = rawText2;
                }

                ++index;
                selectedItems.Add(item);
            }

            // Refreshes the list of the last item filled so the boxes show the new text.
            RefreshListContainingItem(item);
            UpdateIndices();
            SetSelection(selectedItems.ToArray());
            DocumentManager.TheDocument.UpdateAchievements();
            UpdatePreview();
        }

        #endregion
        #endregion

        #region Edit Status

        public virtual bool IsEnabledEditDelete
        {
            get
            {
                return true;
            }
        }
        public virtual bool IsEnabledEditSort
        {
            get
            {
                return true;
            }
        }
        public bool IsEnabledEditDeleteImage
        {
            get
            {
                return boundTextBox != null && boundTextBox.Image != null;
            }
        }
        /// <summary>
        /// Reads undo state from the current document's template rather than from the ContentData
        /// property.
        /// </summary>
        public bool IsEnabledEditUndo
        {
            get
            {
                return DocumentManager.TheDocument.TheTemplate.ContentData.CanUndo;
            }
        }
        public bool IsEnabledEditRedo
        {
            get
            {
                return DocumentManager.TheDocument.TheTemplate.ContentData.CanRedo;
            }
        }
        public virtual bool IsEnabledEditSwap
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Cut needs both a bound box and delete enabled, because cutting items removes them.
        /// </summary>
        public virtual bool IsEnabledEditCut
        {
            get
            {
                return boundTextBox != null && IsEnabledEditDelete;
            }
        }
        public virtual bool IsEnabledEditCopy
        {
            get
            {
                return boundTextBox != null;
            }
        }
        public virtual bool IsEnabledEditPaste
        {
            get
            {
                return boundTextBox != null;
            }
        }

        #endregion

        #region Safe calls

        /// <summary>
        /// Compares the whole modifier set through Windows Forms, so this is true only when shift
        /// is the sole modifier held.
        /// </summary>
        protected bool IsShiftPressed
        {
            get
            {
                return System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift;
            }
        }

        /// <summary>
        /// True only when ctrl is the sole modifier held.
        /// </summary>
        protected bool IsControlPressed
        {
            get
            {
                return System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control;
            }
        }

        /// <summary>
        /// Sets the renderer on a loaded box that is still bound to the item. Otherwise it
        /// registers a preassigned renderer for the item on ContentBox.
        /// </summary>
        protected void SafeSetRenderer(Item item, RendererEnum renderer)
        {
            ContentBox cb = GetContentBoxFromItem(item);
            if (cb != null && cb.DataContext == item)
                cb.Renderer = renderer;
            else
                ContentBox.RegisterPreassignedRenderer(item, renderer);
        }

        /// <summary>
        /// Applies the tools' current renderer only when it is compatible with the list's left
        /// entry mode (primary) or right entry mode. Items in no list, or calls with no active
        /// tools, change nothing.
        /// </summary>
        protected void SafeSetRenderer(Item item, bool isPrimaryMode = true)
        {
            if (ContentTools.ActiveTools != null)
            {
                ListEditor le = GetParentListEditor(item);
                if (le != null)
                {
                    if (isPrimaryMode)
                    {
                        if (!EntryModeHelper.IsCompatibleWith(le.LeftEntryMode, ContentTools.ActiveTools.Renderer))
                            return;
                    }
                    else
                    {
                        if (!EntryModeHelper.IsCompatibleWith(le.RightEntryMode, ContentTools.ActiveTools.Renderer))
                            return;
                    }

                    SafeSetRenderer(item, ContentTools.ActiveTools.Renderer);
                }
            }
        }

        /// <summary>
        /// Same rule as the renderer setter: a loaded box still bound to the item gets the mode
        /// directly; otherwise the mode is preassigned on ContentBox.
        /// </summary>
        protected void SafeSetSelectionMode(Item item, SelectionEnum selectionMode)
        {
            ContentBox cb = GetContentBoxFromItem(item);
            if (cb != null && cb.DataContext == item)
                cb.SelectionMode = selectionMode;
            else
                ContentBox.RegisterPreassignedSelectionMode(item, selectionMode);
        }

        /// <summary>
        /// Reads from a mapped box when there is one, and otherwise from the preassigned mode on
        /// ContentBox.
        /// </summary>
        protected SelectionEnum SafeGetSelectionMode(Item item)
        {
            ContentBox cb = GetContentBoxFromItem(item);
            if (cb != null)
                return cb.SelectionMode;

            return ContentBox.LookupPreassignedSelectionMode(item);
        }

        #endregion

        #region Tools

        /// <summary>
        /// Counts every mode other than None, including the interim SingleOrMulti used while
        /// AddToSelection normalizes.
        /// </summary>
        private int GetSelectionCount(ObservableList<Item> list)
        {
            int count = 0;

            foreach (Item item in list)
                if (SafeGetSelectionMode(item) != SelectionEnum.None)
                    count++;

            return count;
        }

        /// <summary>
        /// Returns null for items whose box has not loaded since the map was last reset.
        /// </summary>
        protected ContentBox GetContentBoxFromItem(Item item)
        {
            ContentBox box = null;
            itemToContentBoxMap.TryGetValue(item, out box);
            return box;
        }

        /// <summary>
        /// Accepts any FrameworkElement and returns null when its DataContext isn't an Item.
        /// </summary>
        protected Item GetItemFromContentBox(object contentBox)
        {
            if (contentBox == null)
                return null;

            return ((FrameworkElement)contentBox).DataContext as Item;
        }

        /// <summary>
        /// Finds the sender's item by reference across the lists in order. ItemIndex is the item's
        /// live position in its list, not its stored Index. Returns null when the item is in no
        /// list.
        /// </summary>
        protected ListEditorItem GetListEditorItem(object sender)
        {
            int listEditorIndex = 0;
            Item item = GetItemFromContentBox(sender);

            foreach (ListEditor listEditor in listEditors)
            {
                ObservableList<Item> itemList = listEditor.Items;
                int itemIndex = itemList.FindIndex(i => i == item);

                if (itemIndex >= 0)
                {
                    ListEditorItem listEditorItem = new ListEditorItem
                    {
                        EditorIndex = listEditorIndex,
                        Editor = listEditor,
                        Item = item,
                        ItemIndex = itemIndex,
                    };

                    return listEditorItem;
                }

                ++listEditorIndex;
            }

            return null;
        }

        /// <summary>
        /// Reads only the list at listWithSelection, in list order. Any exception, such as that
        /// index being out of range, yields an empty list.
        /// </summary>
        public List<Item> GetSelectedItems()
        {
            try
            {
                ObservableList<Item> list = listEditors[listWithSelection].Items;
                List<Item> selectedItems = new List<Item>();
                foreach (Item item in list)
                {
                    SelectionEnum mode = SafeGetSelectionMode(item);
                    if (mode == SelectionEnum.Single || mode == SelectionEnum.Multi || mode == SelectionEnum.SingleOrMulti)
                        selectedItems.Add(item);
                }

                return selectedItems;
            }
            catch (Exception)
            {
                return new List<Item>();
            }
        }

        /// <summary>
        /// Like GetSelectedItems, but returns the loaded boxes of the selected items, and null when
        /// drag and drop is off.
        /// </summary>
        public List<Visual> GetSelectedVisuals()
        {
            if (!IsDragAndDropAllowed)
                return null;

            try
            {
                ObservableList<Item> list = listEditors[listWithSelection].Items;
                List<Visual> selectedContentBoxes = new List<Visual>();
                foreach (Item item in list)
                {
                    SelectionEnum mode = SafeGetSelectionMode(item);
                    if (mode == SelectionEnum.Single || mode == SelectionEnum.Multi || mode == SelectionEnum.SingleOrMulti)
                    {
                        ContentBox box = GetContentBoxFromItem(item);
                        if (box != null)
                            selectedContentBoxes.Add(box);
                    }
                }

                return selectedContentBoxes;
            }
            catch (Exception)
            {
                return new List<Visual>();
            }
        }

        /// <summary>
        /// Returns 0 when listWithSelection is out of range; otherwise counts every mode other than
        /// None.
        /// </summary>
        private int GetSelectedItemCount()
        {
            try
            {
                if (listWithSelection < 0 || listWithSelection >= listEditors.Count)
                    return 0;

                ObservableList<Item> list = listEditors[listWithSelection].Items;
                int count = 0;
                foreach (Item item in list)
                {
                    SelectionEnum mode = SafeGetSelectionMode(item);
                    if (mode != SelectionEnum.None)
                        count++;
                }

                return count;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the first list editor that contains the item, or null when none does.
        /// </summary>
        protected ListEditor GetParentListEditor(Item item)
        {
            foreach (ListEditor listEditor in listEditors)
            {
                if (listEditor.Items.Contains(item))
                    return listEditor;
            }
            return null;
        }

        /// <summary>
        /// Returns the items of the first list that contains the item, or null when none does.
        /// </summary>
        protected ObservableList<Item> GetParentItemList(Item item)
        {
            foreach (ListEditor listEditor in listEditors)
            {
                if (listEditor.Items.Contains(item))
                    return listEditor.Items;
            }
            return null;
        }

        /// <summary>
        /// Returns the position of the first list that contains the item, or -1 when none does.
        /// </summary>
        protected int GetParentItemListIndex(Item item)
        {
            int index = 0;
            foreach (ListEditor listEditor in listEditors)
            {
                if (listEditor.Items.Contains(item))
                    return index;
                ++index;
            }
            return -1;
        }

        /// <summary>
        /// Returns the ListBox of the first list that contains the item, or null when none does.
        /// </summary>
        protected ListBox GetParentListBox(Item item)
        {
            foreach (ListEditor listEditor in listEditors)
            {
                if (listEditor.Items.Contains(item))
                    return listEditor.List;
            }
            return null;
        }

        /// <summary>
        /// Chooses the converter by entry mode. Every other mode, None included, is converted as
        /// plain text.
        /// </summary>
        protected static string ToWordwallXml(string rawText, EntryModeEnum mode)
        {
            switch (mode)
            {
                case EntryModeEnum.Equation:
                    return WordwallXmlHelper.ConvertEquationToWordwallXml(rawText);
                case EntryModeEnum.Integer:
                    return WordwallXmlHelper.ConvertIntegerToWordwallXml(rawText);
                case EntryModeEnum.Float:
                    return WordwallXmlHelper.ConvertFloatToWordwallXml(rawText);
                default:
                    return WordwallXmlHelper.ConvertTextToWordwallXml(rawText);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Kept in the order of the array given to InitializeEditor; null until that runs.
        /// </summary>
        protected List<ListEditor> listEditors;

        /// <summary>
        /// Position in listEditors of the list holding the selection, set by AddToSelection and 0
        /// until then.
        /// </summary>
        protected int listWithSelection;

        /// <summary>
        /// Pairs a ListBox with the items it shows and the entry modes used to convert pasted text.
        /// The single-mode constructor sets EntryMode and leaves Left and Right as None; the
        /// two-mode constructor does the reverse.
        /// </summary>
        protected class ListEditor
        {
            public ListEditor(ListBox list, ObservableList<Item> items, EntryModeEnum entryMode, Item parentItem = null)
            {
                EntryMode = entryMode;
                LeftEntryMode = EntryModeEnum.None;
                RightEntryMode = EntryModeEnum.None;
                List = list;
                Items = items;
                ParentItem = parentItem;
            }
            public ListEditor(ListBox list, ObservableList<Item> items, EntryModeEnum leftEntryMode, EntryModeEnum rightEntryMode, Item parentItem = null)
            {
                EntryMode = EntryModeEnum.None;
                LeftEntryMode = leftEntryMode;
                RightEntryMode = rightEntryMode;
                List = list;
                Items = items;
                ParentItem = parentItem;
            }
            /// <summary>
            /// Position in listEditors, set by InitializeEditor and by AddToEditor when it appends.
            /// </summary>
            public int Index { get; set; }
            public Item ParentItem { get; private set; }
            public ListBox List { get; private set; }
            public ObservableList<Item> Items { get; private set; }
            public EntryModeEnum EntryMode { get; private set; }
            public EntryModeEnum LeftEntryMode { get; private set; }
            public EntryModeEnum RightEntryMode { get; private set; }
        }

        /// <summary>
        /// Result of GetListEditorItem: the list editor, its position, the item and the item's live
        /// position in the list.
        /// </summary>
        protected class ListEditorItem
        {
            public ListEditor Editor { get; set; }
            public int EditorIndex { get; set; }
            public Item Item { get; set; }
            public int ItemIndex { get; set; }
        }

        /// <summary>
        /// The rich text box last passed to BindTextBox, and the target of text-level edit
        /// commands. Null until one is bound.
        /// </summary>
        protected RichSubitemBox boundTextBox;

        /// <summary>
        /// Filled by OnItemLoaded and emptied by each InitializeEditor call.
        /// </summary>
        protected Dictionary<Item, ContentBox> itemToContentBoxMap;

        /// <summary>
        /// Set while AddToSelection or OnItemDrop runs, so that nested selection changes are
        /// dropped.
        /// </summary>
        private bool isSelectionChangedBlocked;

        /// <summary>
        /// The array from InitializeEditor that UpdateData rebuilds from.
        /// </summary>
        private ListEditor[] recoveryListEditors;

        /// <summary>
        /// True until the first item modification, which records one history step.
        /// </summary>
        private bool isVirgin;

        #endregion

        #region Public Properties

        /// <summary>
        /// Assigned from outside and readable only by this class and derived editors. The history,
        /// sort and rebuild paths need it set.
        /// </summary>
        public ContentData ContentData
        {
            protected get;
            set;
        }

        public ImageBankEnum ImageBank
        {
            get;
            set;
        }

        #endregion
    }
}
