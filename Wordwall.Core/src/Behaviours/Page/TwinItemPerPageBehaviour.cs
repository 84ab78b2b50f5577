using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// Counts pages as the items in the first two child groups of the content combined.
    /// </summary>
    internal class TwinItemPerPageBehaviour : PageBehaviour
    {
        #region Page Behaviours

        public override int PageCount
        {
            get
            {
                var grp = (GroupData)Game.ContentData;
                // Assumes ContentData is a GroupData with at least two children. For example, 4
                // and 6 items give 10 pages.
                return grp.Items[0].Items.Count + grp.Items[1].Items.Count;
            }
        }

        #endregion
    }
}
