using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MILATOR.Response.Core;
using ClassManager = MILATOR.Wordwall.Application.ClassManager;
using MILATOR.Wordwall.Application.Clipboard;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Edit.Editors;
using MILATOR.Wordwall.View.Toolbox.UI;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.View.Edit.Document.EnterContent;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Edit.Document.Shared
{
    /// <summary>
    /// Interaction logic for PickNamesBox.xaml.
    /// </summary>
    public partial class PickNamesBox : UserControl, IEditor
    {
        /// <summary>
        /// Replace makes the target the only selection, AddItem toggles one identity (Control), and
        /// AddRange fills the span between the selected extremes (Shift).
        /// </summary>
        private enum AddModeEnum { Replace, AddItem, AddRange };

        /// <summary>
        /// Tested on entry to AddToSelection, which returns at once while it is set; AddToSelection
        /// only ever clears it and never sets it.
        /// </summary>
        private bool isSelectionChangedBlocked;
        private RichSubitemBox boundTextBox;

        public PickNamesBox()
        {
            InitializeComponent();

            // The list binds straight to the register's collection, so every Add or Remove on that
            // collection creates or drops a row container.
            IdentityList.ItemsSource = ClassManager.Register.Identities;
            // Runs after the binding so that the blank row it may add shows as the first row.
            EnsureDataNotBlank();

            AddIdentityButton.Click += (sender, e) => AddNewIdentity();
            // Every structural change to the register, whether from this editor or elsewhere,
            // marks the document changed and refreshes achievements.
            ClassManager.Register.Identities.CollectionChanged += (sender, e) =>
                {
                    // Add and Replace flush only the new rows' boxes, while Reset flushes every
                    // row; Remove and Move flush nothing but still mark the document changed.
                    switch (e.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                        case NotifyCollectionChangedAction.Replace:
                            foreach (var newItem in e.NewItems)
                            {
                                // When the row container has not been generated yet,
                                // ContainerFromItem returns null and the single-identity
                                // RetreiveData dereferences it without a check.
                                RetreiveData(newItem as PlayerIdentity);
                            }
                            break;
                        case NotifyCollectionChangedAction.Reset:
                            // The Reset branch can re-enter this handler, because the overload it
                            // calls adds a blank identity when the list is empty.
                            RetreiveData();
                            break;
                    }
                    SetModified();
                    DocumentManager.TheDocument.UpdateAchievements();
                };
        }

        /// <summary>
        /// Equality with Keys.Shift means Shift alone; Shift together with Control or Alt is not
        /// treated as Shift here.
        /// </summary>
        protected bool IsShiftPressed { get { return System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift; } }
        /// <summary>
        /// Equality with Keys.Control means Control alone, so Control+Shift matches neither this
        /// check nor IsShiftPressed and falls back to Replace.
        /// </summary>
        protected bool IsControlPressed { get { return System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control; } }


        /// <summary>
        /// RetreiveData for all identities.
        /// </summary>
        public void RetreiveData()
        {
            foreach (PlayerIdentity identity in ClassManager.Register.Identities)
            {
                RetreiveData(identity);
            }

            // Called after the flush so that flushing cannot leave the screen with no row at all.
            EnsureDataNotBlank();
        }

        /// <summary>
        /// Retrive the data from the ContentBox for the specified Identity - will update the identty from any edited identity wording.
        /// </summary>
        /// <param name="identity">Identity to retrieve data.</param>
        private void RetreiveData(PlayerIdentity identity)
        {
            // Gives null for rows that are virtualised or not yet generated; item is then used
            // without a null check.
            ListBoxItem item = (ListBoxItem)IdentityList.ItemContainerGenerator.ContainerFromItem(identity);
            // Pushes the box's pending text back into the identity; a row with no ContentBox is
            // skipped.
            ContentBox contentBox = item.TryFindChild<ContentBox>();
            if (contentBox != null)
            {
                contentBox.RetrieveData();
            }
        }

        /// <summary>
        /// Add a new, blank, identity to the Identity list.
        /// </summary>
        private void AddNewIdentity()
        {
            // Add a new item.
            ClassManager.Register.Identities.Add(new PlayerIdentity());

            // Scroll to show new item.
            IdentityScroller.ScrollToBottom();
        }

        /// <summary>
        /// Ensure that there is at least one identity available in the list.
        /// </summary>
        private void EnsureDataNotBlank()
        {
            // An empty register leaves no box to type into, so every removal path calls this
            // afterwards.
            if (ClassManager.Register.Identities.Count == 0)
            {
                // Always have at least ONE identity to prevent screen not working.
                ClassManager.Register.Identities.Add(new PlayerIdentity());
            }
        }

        /// <summary>
        /// Get the Identity from the specified ContentBox (sender).
        /// </summary>
        /// <param name="contentBox">ContentBox to evaluate.</param>
        /// <returns>Matching Identity.</returns>
        private PlayerIdentity GetIdentityFromContentBox(object contentBox)
        {
            return ((FrameworkElement)contentBox).DataContext as PlayerIdentity;
        }

        /// <summary>
        /// Get the index value of the sender.
        /// </summary>
        private int GetIdentityIndex(object sender)
        {
            PlayerIdentity pFind = GetIdentityFromContentBox(sender);
            // Uses reference equality, so it finds the exact instance; it gives -1 when the
            // sender's DataContext is not a PlayerIdentity or not in the register.
            return ClassManager.Register.Identities.FindIndex(p => p == pFind);
        }

        /// <summary>
        /// Wrapper to safely get selection mode.
        /// </summary>
        /// <param name="item">Item to get selection mode.</param>
        /// <returns>Selection mode.</returns>
        private Toolbox.Converters.SelectionEnum SafeGetSelectionMode(PlayerIdentity item)
        {
            // Rows whose boxes are not materialised keep their selection in ContentBox's
            // preassigned table, so reads and writes must both go through these Safe wrappers to
            // stay consistent.
            ContentBox cb = GetContentBoxFromIdentity(item);
            if (cb != null)
            {
                return cb.SelectionMode;
            }
            else
            {
                // Reads the stored mode from the table because no box exists for this item yet.
                return ContentBox.LookupPreassignedSelectionMode(item);
            }
        }

        /// <summary>
        /// Wrapper to safely set selection mode.  Can be called pre-initialisation.
        /// </summary>
        /// <param name="Identity">Item to set selection mode on.</param>
        /// <param name="selectionMode">New selection mode.</param>
        private void SafeSetSelectionMode(PlayerIdentity Identity, Toolbox.Converters.SelectionEnum selectionMode)
        {
            DoubleBox contentBox = GetContentBoxFromIdentity(Identity);
            if (contentBox != null)
            {
                contentBox.SelectionMode = selectionMode;
            }
            else
            {
                // Stores the mode so the box can take it up once it is created; writing only to a
                // live box would lose the selection of off-screen rows.
                ContentBox.RegisterPreassignedSelectionMode(Identity, selectionMode);
            }
        }

        /// <summary>
        /// Get the ContentBox that matches the specified Identity.
        /// </summary>
        /// <param name="c">Identity to locate ContentBox for.</param>
        /// <returns>Matching ContentBox.</returns>
        private DoubleBox GetContentBoxFromIdentity(PlayerIdentity c)
        {
            // Returns null for rows that are not generated yet, which the callers treat as "use
            // the preassigned table".
            ListBoxItem item = (ListBoxItem)IdentityList.ItemContainerGenerator.ContainerFromItem(c);
            if (item == null)
            {
                return null;
            }
            return item.TryFindChild<DoubleBox>();
        }

        /// <summary>
        /// Set the selection and focus on the specified index value of the Identity list.
        /// </summary>
        /// <param name="index">Index value to select.</param>
        private void SetIdentitySelection(int index)
        {
            // Exactly one identity ends up as FirstOfSelected and all the rest are cleared.
            int ii = 0;
            foreach (PlayerIdentity identity in ClassManager.Register.Identities)
            {
                SafeSetSelectionMode(identity, index == ii ? Toolbox.Converters.SelectionEnum.Single : Toolbox.Converters.SelectionEnum.None);
                ii++;
            }

            // Indexing throws if index is outside the register; the focus-up and focus-down
            // callers check the bounds before calling.
            PlayerIdentity itemToFocus = ClassManager.Register.Identities[index];
            {
                ContentBox contentBox = GetContentBoxFromIdentity(itemToFocus);
                // The DataContext check guards against a recycled container still showing another
                // identity; in that case focus is deferred to the box that will show itemToFocus.
                if (contentBox != null && contentBox.DataContext == itemToFocus)
                {
                    contentBox.Focus();
                }
                else
                {
                    ContentBox.RegisterPreassignedFocus(itemToFocus);
                }
            }
        }

        #region ItemEvents

        /// <summary>
        /// Event handler for when an Identity is deleted.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event args.</param>
        private void OnIdentityDelete(object sender, EventArgs e)
        {
            // The sender's DataContext identifies which row raised the event.
            PlayerIdentity m = GetIdentityFromContentBox(sender);
            
            // Remove the Identity.
            ClassManager.Register.Identities.Remove(m);

            // Ensure the list is not blank.
            EnsureDataNotBlank();
        }

        /// <summary>
        /// Event handler for when an Identity is modified.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event args.</param>
        private void OnIdentityModified(object sender, EventArgs e)
        {
            PlayerIdentity m = GetIdentityFromContentBox(sender);
            DoubleBox b = sender as DoubleBox;
            b.RetrieveData();
            m.Forename = b.Text;
            m.Surname = b.Text1;
            // Clears the dirty flags after the values are copied across, so the same edit is not
            // applied twice.
            b.Part_Content1.IsModified = false;
            b.Part_Content2.IsModified = false;
        }
                
        /// <summary>
        /// Event handler for when a ContentBox is focused up.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event args.</param>
        private void OnIdentityFocusUp(object sender, EventArgs e)
        {
            // Gives -1 when the sender is not found, and then no move happens.
            int index = GetIdentityIndex(sender);

            // Move Selection
            if (index > 0)
            {
                SetIdentitySelection(index - 1);
            }
        }

        /// <summary>
        /// Event handler for when a ContentBox is focused down.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event args.</param>
        private void OnIdentityFocusDown(object sender, EventArgs e)
        {
            int index = GetIdentityIndex(sender);

            // Move Selection
            if (index + 1 < ClassManager.Register.Identities.Count)
            {
                // Not at bottom...
                SetIdentitySelection(index + 1);
            }
            else
            {
                // This direct cast throws if the sender is not a ContentBox.
                ContentBox cb = (ContentBox)sender;
                if (!cb.IsEmpty)
                {
                    // At Bottom but have added something - lets add a new one...
                    AddNewIdentity();
                }
            }
        }

        /// <summary>
        /// Event handler for when a Content Box is focused.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event args.</param>
        private void OnIdentityFocussed(object sender, EventArgs e)
        {
            PlayerIdentity Identity = GetIdentityFromContentBox(sender);
            // Shift is checked first, but the two checks never overlap because each modifier test
            // needs that key pressed alone.
            if (IsShiftPressed)
            {
                AddToSelection(Identity, AddModeEnum.AddRange);
            }
            else if (IsControlPressed)
            {
                AddToSelection(Identity, AddModeEnum.AddItem);
            }
            else
            {
                AddToSelection(Identity, AddModeEnum.Replace);
            }
        }

        #endregion

        /// <summary>
        /// Method that will retrieve a list of all selected Identities.
        /// </summary>
        /// <returns>List of selected identities</returns>
        private List<PlayerIdentity> GetSelectedIdentities()
        {
            List<PlayerIdentity> selected = new List<PlayerIdentity>();

            foreach (PlayerIdentity item in ClassManager.Register.Identities)
            {
                // Mixed, FirstOfSelected and LastOfSelected all count as selected; only Unselected
                // does not.
                if (SafeGetSelectionMode(item) != Toolbox.Converters.SelectionEnum.None)
                {
                    selected.Add(item);
                }
            }

            return selected;
        }

        /// <summary>
        /// Method that will retrieve the number of currently selected Identities.
        /// </summary>
        /// <returns>Number of selected identities</returns>
        private int GetSelectedIdentityCount()
        {
            int count = 0;
            foreach (PlayerIdentity item in ClassManager.Register.Identities)
            {
                if (SafeGetSelectionMode(item) != Toolbox.Converters.SelectionEnum.None)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Method that will set up the selection in various ways depending on the AddModeEnum.
        /// </summary>
        /// <param name="identity">Item to add to the selection.</param>
        /// <param name="mode">Operation mode for selection change.</param>
        private void AddToSelection(PlayerIdentity identity, AddModeEnum mode)
        {
            // Nothing in this class sets the flag, so the early return is taken only if some other
            // code sets it.
            if (isSelectionChangedBlocked)
            {
                return;
            }

            int selCount;
            switch (mode)
            {
                case AddModeEnum.Replace:
                    // Deselect all and select the identity.
                    foreach (PlayerIdentity cb in ClassManager.Register.Identities)
                    {
                        SafeSetSelectionMode(cb, (cb == identity) ? Toolbox.Converters.SelectionEnum.Single : Toolbox.Converters.SelectionEnum.None);
                    }
                    IdentityList.ScrollIntoView(identity);
                    break;
                case AddModeEnum.AddItem:
                    // Control toggles the clicked item; a newly added item is given Mixed for now
                    // and gets its final mode below.
                    SafeSetSelectionMode(identity, SafeGetSelectionMode(identity) == Toolbox.Converters.SelectionEnum.None ? Toolbox.Converters.SelectionEnum.SingleOrMulti : Toolbox.Converters.SelectionEnum.None);
                    selCount = GetSelectedIdentityCount();
                    // The count is zero when the toggle just deselected the only selected item;
                    // that item is then selected again, so the selection never becomes empty.
                    if (selCount == 0)
                    {
                        // User has clicked into the last item!
                        SafeSetSelectionMode(identity, Toolbox.Converters.SelectionEnum.Single);
                    }
                    else
                    {
                        foreach (PlayerIdentity cb in ClassManager.Register.Identities)
                        {
                            if (SafeGetSelectionMode(cb) != Toolbox.Converters.SelectionEnum.None)
                            {
                                // Every selected item gets the same mode: LastOfSelected when more
                                // than one is selected, FirstOfSelected when only one is.
                                SafeSetSelectionMode(cb, selCount > 1 ? Toolbox.Converters.SelectionEnum.Multi : Toolbox.Converters.SelectionEnum.Single);
                            }
                        }
                    }
                    IdentityList.ScrollIntoView(identity);
                    break;
                case AddModeEnum.AddRange:
                    selCount = GetSelectedIdentityCount();
                    // The count was taken before the clicked item is marked, so zero means Shift
                    // was pressed with nothing selected, which acts like a single select.
                    SafeSetSelectionMode(identity, Toolbox.Converters.SelectionEnum.Single);
                    if (selCount != 0)
                    {
                        // Select every identity between the first and the last selected one.
                        int indexStart = int.MaxValue;
                        int indexEnd = int.MinValue;

                        int i = 0;
                        foreach (PlayerIdentity cb in ClassManager.Register.Identities)
                        {
                            if (SafeGetSelectionMode(cb) != Toolbox.Converters.SelectionEnum.None)
                            {
                                if (i < indexStart)
                                {
                                    indexStart = i;
                                }
                                if (i > indexEnd)
                                {
                                    indexEnd = i;
                                }
                            }
                            i++;
                        }

                        i = 0;
                        foreach (PlayerIdentity cb in ClassManager.Register.Identities)
                        {
                            if (i >= indexStart && i <= indexEnd)
                            {
                                SafeSetSelectionMode(cb, Toolbox.Converters.SelectionEnum.SingleOrMulti);
                            }
                            i++;
                        }
                        // Counted again after the span is filled so that the First or Last choice
                        // reflects the whole range.
                        selCount = GetSelectedIdentityCount();
                        foreach (PlayerIdentity cb in ClassManager.Register.Identities)
                        {
                            if (SafeGetSelectionMode(cb) == Toolbox.Converters.SelectionEnum.SingleOrMulti)
                            {
                                SafeSetSelectionMode(cb, selCount > 1 ? Toolbox.Converters.SelectionEnum.Multi : Toolbox.Converters.SelectionEnum.Single);
                            }
                        }
                    }
                    IdentityList.ScrollIntoView(identity);
                    break;
            }

            isSelectionChangedBlocked = false;
        }


        /// <summary>
        /// Paste the copied Items.
        /// </summary>
        private void PasteItems()
        {
            // Each pasted item adds a new identity at the end; its Text and Text1 fill Forename
            // and Surname with the markup stripped.
            MILATOR.Wordwall.Core.ContentDatas.Item[] cList = ClipboardManager.GetCopyOfItems();
            foreach (MILATOR.Wordwall.Core.ContentDatas.Item item in cList)
            {
                PlayerIdentity m = new PlayerIdentity() { Forename = item.Text.StripTags(), Surname = item.Text1.StripTags() };
                ClassManager.Register.Identities.Add(m);
            }

            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();
        }

        /// <summary>
        /// Paste the copied Items stored as list of text.
        /// </summary>
        private void PasteListText()
        {
            string[] cList = ClipboardManager.ListText;
            foreach (string cText in cList)
            {
                // A text list has one column, so each line becomes a forename only.
                PlayerIdentity m = new PlayerIdentity(); m.Forename = cText.StripTags();
                ClassManager.Register.Identities.Add(m);
            }
            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();
        }

        /// <summary>
        /// Paste the copied Items stored in a grid.
        /// </summary>
        private void PasteGridText()
        {
            string[,] cGrid = ClipboardManager.GridText;
            for (int y = 0; y < ClipboardManager.GridRows; y++)
            {
                // Column 0 of each grid row is the forename and column 1 is the surname; a grid
                // with zero columns adds nothing, and columns after the second are ignored.
                if (ClipboardManager.GridColumns > 0)
                {
                    PlayerIdentity m = new PlayerIdentity() { Forename = cGrid[0, y].StripTags() };
                    if (ClipboardManager.GridColumns > 1)
                    {
                        m.Surname = cGrid[1, y].StripTags();
                    }
                    ClassManager.Register.Identities.Add(m);
                }
            }

            DocumentManager.TheDocument.UpdateAchievements();
            SetModified();
        }

        /// <summary>
        /// Copy the currently selected items to the clipboard, optionally removing the originals.
        /// </summary>
        /// <param name="removeOriginals">True to cut (remove the originals).</param>
        private void CopySelectedItems(bool removeOriginals)
        {
            // Flushes pending edits first so the clipboard gets the current text rather than stale
            // values.
            RetreiveData();

            List<PlayerIdentity> selected = GetSelectedIdentities();
            ClipboardManager.Copy(selected);

            if (removeOriginals)
            {
                // Remove all cut items.
                foreach (PlayerIdentity cb in selected)
                {
                    ClassManager.Register.Identities.Remove(cb);
                }

                EnsureDataNotBlank();

                SetModified();
                DocumentManager.TheDocument.UpdateAchievements();
            }
        }          

        #region IEditor Members

        public bool IsExtendedMenu { get { return false; } }

        /// <summary>
        /// Method that will set the document modified state.
        /// </summary>
        public void SetModified()
        {
            DocumentManager.TheDocument.SetMajorModification();
        }

        /// <summary>
        /// Bind the specified TextBox to this editor.  Can be used to associate editor with text content for text edit functions (eg copy/paste of text).
        /// </summary>
        /// <param name="box">Box to bind.</param>
        public void BindTextBox(RichSubitemBox box)
        {
            boundTextBox = box;
        }

        /// <summary>
        /// Select the specified content box.
        /// </summary>
        /// <param name="box">Box to select.</param>
        public void SelectContentBox(ContentBox box)
        {
            PlayerIdentity identity = GetIdentityFromContentBox(box);
            if (identity != null)
            {
                AddToSelection(identity, AddModeEnum.Replace);
                box.Focus();
            }
        }

        /// <summary>
        /// Method that will Sort the currently selected (or all) items.
        /// </summary>
        /// <param name="sortMode">Sort type.</param>
        public void OnEditSort(SortEnum sortMode) { }

        /// <summary>
        /// Method that can be called when the user selects Copy from the main Edit menu.
        /// </summary>
        public void OnEditCopy()
        {
            // Text copy applies only when the bound box has a non-blank selection and at most one
            // identity is selected; otherwise whole identities are copied.
            if (boundTextBox != null && !boundTextBox.TextBox.Selection.IsEmpty && !string.IsNullOrWhiteSpace(boundTextBox.TextBox.Selection.Text) && GetSelectedIdentityCount() < 2)
            {
                boundTextBox.TextBox.Copy();
            }
            else
            {
                CopySelectedItems(false);
            }
        }

        /// <summary>
        /// Method that can be called when the user selects Paste from the main Edit menu.
        /// </summary>
        public void OnEditPaste()
        {
            // Flushes edits before the paste; the paste adds rows, and the data is flushed and
            // pruned again afterwards.
            RetreiveData();
            switch (ClipboardManager.MostRecentFormat)
            {
                case ClipboardEnum.Items:
                    PasteItems();
                    break;
                case ClipboardEnum.ListText:
                    PasteListText();
                    break;
                case ClipboardEnum.GridText:
                    PasteGridText();
                    break;
                case ClipboardEnum.SimpleText:
                    if (boundTextBox != null)
                    {
                        boundTextBox.PasteText(ClipboardManager.Text);
                    }
                    break;
            }
            // Pruning can remove every identity, so EnsureDataNotBlank has to run after it, not
            // before.
            RetreiveAndPruneData();
            EnsureDataNotBlank();
        }

        /// <summary>
        /// Retrieve all data from content boxes and update the Register Identity list.
        /// </summary>
        public void RetreiveAndPruneData()
        {
            RetreiveData();
            ClassManager.Register.PruneIdentities();
        }

        /// <summary>
        /// Method that can be called when the user selects Cut from the main Edit menu.
        /// May be treated as Delete if that operation is more semantically correct.
        /// </summary>
        public void OnEditCut()
        {
            // Uses the same test as OnEditCopy, so text cut and identity cut are chosen by the
            // same rule.
            if (boundTextBox != null && !boundTextBox.TextBox.Selection.IsEmpty && !string.IsNullOrWhiteSpace(boundTextBox.TextBox.Selection.Text) && GetSelectedIdentityCount() < 2)
            {
                boundTextBox.TextBox.Cut();
            }
            else
            {
                CopySelectedItems(true);
            }
        }

        /// <summary>
        /// Method that can be called when the user selects Redo from the main Edit menu.
        /// </summary>
        public void OnEditRedo() { }

        /// <summary>
        /// Method that can be called when the user selects Undo from the main Edit menu.
        /// </summary>
        public void OnEditUndo() { }

        /// <summary>
        /// Method that can be called when the user selects Swap from the main Edit menu.
        /// </summary>
        public void OnEditSwap()
        {
            // Swaps forename and surname for every identity, not just the selected ones, after
            // flushing edits so that typed text is not lost.
            RetreiveData();
            foreach (PlayerIdentity Identity in ClassManager.Register.Identities)
            {
                string tempText = Identity.Forename;
                Identity.Forename = Identity.Surname;
                Identity.Surname = tempText;
            }
            // The fields are swapped in place without any collection change, so the rows have to
            // be refreshed and the document marked modified by hand.
            IdentityList.Items.Refresh();
            SetModified();
        }

        /// <summary>
        /// Method that can be called when the user selects Delete from the main Edit menu.
        /// </summary>
        public void OnEditDelete()
        {
            // Works on a snapshot list, so removing from the register inside the loop does not
            // change the collection being looped over.
            List<PlayerIdentity> selected = GetSelectedIdentities();
            foreach (PlayerIdentity cb in selected)
            {
                ClassManager.Register.Identities.Remove(cb);
            }
            EnsureDataNotBlank();
        }

        /// <summary>
        /// Method that will update the image on the current selection, if a single, supported, item is selected.  Also returns the image containing control.
        /// </summary>
        /// <param name="image">.Image to set.</param>
        /// <returns>IImageResource that can be used to paint the image on.</returns>
        public IImageResource OnEditImage(IImageResource image)
        {
            return null;
        }

        /// <summary>
        /// Method that will search for images related to the specified query.  Not used with this editor.
        /// </summary>
        /// <param name="query">Query to search images for.</param>
        public void SearchForImage(string query) { }

        /// <summary>
        /// Method that will attempt to convert the current content set to the matching renderer type.
        /// </summary>
        /// <param name="renderer">Type of renderer.</param>
        public void OnEditChangeRenderer(RendererEnum renderer) { }

        /// <summary>
        /// Get the list of all IImageDropTargets that are available on this page.
        /// </summary>
        /// <returns>Return list of drop targets.</returns>
        public List<IImageDropTarget> GetImageDropTargets() { return null; }

        /// <summary>
        /// Get the list of all IItemDropTargets that are available on this page.
        /// </summary>
        /// <returns>Return list of drop targets.</returns>
        public List<IItemDropTarget> GetItemDropTargets() { return null; }

        /// <summary>
        /// Callback for when an item is dropped on an IItemDropTarget.
        /// </summary>
        /// <param name="destinationTarget">Drop target box.</param>
        /// <param name="isInTopHalf">True if dropped in top half.</param>
        /// <param name="itemsToDrag">List of items to drop.</param>
        public void OnItemDrop(IItemDropTarget destinationTarget, bool isInTopHalf, List<MILATOR.Wordwall.Core.ContentDatas.Item> itemsToDrag) { }

        /// <summary>
        /// Declared visibility of the drag layer.  Not used with this editor.
        /// </summary>
        public ContentDragLayer DragLayer
        {
            get { return null; }
        }

        /// <summary>
        /// Get a list of all selected visuals.  Not used with this editor.
        /// </summary>
        /// <returns>List of visuals.</returns>
        public List<Visual> GetSelectedVisuals() { return null; }

        /// <summary>
        /// Get a list of all selected Items.  Not used with this editor.
        /// </summary>
        /// <returns>List of Items.</returns>
        public List<Core.ContentDatas.Item> GetSelectedItems() { return null; }

        /// <summary>
        /// Is drag and drop functionality allowed?
        /// </summary>
        public bool IsDragAndDropAllowed { get { return false; } }

        /// <summary>
        /// Locking for menu items.
        /// </summary>
        public bool IsEnabledEditPaste { get { return boundTextBox != null; } }
        public bool IsEnabledEditDelete { get { return true; } }
        public bool IsEnabledEditDeleteImage { get { return false; } }
        public bool IsEnabledEditCopy { get { return boundTextBox != null; } }
        public bool IsEnabledEditCut { get { return boundTextBox != null; } }
        public bool IsEnabledEditUndo { get { return false; } }
        public bool IsEnabledEditRedo { get { return false; } }
        public bool IsEnabledEditSwap { get { return true; } }
        public bool IsEnabledEditSort { get { return false; } }

        #endregion

        public void OnEditDeleteImage() { }
    }
}
