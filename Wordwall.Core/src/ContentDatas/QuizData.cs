/*
 * Quiz content held as a flat list of compound entries. AddItem asks the base for a compound item
 * with 6 and 1, and Prune passes the same 6 to PruneWithFixedChildren, so those two counts should
 * change together. Achievement counts top-level entries.
 */
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class QuizData : ContentData
    {
        #region ContentData
        public override string XmlType { get { return Properties.Xml.QuizDataType; } }
        #endregion

        #region IDataGroup
        public override Item AddItem(int groupIndex = 0)
        {
            return AddCompoundItem(6, 1);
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

        #region ContentData
        public override void Prune()
        {
            PruneWithFixedChildren(Items, 6);
            UpdateIndices();
        }
        #endregion
    }
}
