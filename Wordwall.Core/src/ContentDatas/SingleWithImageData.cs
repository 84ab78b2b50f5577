/*
 * Content made of one image slot and one list of entries: Items[0] is the image item and Items[1]
 * holds the entries, and the constructor creates both. Counting, adding, sorting and the
 * coordinate checks work only on the entries, whose first two children may hold x and y as Float1
 * and Float2. Prune drops entries that have no content of their own and trims the rest.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class SingleWithImageData : ContentData, ISingleData
    {
        #region ContentData
        public override string XmlType { get { return Properties.Xml.SingleWithImageDataType; } }
        #endregion

        #region IDataImage
        public Item ImageItem { get { return Items[0]; } }
        #endregion

        #region IDataSingle
        public ObservableList<Item> SingleItems { get { return Items[1].Items; } }
        #endregion

        #region IDataGroup
        public override Item AddItem(int groupIndex = 0)
        {
            return AddGroupItem(1);
        }
        #endregion

        #region Achievement
        public override string Achievement
        {
            get
            {
                var count = SingleItems.Count;
                return count != 1 ? Resources.ContentItems.Replace("{0}", count.ToString()) : Resources.ContentItem;
            }
        }
        #endregion

        #region XY
        /// <summary>
        /// False for an empty list, while HasAllXY is true for one. A list where only some entries
        /// have coordinates gives true here and false there.
        /// </summary>
        public bool HasAnyXY
        {
            get
            {
                foreach (var text in SingleItems)
                {
                    if (text.HasXY)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasAllXY
        {
            get
            {
                foreach (var text in SingleItems)
                {
                    if (!text.HasXY)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        #endregion // XY

        #region ContentData
        /// <summary>
        /// Counts entries only, so the image slot never adds to the count.
        /// </summary>
        public override int NotEmptyItemCount
        {
            get
            {
                if (Items == null)
                    return 0;
                var count = 0;
                foreach (var item in SingleItems)
                {
                    if (!item.IsEmpty)
                        ++count;
                }
                return count;
            }
        }
        #endregion

        public SingleWithImageData()
        {
            Items.Add(new Item());
            Items.Add(new Item());
        }

        #region ContentData
        public override void Prune()
        {
            // Removals are gathered first and done after the loop, so the list being iterated is
            // not changed during the foreach. An entry is removed when its own fields are empty,
            // even if its children hold text.
            var removeItems = new List<Item>();
            foreach (var single in SingleItems)
            {
                if (single.IsParentEmpty)
                {
                    removeItems.Add(single);
                }
                else
                {
                    PruneWithFixedChildren(single, 2);
                }
            }
            foreach (var item in removeItems)
            {
                SingleItems.Remove(item);
            }
            // The image item is pruned with 0 fixed children.
            PruneWithFixedChildren(ImageItem, 0);
            UpdateIndices();
        }
        #endregion

        #region Sorting
        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            Sort(sortMode, SingleItems, false);
        }
        #endregion
    }
}
