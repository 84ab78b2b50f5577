/*
 * Holds two top-level groups: the first group's children are labels and the second group's
 * children are the paired entries. Adding, sorting, counting and pruning all work on the second
 * group only. SingleItems returns that same list, so code written against the single-list
 * interface sees the paired entries.
 */
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class DoubleWithLabelsData : ContentData, IDoubleData, ISingleData
    {
        /// <summary>
        /// Both properties index Items directly, so they depend on the constructor having added the
        /// two groups; with either group missing they throw.
        /// </summary>
        public ObservableList<Item> LabelItems => Items[0].Items;
        public ObservableList<Item> DoubleItems => Items[1].Items;
        public ObservableList<Item> SingleItems => DoubleItems;

        public DoubleWithLabelsData()
        {
            Items.Add(new Item());
            Items.Add(new Item());
        }

        public override string XmlType => Properties.Xml.SingleWithValueDataType;

        public bool IsSwapAllowed(EntryModeEnum mode1, EntryModeEnum mode2)
        {
            // Refuses every swap, whatever the two modes are.
            return false;
        }

        public override Item AddItem(int groupIndex = 0)
        {
            var newItem = new Item(1);
            // The index is the count before the add, so it equals the new item's position at the
            // end (with three entries the new one gets 3).
            newItem.Index = DoubleItems.Count;
            DoubleItems.Add(newItem);
            return newItem;
        }

        public override string Achievement => DoubleItems.Count == 1 ?
            Resources.ContentItem :
            Resources.ContentItems.Replace("{0}", DoubleItems.Count.ToString());

        public override void Sort(SortEnum sortMode, Item contextItem)
        {
            Sort(sortMode, DoubleItems, true);
        }

        public override int NotEmptyItemCount
        {
            get
            {
                // Only DoubleItems is walked, so label items are never counted.
                if (Items == null) return 0;

                int count = 0;

                foreach (Item item in DoubleItems)
                {
                    if (!item.IsEmpty)
                        count++;
                }

                return count;
            }
        }

        public override void Prune()
        {
	        PruneAsDouble(DoubleItems);

	        // Runs after pruning so the remaining items are renumbered from zero.
	        UpdateIndices();
		}
    }
}
