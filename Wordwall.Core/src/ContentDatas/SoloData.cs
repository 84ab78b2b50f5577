/*
 * Content built around one item. The constructor adds a single top-level item, and SoloItem
 * returns it, or null when the list is null or empty. The achievement text depends on the
 * top-level count: one item gives ContentItem, while three give ContentItems with "{0}" replaced
 * by "3". Pruning renumbers indices afterwards.
 */
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class SoloData : ContentData
    {
        public SoloData()
        {
            Items.Add(new Item());
        }

        public override string XmlType => Properties.Xml.SoloDataType;

        public Item SoloItem => (Items == null || Items.Count == 0) ? null : Items[0];

        public override Item AddItem(int groupIndex = 0)
        {
            return AddSingleItem();
        }

        public override string Achievement => Items.Count == 1 ? 
            Resources.ContentItem : 
            Resources.ContentItems.Replace("{0}", Items.Count.ToString());

        public override void Prune()
        {
            PruneWithFixedParents(Items, 1);
            UpdateIndices();
        }
    }
}
