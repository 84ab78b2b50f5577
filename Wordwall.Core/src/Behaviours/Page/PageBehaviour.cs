namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// Base for paged games: one page after another, moved by the previous, next and jump
    /// commands. Pages cannot be added or removed and there is no index page unless a subclass
    /// says so.
    /// </summary>
    internal abstract class PageBehaviour : SilentBehaviour, IPageBehaviour
    {
        public int PageIndex { get; set; }

        public abstract int PageCount { get; }

        public virtual int WebgamePageCount
        {
            get { return PageCount; }
        }

        public virtual bool CanAddPage
        {
            get { return false; }
        }

        public virtual bool CanRemovePage
        {
            get { return false; }
        }

        public virtual bool IsPaged
        {
            get { return true; }
        }

        public virtual bool HasIndex
        {
            get { return false; }
        }

        public virtual void OnGameCommandPreviousPage()
        {
            if (PageIndex > 0)
            {
                Game.InvokePanelEventPage(--PageIndex, false);
            }
        }

        public virtual void OnGameCommandNextPage()
        {
            if (PageIndex < PageCount - 1)
            {
                Game.InvokePanelEventPage(++PageIndex, false);
            }
        }

        public virtual void OnPageAdd()
        {
        }

        public virtual void OnPageRemove()
        {
        }

        /// <summary>
        /// A jump outside the pages, or to the page already shown, is ignored.
        /// </summary>
        public virtual void OnPageJump(int pageIndex)
        {
            if (pageIndex >= 0 && pageIndex < PageCount && pageIndex != PageIndex)
            {
                PageIndex = pageIndex;
                Game.InvokePanelEventPage(PageIndex, false);
            }
        }
    }
}
