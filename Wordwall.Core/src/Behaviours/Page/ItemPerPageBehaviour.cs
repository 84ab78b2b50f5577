namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// One page for each content item, e.g. one quiz question per page.
    /// </summary>
    internal class ItemPerPageBehaviour : PageBehaviour
    {
        public override int PageCount
        {
            get { return Game.ContentData.Items.Count; }
        }
    }
}
