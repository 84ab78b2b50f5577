/*
 * Content type with no starting items: the constructor adds nothing, Prune does nothing, and the
 * achievement text is one fixed resource whatever the count. AddItem still delegates to the base
 * AddSingleItem.
 */
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class NoData : ContentData
    {
        public NoData()
        {
        }

        public override string XmlType => Properties.Xml.NoDataType;

        public override Item AddItem(int groupIndex = 0)
        {
            return AddSingleItem();
        }

        public override string Achievement => Resources.ContentNoData;
        public override void Prune() { }
    }
}
