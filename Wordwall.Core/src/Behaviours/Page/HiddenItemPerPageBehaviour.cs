namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// One page for each content item, where the items stay hidden until played: the game turns
    /// the page itself when an item is done, so the next and previous commands do nothing and
    /// no item can be seen early.
    /// </summary>
    internal class HiddenItemPerPageBehaviour : ItemPerPageBehaviour
    {
        public override void OnGameCommandPreviousPage()
        {
        }

        public override void OnGameCommandNextPage()
        {
        }

        public override void OnPageJump(int pageIndex)
        {
        }
    }
}
