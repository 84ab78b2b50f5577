/*
 * Stores paired entries in one flat list, where each top-level item holds the first side in its
 * own Text and Image and the second side in its first child, so Text1 is the partner.
 * IsSwapAllowed checks that both sides would still suit the entry modes after an exchange, and
 * Swap then trades the two sides in place. Adding, sorting and pruning are handed to ContentData
 * helpers, and Prune renumbers indices afterwards.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class DoubleData : ContentData, IDoubleData, ISingleData
    {
        #region ContentData
        public override string XmlType { get { return Properties.Xml.DoubleDataType; } }
        #endregion

        #region IDataDouble
        public ObservableList<Item> SingleItems { get { return Items; } }
        public ObservableList<Item> DoubleItems { get { return Items; } }
        #endregion

        #region IDataSingle
        /// <summary>
        /// Checks each pair as it would look after Swap: the current first side must suit mode2 and
        /// the partner text must suit mode1. Any mismatch returns false at once, and an empty list
        /// returns true.
        /// </summary>
        public bool IsSwapAllowed(EntryModeEnum mode1, EntryModeEnum mode2)
        {
            foreach (var item in Items)
            {
                if (!EntryModeHelper.IsCompatibleWith(mode2, item.Text))
                {
                    return false;
                }
                if (!EntryModeHelper.IsCompatibleWith(mode1, item.Text1))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only Text and Image change places. Items with no children are skipped, and children
        /// after the first are left alone.
        /// </summary>
        public void Swap()
        {
            foreach (var item in Items)
            {
                var item1Image = item.Image;
                var item1Text = item.Text;
                if (item.Items.Count > 0)
                {
                    var subItem = item.Items[0];
                    var item2Image = subItem.Image;
                    var item2Text = subItem.Text;
                    item.Text = item2Text;
                    subItem.Text = item1Text;
                    item.Image = item2Image;
                    subItem.Image = item1Image;
                }
            }
        }

        public override Item AddItem(int groupIndex = 0)
        {
            return AddCompoundItem(1, 0);
        }
        #endregion

        #region Achievement
        public override string Achievement
        {
            get
            {
                var count = Items.Count;
                return count != 1 ? Resources.ContentItems.Replace("{0}", count.ToString()) : Resources.ContentItem;
            }
        }
        #endregion

        #region Sorting
        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            // The flag given to the base Sort starts true and turns false when contextItem is one
            // of the top-level items, so a null or nested context leaves it true.
            var sortChildList = true;
            foreach (var item in Items)
            {
                if (contextItem == item)
                {
                    sortChildList = false;
                }
            }
            Sort(sortMode, Items, sortChildList);
        }
        #endregion

        #region ContentData
        public override void Prune()
        {
            PruneAsDouble(Items);
            UpdateIndices();
        }
        #endregion
    }
}
