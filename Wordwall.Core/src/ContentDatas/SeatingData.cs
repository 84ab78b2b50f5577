/*
 * Seating content kept in four fixed slots of Items, for names, places, grid size and scores, each
 * reached through a constant index. Names are the entries that users add, count and sort; places
 * and scores are plain child lists; the size slot stores columns and rows through Integer1 and
 * Integer2. The constructor creates all four slots, and every accessor indexes into them directly.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class SeatingData : ContentData, ISingleData
    {
        const int namesIndex = 0;
        const int placesIndex = 1;
        const int sizeIndex = 2;
        const int scoreIndex = 3;
        /// <summary>
        /// Exposes namesIndex so other code can find the names slot without the private constant.
        /// </summary>
        public static int NamesIndex { get { return namesIndex; }}

        /// <summary>
        /// Counts only non-empty names, so places, size and scores never add to the count.
        /// </summary>
        public override int NotEmptyItemCount
        {
            get
            {
                if (Items == null)
                    return 0;
                var count = 0;
                foreach (var item in NameItems)
                {
                    if (!item.IsEmpty)
                        ++count;
                }
                return count;
            }
        }

        #region IDataSingle
        public ObservableList<Item> SingleItems { get { return NameItems; }}
        public ObservableList<Item> NameItems { get { return Items[namesIndex].Items; } }
        public ObservableList<Item> PlaceItems { get { return Items[placesIndex].Items; } }
        public ObservableList<Item> PointsItems
        {
            get
            {
                // support old format
                if (Items.Count <= scoreIndex) Prune();
                // Prune runs first whenever there are three slots or fewer, so data without a
                // score slot is reshaped before Items[scoreIndex] is read.
                return Items[scoreIndex].Items;
            }
        }
        /// <summary>
        /// Stored as the text of the size slot's first and second children. Until a value is set,
        /// both read as invalidGrid, which is -1.
        /// </summary>
        public int Columns
        {
            get { return Items[sizeIndex].Integer1; }
            set { Items[sizeIndex].Integer1 = value; }
        }
        public int Rows
        {
            get { return Items[sizeIndex].Integer2; }
            set { Items[sizeIndex].Integer2 = value; }
        }
        #endregion

        public SeatingData()
        {
            Items.Add(new Item());
            Items.Add(new Item());
            Items.Add(new Item());
            Items.Add(new Item());
        }

        #region ContentData
        public override string XmlType { get { return Properties.Xml.SeatingDataType; } }
        
        public override string Achievement
        {
            get
            {
                var count = Items[0].Items.Count;
                return count != 1 ? Resources.ContentItems.Replace("{0}", count.ToString()) : Resources.ContentItem;
            }
        }
        #endregion

        #region IDataGroup
        /// <summary>
        /// Ignores groupIndex: new entries always go to the names slot.
        /// </summary>
        public override Item AddItem(int groupIndex = 0)
        {
            return AddGroupItem(namesIndex);
        }
        #endregion

        #region ContentData
        public override void Prune()
        {
            // The parent count passed is scoreIndex + 2, which is 5, and each name is then pruned
            // to 2 fixed children.
            PruneWithFixedParents(Items, scoreIndex + 2);
            PruneWithFixedChildren(NameItems, 2);
            UpdateIndices();
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Ignores contextItem and always sorts the names.
        /// </summary>
        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            Sort(sortMode, NameItems, false);
        }
        #endregion
    }
}
