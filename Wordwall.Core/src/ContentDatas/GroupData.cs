/*
 * Keeps groups as top-level items with their entries as children. Adding goes to the group chosen
 * by groupIndex. Pruning tidies each group's entries before the groups themselves. Sorting picks
 * either the list of groups or the one group that holds the context item.
 */
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class GroupData : ContentData, IGroupData
    {
        #region IDataGroup
        public override Item AddItem(int groupIndex = 0)
        {
            return AddGroupItem(groupIndex);
        }
        #endregion

        #region ContentData
        public override string XmlType { get { return Properties.Xml.GroupDataType; } }
        #endregion

        #region IDataGroup
        public ObservableList<Item> GroupItems { get { return Items; } }
        #endregion

        #region ContentData
        public override void Prune()
        {
            foreach (var item in Items)
                PruneAsSingle(item.Items);
            PruneBlanks(Items, false);
            UpdateIndices();
        }
        #endregion

        #region Achievement
        public override string Achievement
        {
            get
            {
                // Counts entries across all groups, not the groups: groups holding 3 and 2 entries
                // give 5.
                var count = 0;
                foreach (var item in Items)
                {
                    count += item.Items.Count;
                }
                return count != 1 ? Resources.ContentItems.Replace("{0}", count.ToString()) : Resources.ContentItem;
            }
        }
        #endregion

        #region Sorting
        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            // A null or top-level context sorts the groups. Otherwise only the first group
            // containing the context is sorted, and a context found nowhere sorts nothing.
            if (contextItem == null || Items.Contains(contextItem))
            {
                Sort(sortMode, Items, false);
            }
            else
            {
                foreach (var item in Items)
                {
                    if (item.Items.Contains(contextItem))
                    {
                        Sort(sortMode, item.Items, false);
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
