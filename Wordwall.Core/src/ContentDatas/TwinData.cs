/*
 * Two parallel lists kept in fixed slots: Items[0] holds the primary entries and Items[1] the
 * secondary ones, and the constructor creates both. The primary list serves as the single list and
 * as the Achievement count. Swap exchanges the two lists wholesale once IsSwapAllowed confirms
 * that each side suits the other's entry mode.
 */
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class TwinData : ContentData, ISingleData
    {
        #region ContentData
        public override string XmlType { get { return Properties.Xml.TwinDataType; } }
        #endregion

        #region ISingleData
        public ObservableList<Item> SingleItems { get { return PrimaryItems; } }
        #endregion

        #region IDataSingle
        /// <summary>
        /// Tests the lists as they would be after Swap, with primary texts against mode2 and
        /// secondary texts against mode1. Empty lists pass.
        /// </summary>
        public bool IsSwapAllowed(EntryModeEnum mode1, EntryModeEnum mode2)
        {
            foreach (var item in PrimaryItems)
            {
                if (!EntryModeHelper.IsCompatibleWith(mode2, item.Text))
                {
                    return false;
                }
            }
            foreach (var item in SecondaryItems)
            {
                if (!EntryModeHelper.IsCompatibleWith(mode1, item.Text))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Both lists are copied before clearing, because clearing first would lose the items. The
        /// same item objects move, not copies, and their Index values are not renumbered here.
        /// </summary>
        public void Swap()
        {
            var list1 = new ObservableList<Item>();
            list1.AddRange(PrimaryItems);
            var list2 = new ObservableList<Item>();
            list2.AddRange(SecondaryItems);
            PrimaryItems.Clear();
            PrimaryItems.AddRange(list2);
            SecondaryItems.Clear();
            SecondaryItems.AddRange(list1);
        }

        public override Item AddItem(int groupIndex = 0)
        {
            return AddGroupItem(groupIndex);
        }
        #endregion

        #region Achievement
        public override string Achievement
        {
            get
            {
                var count = PrimaryItems.Count;
                return count != 1 ? Resources.ContentItems.Replace("{0}", count.ToString()) : Resources.ContentItem;
            }
        }
        #endregion

        #region IDataTwin
        public ObservableList<Item> PrimaryItems { get { return Items[0].Items; } }
        public ObservableList<Item> SecondaryItems { get { return Items[1].Items; } }
        #endregion

        public TwinData()
        {
            Items.Add(new Item());
            Items.Add(new Item());
        }

        #region ContentData
        public override void Prune()
        {
            // Fixes the slot count at 2, then prunes each list as a single list.
            PruneWithFixedParents(Items, 2);
            PruneAsSingle(PrimaryItems);
            PruneAsSingle(SecondaryItems);
            UpdateIndices();
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Sorts whichever slot list contains contextItem. A context found in neither list sorts
        /// nothing.
        /// </summary>
        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            foreach (var item in Items)
            {
                if (item.Items.Contains(contextItem))
                {
                    Sort(sortMode, item.Items, false);
                    return;
                }
            }
        }
        #endregion
    }
}
