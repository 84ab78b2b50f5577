/*
 * Holds an editable list of content items plus the rules that reshape that list for each kind of
 * content. The abstract base keeps the observable item list, writes and reads it as XML, sorts it,
 * counts non-empty entries, and keeps an undo/redo history of whole-list snapshots taken by
 * DoHistory. Each subclass picks a fixed layout (one root item with groups, a flat list, a flat
 * list with a checked first item, or one item with derived markup words) and enforces it in Prune
 * through the shared static prune helpers, then renumbers with UpdateIndices. Undo, Redo and
 * DoHistory build snapshots with Activator.CreateInstance(GetType()), so every subclass needs a
 * public parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public abstract class ContentData
    {
        /// <summary>
        /// Capacity passed to both history stacks when DoHistory first creates them.
        /// </summary>
        private const int historyLimit = 500;
        /// <summary>
        /// Static, so it is shared by every instance; Read resets it to 0 and raises it by one
        /// around each top-level item read.
        /// </summary>
        public static int DebugReadNesting = 0;

        /// <summary>
        /// Both stacks stay null until the first DoHistory call, which is why CanUndo and CanRedo
        /// check for null.
        /// </summary>
        private LimitedStack<ContentData> undoStack;
        private LimitedStack<ContentData> redoStack;
        /// <summary>
        /// The snapshot most recently pushed by DoHistory, used to skip pushing an unchanged state
        /// twice; only DoHistory sets it.
        /// </summary>
        private ContentData lastUndoPush;

        protected ContentData()
        {
            Items = new ObservableList<Item>();
        }

        /// <summary>
        /// Replaces this list with clones of the source's items, so later edits to either side do
        /// not reach the other. Notification is turned off while the list is rebuilt item by item.
        /// </summary>
        public void CopyItems(ContentData source)
        {
            Items.IsNotifyDisabled = true;
            Items.Clear();
            foreach (Item item in source.Items)
            {
                Items.Add(item.Clone());
            }
            Items.IsNotifyDisabled = false;
        }

        /// <summary>
        /// Walks the item tree depth first and sets each Image to null, descending only where a
        /// child list exists.
        /// </summary>
        private static void ClearImages(List<Item> items)
        {
            foreach (Item item in items)
            {
                item.Image = null;
                if (item.Items != null)
                {
                    ClearImages(item.Items);
                }
            }
        }

        public void ClearImages()
        {
            ClearImages(Items);
        }

        /// <summary>
        /// True as soon as one top-level item reports large content; an empty or null list gives
        /// false.
        /// </summary>
        public bool HasLargeContent
        {
            get
            {
                if (Items != null)
                {
                    foreach (Item item in Items)
                    {
                        if (item.HasLargeContent())
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool HasImage
        {
            get
            {
                if (Items != null)
                {
                    foreach (Item item in Items)
                    {
                        if (item.HasImage)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Removes empty items and, when recursive, first prunes each item's children, so an item
        /// whose children were all blank can itself become empty and be removed.
        /// </summary>
        protected static void PruneBlanks(List<Item> items, bool isRecursive)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Item item = items[i];
                if (isRecursive)
                {
                    PruneBlanks(item.Items, true);
                }

                if (item.IsEmpty)
                {
                    // Stepping i back keeps the loop from skipping the element that slides into
                    // the freed slot; with [a, blank, b], index 1 is checked again and finds b.
                    items.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Drops all children of every item, then pads or trims the top level to exactly
        /// numberOfItems; empty items are kept so the count stays fixed.
        /// </summary>
        protected static void PruneAsFixedSingle(List<Item> items, int numberOfItems)
        {
            // as single items but with known quantity

            for (int m = 0; m < items.Count; m++)
            {
                Item item = items[m];
                item.Items.Clear();
            }

            PruneWithFixedParents(items, numberOfItems);
        }

        /// <summary>
        /// Flattens the list to one level by clearing children, then drops items that are empty
        /// once flattened.
        /// </summary>
        protected static void PruneAsSingle(List<Item> items)
        {
            for (int m = 0; m < items.Count; m++)
            {
                Item item = items[m];
                if (item.Items.Count > 0)
                {
                    item.Items.Clear();
                }

                if (item.IsEmpty)
                {
                    items.RemoveAt(m);
                    m--;
                }
            }
        }

        protected static void PruneAsDouble(List<Item> items)
        {
            PruneWithFixedChildren(items, 1);
        }

        /// <summary>
        /// Forces each item to exactly numberOfChildren children, then removes items that are empty
        /// after that padding or trimming.
        /// </summary>
        protected static void PruneWithFixedChildren(List<Item> items, int numberOfChildren)
        {
            for (int m = 0; m < items.Count; m++)
            {
                Item item = items[m];
                PruneWithFixedChildren(item, numberOfChildren);

                if (item.IsEmpty)
                {
                    items.RemoveAt(m);
                    m--;
                }
            }
        }

        /// <summary>
        /// Pads with new blank items or trims from the end until the count equals numberOfParents;
        /// for 3 items and a target of 1, indices 2 then 1 are removed.
        /// </summary>
        protected static void PruneWithFixedParents(List<Item> items, int numberOfParents)
        {
            while (items.Count < numberOfParents)
            {
                items.Add(new Item());
            }

            while (items.Count > numberOfParents)
            {
                items.RemoveAt(items.Count - 1);
            }
        }

        /// <summary>
        /// Zero is handled on its own by clearing the children; any other count pads with blank
        /// items or trims from the end.
        /// </summary>
        protected static void PruneWithFixedChildren(Item item, int numberOfChildren)
        {
            if (numberOfChildren == 0)
            {
                item.Items.Clear();
                return;
            }

            while (item.Items.Count < numberOfChildren)
            {
                item.Items.Add(new Item());
            }

            while (item.Items.Count > numberOfChildren)
            {
                item.Items.RemoveAt(item.Items.Count - 1);
            }
        }

        public abstract Item AddItem(int groupIndex = 0);

        public abstract void Prune();

        /// <summary>
        /// True for a null list, an empty list, or a list where every top-level item reports itself
        /// empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (Items == null)
                {
                    return true;
                }
                foreach (Item item in Items)
                {
                    if (!item.IsEmpty)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public ObservableList<Item> Items
        {
            get;
            private set;
        }

        /// <summary>
        /// Orders items by their stored Index, then renumbers them 0..n-1, so gaps such as 2, 5, 9
        /// become 0, 1, 2. List.Sort is not stable, so items sharing an Index may come out in any
        /// order.
        /// </summary>
        public void SortByIndices()
        {
            Items.Sort((i1, i2) => i1.Index.CompareTo(i2.Index));
            UpdateIndices();
        }

        /// <summary>
        /// Numbers top-level items by position from 0 and has each item update its own indices.
        /// </summary>
        public void UpdateIndices()
        {
            int indices = 0;
            foreach (Item item in Items)
            {
                item.Index = indices++;
                item.UpdateIndices();
            }
        }

        public abstract string XmlType
        {
            get;
        }

        public abstract string Achievement
        {
            get;
        }

        public string XmlName
        {
            get
            {
                return MILATOR.Wordwall.Core.Properties.Xml.DataElement;
            }
        }

        /// <summary>
        /// Writes one data element carrying the XmlType attribute, with each top-level item written
        /// inside it in list order.
        /// </summary>
        public void Write(XmlTextWriter xml)
        {
            xml.WriteStartElement(this.XmlName);
            xml.WriteAttributeString(MILATOR.Wordwall.Core.Properties.Xml.TypeAttribute, XmlType);
            foreach (Item item in Items)
            {
                item.Write(xml);
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Clears the current items and refills them from item elements found inside the data
        /// element; the type attribute is not checked here.
        /// </summary>
        public void Read(XmlTextReader xml)
        {
            DebugReadNesting = 0;
            if (Items != null)
            {
                Items.Clear();
            }

            // Reads every top-level item element; the loop stops when GoToElement returns null.
            for (;;)
            {
                string elementName = xml.GoToElement(null, XmlName);
                if (elementName == null)
                {
                    break;
                }

                if (elementName == MILATOR.Wordwall.Core.Properties.Xml.ItemElement)
                {
                    Item item = new Item();
                    Items.Add(item);
                    DebugReadNesting++;
                    item.Read(xml);
                    DebugReadNesting--;
                }
                else
                {
                    // Any child element other than an item stops the read with an XmlException,
                    // leaving the items read so far in the list.
                    throw new XmlException("element <" + elementName + "> not recognised");
                }
            }
        }

        protected Item AddSingleItem()
        {
            // add single items

            var newItem = new Item();
            // Index is taken before Add, so it matches the new item's position in the list.
            newItem.Index = Items.Count;
            Items.Add(newItem);
            return newItem;
        }

        protected Item AddGroupItem(int groupIndex)
        {
            // add multiple items in group

            var newItem = new Item();
            // Adds into the child list of the group at groupIndex; an index outside the top-level
            // list throws from the list indexer.
            var groupItems = Items[groupIndex].Items;
            newItem.Index = groupItems.Count;
            groupItems.Add(newItem);
            return newItem;
        }

        protected Item AddCompoundItem(int subItems, int subSubItems = 0)
        {
            // add a compound item with sub items and optional sub sub items

            var newItem = new Item(subItems, subSubItems);
            newItem.Index = Items.Count;
            Items.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Counts top-level items that are not empty; nested children are not counted on their own.
        /// </summary>
        public virtual int NotEmptyItemCount
        {
            get
            {
                if (Items == null)
                {
                    return 0;
                }

                int count = 0;
                foreach (Item item in Items)
                {
                    if (!item.IsEmpty)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// The base ignores contextItem and sorts the top-level list by each item's primary Text.
        /// </summary>
        public virtual void Sort(SortEnum sortMode, Item contextItem)
        {
            this.Sort(sortMode, Items, false);
        }

        /// <summary>
        /// useSecondaryText makes the comparers read Text1 instead of Text; an unknown mode leaves
        /// the list as it is.
        /// </summary>
        protected void Sort(SortEnum sortMode, List<Item> items, bool useSecondaryText)
        {
            switch (sortMode)
            {
                case SortEnum.Random:
                    items.Shuffle();
                    break;
                case SortEnum.Alphabetically:
                    SortAlphabetically(items, useSecondaryText);
                    break;
                case SortEnum.ReverseAlphabetically:
                    SortReverseAlphabetically(items, useSecondaryText);
                    break;
                case SortEnum.Numerically:
                    SortNumerically(items, useSecondaryText);
                    break;
                case SortEnum.ReverseNumerically:
                    SortReverseNumerically(items, useSecondaryText);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compares the StripTags output of each item, with a null text treated as an empty string,
        /// using the default string comparison.
        /// </summary>
        protected void SortAlphabetically(List<Item> items, bool useSecondaryText)
        {
            items.Sort(delegate(Item i1, Item i2)
            {
                string textValueA;
                string textValueB;
                if (useSecondaryText)
                {
                    textValueA = (i1.Text1 != null) ? i1.Text1.StripTags() : string.Empty;
                    textValueB = (i2.Text1 != null) ? i2.Text1.StripTags() : string.Empty;
                }
                else
                {
                    textValueA = (i1.Text != null) ? i1.Text.StripTags() : string.Empty;
                    textValueB = (i2.Text != null) ? i2.Text.StripTags() : string.Empty;
                }
                return textValueA.CompareTo(textValueB);
            });
        }

        protected void SortReverseAlphabetically(List<Item> items, bool useSecondaryText)
        {
            items.Sort(delegate(Item i1, Item i2)
            {
                string textValueA;
                string textValueB;
                if (useSecondaryText)
                {
                    textValueA = (i1.Text1 != null) ? i1.Text1.StripTags() : string.Empty;
                    textValueB = (i2.Text1 != null) ? i2.Text1.StripTags() : string.Empty;
                }
                else
                {
                    textValueA = (i1.Text != null) ? i1.Text.StripTags() : string.Empty;
                    textValueB = (i2.Text != null) ? i2.Text.StripTags() : string.Empty;
                }
                return textValueB.CompareTo(textValueA);
            });
        }

        /// <summary>
        /// Text that is not a whole number compares as 0, so "10", "abc" and "-3" sort as -3,
        /// "abc", "10".
        /// </summary>
        protected void SortNumerically(List<Item> items, bool useSecondaryText)
        {
            items.Sort(delegate(Item i1, Item i2)
            {
                string textA;
                string textB;
                if (useSecondaryText)
                {
                    textA = (i1.Text1 != null) ? i1.Text1.StripTags() : string.Empty;
                    textB = (i2.Text1 != null) ? i2.Text1.StripTags() : string.Empty;
                }
                else
                {
                    textA = (i1.Text != null) ? i1.Text.StripTags() : string.Empty;
                    textB = (i2.Text != null) ? i2.Text.StripTags() : string.Empty;
                }

                // these integers will be 0 if text doesn't parse to a number
                int.TryParse(textA, out int textIntValueA);
                int.TryParse(textB, out int textIntValueB);

                return textIntValueA.CompareTo(textIntValueB);
            });
        }

        protected void SortReverseNumerically(List<Item> items, bool useSecondaryText)
        {
            items.Sort(delegate(Item i1, Item i2)
            {
                string textA;
                string textB;
                if (useSecondaryText)
                {
                    textA = (i1.Text1 != null) ? i1.Text1.StripTags() : string.Empty;
                    textB = (i2.Text1 != null) ? i2.Text1.StripTags() : string.Empty;
                }
                else
                {
                    textA = (i1.Text != null) ? i1.Text.StripTags() : string.Empty;
                    textB = (i2.Text != null) ? i2.Text.StripTags() : string.Empty;
                }

                // these integers will be 0 if text doesn't parse to a number
                int.TryParse(textA, out int textIntValueA);
                int.TryParse(textB, out int textIntValueB);

                return textIntValueB.CompareTo(textIntValueA);
            });
        }

        /// <summary>
        /// False until DoHistory has created the stacks and pushed at least one snapshot.
        /// </summary>
        public bool CanUndo => undoStack != null && undoStack.Count != 0;

        public bool CanRedo => redoStack != null && redoStack.Count != 0;

        /// <summary>
        /// Pushes a copy of the current items on the redo stack, then replaces the items with the
        /// snapshot popped from the undo stack. The copy must be taken before CopyItems overwrites
        /// the list.
        /// </summary>
        public bool Undo()
        {
            if (CanUndo == false)
            {
                return false;
            }

            var currentData = (ContentData)Activator.CreateInstance(GetType());
            currentData.CopyItems(this);
            redoStack.Push(currentData);

            var undoData = undoStack.Pop();
            CopyItems(undoData);

            return true;
        }

        /// <summary>
        /// Mirrors Undo: a copy of the current state goes on the undo stack, then the popped redo
        /// snapshot replaces the items.
        /// </summary>
        public bool Redo()
        {
            if (CanRedo == false)
            {
                return false;
            }

            var currentData = (ContentData)Activator.CreateInstance(GetType());
            currentData.CopyItems(this);
            undoStack.Push(currentData);

            var redoData = redoStack.Pop();
            CopyItems(redoData);

            return true;
        }

        /// <summary>
        /// Positional comparison: counts must match and each pair at the same index must pass
        /// Item.Compare, so the same items in another order compare unequal.
        /// </summary>
        public static bool Compare(ContentData data1, ContentData data2)
        {
            if (data1.Items.Count != data2.Items.Count)
            {
                return false;
            }

            for (int i = 0; i < data1.Items.Count; i++)
            {
                Item item1 = data1.Items[i];
                Item item2 = data2.Items[i];

                if (Item.Compare(item1, item2) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Records the current items as an undo point unless they equal the last snapshot this
        /// method pushed. A new snapshot clears the redo stack, because redo states no longer
        /// follow from the new edit.
        /// </summary>
        public void DoHistory()
        {
            if (lastUndoPush != null)
            {
                if (ContentData.Compare(this, lastUndoPush) == true)
                {
                    return;
                }
            }

            var undoData = (ContentData)Activator.CreateInstance(GetType());
            undoData.CopyItems(this);

            if (undoStack == null)
            {
                undoStack = new LimitedStack<ContentData>(historyLimit);
                redoStack = new LimitedStack<ContentData>(historyLimit);
            }
            redoStack.Clear();

            undoStack.Push(undoData);
            lastUndoPush = undoData;
        }

        /// <summary>
        /// Returns an empty string when i is past the end; otherwise the raw Text of the top-level
        /// item at i, which can be null.
        /// </summary>
        public string GetSubText(int i)
        {
            if (Items == null || Items.Count <= i)
            {
                return string.Empty;
            }
            return Items[i].Text;
        }

        /// <summary>
        /// Pads the list with blank items until index i exists, then sets that item's Text; on 3
        /// items, i = 5 adds items 3, 4 and 5.
        /// </summary>
        public void SetSubText(int i, string text)
        {
            while (Items == null)
            {
                Items = new ObservableList<Item>();
                while (Items.Count <= i)
                {
                    Items.Add(new Item());
                }
            }

            while (Items.Count <= i)
            {
                Items.Add(new Item());
            }

            Items[i].Text = text;
        }

        /// <summary>
        /// Reads the item's Text as an integer; a missing item or text that does not parse both
        /// give -1, so a stored -1 looks the same as no value.
        /// </summary>
        private int GetSubInteger(int dimension)
        {
            if (Items.Count <= dimension)
            {
                return -1;
            }

            if (int.TryParse(Items[dimension].Text, out int x))
            {
                return x;
            }
            return -1;
        }

        /// <summary>
        /// Pads the list like SetSubText and stores the number as text, so Integer1 and Text1 share
        /// the same item.
        /// </summary>
        private void SetSubInteger(int dimension, int value)
        {
            while (Items.Count <= dimension)
            {
                Items.Add(new Item());
            }
            Items[dimension].Text = value.ToString();
        }

        /// <summary>
        /// The numbered accessors are one-based while positions are zero-based: Text1 and Integer1
        /// use Items[0], Text5 and Integer5 use Items[4].
        /// </summary>
        public string Text1 { get => GetSubText(0); set => SetSubText(0, value); }
        public string Text2 { get => GetSubText(1); set => SetSubText(1, value); }
        public string Text3 { get => GetSubText(2); set => SetSubText(2, value); }
        public string Text4 { get => GetSubText(3); set => SetSubText(3, value); }
        public string Text5 { get => GetSubText(4); set => SetSubText(4, value); }

        public int Integer1 { get => GetSubInteger(0); set => SetSubInteger(0, value); }
        public int Integer2 { get => GetSubInteger(1); set => SetSubInteger(1, value); }
        public int Integer3 { get => GetSubInteger(2); set => SetSubInteger(2, value); }
        public int Integer4 { get => GetSubInteger(3); set => SetSubInteger(3, value); }
        public int Integer5 { get => GetSubInteger(4); set => SetSubInteger(4, value); }
    }

    /// <summary>
    /// One root item at Items[0] whose children are the groups, each reduced to exactly one child
    /// by Prune.
    /// </summary>
    public class ItemWithGroupData : ContentData, IGroupData
    {
        public ItemWithGroupData()
        {
            Items.Add(new Item());
        }

        public Item RootItem
        {
            get
            {
                return Items[0];
            }
        }

        public ObservableList<Item> GroupItems
        {
            get
            {
                return RootItem.Items;
            }
        }

        /// <summary>
        /// Items here are edited through GroupItems, so adding through this method is refused with
        /// NotSupportedException.
        /// </summary>
        public override Item AddItem(int groupIndex = 0)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Forces a single root item, gives each group exactly one child, removes empty groups
        /// without descending into them, then renumbers.
        /// </summary>
        public override void Prune()
        {
            ContentData.PruneWithFixedParents(Items, 1);

            foreach (Item rootItem in GroupItems)
            {
                ContentData.PruneWithFixedChildren(rootItem, 1);
            }

            ContentData.PruneBlanks(GroupItems, false);

            UpdateIndices();
        }

        public override string XmlType
        {
            get
            {
                return MILATOR.Wordwall.Core.Properties.Xml.ItemWithGroupDataType;
            }
        }

        /// <summary>
        /// Counts groups, not top-level items; a count of 1 uses the singular resource, and any
        /// other count, including 0, fills "{0}" in the plural one.
        /// </summary>
        public override string Achievement
        {
            get
            {
                int count = GroupItems.Count;
                if (count == 1)
                {
                    return Resources.ContentItem;
                }

                return Resources.ContentItems.Replace("{0}", count.ToString());
            }
        }

        /// <summary>
        /// A null context or a context that is a group sorts the groups themselves; a context
        /// inside a group sorts that group's children. A context found in neither place leaves
        /// everything as it is.
        /// </summary>
        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            if (contextItem == null || this.GroupItems.Contains(contextItem))
            {
                this.Sort(sortMode, GroupItems, false);
                return;
            }
            
            foreach (Item groupItem in GroupItems)
            {
                if (groupItem.Items.Contains(contextItem))
                {
                    this.Sort(sortMode, groupItem.Items, false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// A flat list of items with no children after Prune.
    /// </summary>
    public class NoWithSingleData : ContentData
    {
        public NoWithSingleData()
        {
            Items.Add(new Item());
        }

        public override string XmlType
        {
            get
            {
                return MILATOR.Wordwall.Core.Properties.Xml.NoWithSingleDataType;
            }
        }

        public override Item AddItem(int groupIndex = 0)
        {
            return AddSingleItem();
        }

        public override string Achievement
        {
            get
            {
                int count = Items.Count;
                if (count == 1)
                {
                    return Resources.ContentItem;
                }
                else
                {
                    return Resources.ContentItems.Replace("{0}", count.ToString());
                }
            }
        }

        public override void Prune()
        {
            ContentData.PruneAsSingle(Items);
            UpdateIndices();
        }
    }

    /// <summary>
    /// A flat list whose first item also carries the checked state; a new instance starts with one
    /// item, checked.
    /// </summary>
    public class SingleWithCheckData : ContentData, ISingleData
    {
        public SingleWithCheckData()
        {
            Items.Add(new Item());
            IsChecked = true;
        }

        public override string XmlType
        {
            get
            {
                return MILATOR.Wordwall.Core.Properties.Xml.SingleWithCheckDataType;
            }
        }

        public Item CheckItem
        {
            get
            {
                if (Items.Count == 0)
                {
                    return null;
                }
                return Items[0];
            }
        }

        /// <summary>
        /// Reading with no items gives false; setting with no items first adds a blank item so the
        /// state has somewhere to live.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                if (Items.Count == 0)
                {
                    return false;
                }
                return Items[0].IsChecked;
            }
            set
            {
                if (Items.Count == 0)
                {
                    Items.Add(new Item());
                }
                Items[0].IsChecked = value;
            }
        }

        public ObservableList<Item> SingleItems
        {
            get
            {
                return Items;
            }
        }

        public override Item AddItem(int groupIndex = 0)
        {
            return AddSingleItem();
        }

        /// <summary>
        /// The state is saved first because PruneAsSingle may remove the first item; setting it
        /// back puts it on whatever item is now first, or on a new blank item if the list became
        /// empty.
        /// </summary>
        public override void Prune()
        {
            bool isSelected = IsChecked;
            ContentData.PruneAsSingle(Items);
            IsChecked = isSelected;

            UpdateIndices();
        }

        public override string Achievement
        {
            get
            {
                int count = SingleItems.Count;
                if (count == 1)
                {
                    return Resources.ContentItem;
                }

                return Resources.ContentItems.Replace("{0}", count.ToString());
            }
        }

        /// <summary>
        /// SingleItems is the same list as Items, so this counts the same items as the base
        /// property.
        /// </summary>
        public override int NotEmptyItemCount
        {
            get
            {
                if (Items == null)
                {
                    return 0;
                }

                int count = 0;
                foreach (Item item in SingleItems)
                {
                    if (!item.IsEmpty)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            this.Sort(sortMode, SingleItems, false);
        }
    }

    /// <summary>
    /// Holds one text item at Items[0] and a separate SingleItems list of words that Prune derives
    /// from it. SingleItems is not part of Items, so Write, Read, CopyItems and the undo history do
    /// not carry it.
    /// </summary>
    public class SoloWithMarkupData : ContentData, ISingleData
    {
        public SoloWithMarkupData()
        {
            Items.Add(new Item());
            SingleItems = new ObservableList<Item>();
        }

        public override string XmlType
        {
            get
            {
                return MILATOR.Wordwall.Core.Properties.Xml.SoloWithMarkupDataType;
            }
        }

        public Item SoloItem
        {
            get
            {
                if (Items == null || Items.Count == 0)
                {
                    return null;
                }
                return Items[0];
            }
        }

        public ObservableList<Item> SingleItems { get; private set; }

        public override Item AddItem(int groupIndex = 0)
        {
            return AddSingleItem();
        }

        /// <summary>
        /// Counts Items, which Prune fixes at one, so after pruning this gives the singular
        /// resource.
        /// </summary>
        public override string Achievement
        {
            get
            {
                int count = Items.Count;
                if (count == 1)
                {
                    return Resources.ContentItem;
                }
                else
                {
                    return Resources.ContentItems.Replace("{0}", count.ToString());
                }
            }
        }

        /// <summary>
        /// Keeps exactly one solo item, then rebuilds SingleItems from the MarkupWords that
        /// MissingWordHelper.CreateWords finds in this data. Clearing first stops words from an
        /// earlier Prune from being kept; UpdateIndices renumbers only Items.
        /// </summary>
        public override void Prune()
        {
            ContentData.PruneWithFixedParents(Items, 1);
            SingleItems.Clear();

            var missingInfo = MissingWordHelper.CreateWords(this);

            foreach (string word in missingInfo.MarkupWords)
            {
                SingleItems.Add(new Item { Text = word });
            }

            UpdateIndices();
        }
    }
}
