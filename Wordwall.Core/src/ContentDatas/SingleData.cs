/*
 * Plain content in which the entries are the top-level items themselves, with no grouping. Adding
 * and pruning use base helpers on that one list, and Prune renumbers indices afterwards.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class SingleData : ContentData, ISingleData
    {
        #region ContentData
        public override string XmlType { get { return Properties.Xml.SingleDataType; } }
        #endregion

        #region IDataSingle
        public ObservableList<Item> SingleItems { get { return Items; } }
        #endregion

        #region IDataGroup
        public override Item AddItem(int groupIndex = 0)
        {
            return AddSingleItem();
        }
        #endregion

        #region Achievement
        public override string Achievement
        {
            get
            {
                // A count of 1 gives the singular ContentItem text; any other count, 0 included,
                // is put into ContentItems in place of {0}.
                var count = Items.Count;
                return count != 1 ? Resources.ContentItems.Replace("{0}", count.ToString()) : Resources.ContentItem;
            }
        }
        #endregion

        #region ContentData
        public override void Prune()
        {
            PruneAsSingle(Items);
            UpdateIndices();
        }
        #endregion
    }
}
