/*
 * Page behaviour contract: a settable current index with total and webgame page counts, add and
 * remove permissions, paging and index flags, and previous, next, add, remove and jump commands.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Page
{
	internal interface IPageBehaviour : IBehaviour
	{
		int PageIndex { get; set; }
		int PageCount { get; }
		int WebgamePageCount { get; }

		bool CanAddPage { get; }
		bool CanRemovePage { get; }

		bool IsPaged { get; }
		bool HasIndex { get; }

		void OnGameCommandPreviousPage();
		void OnGameCommandNextPage();

		void OnPageAdd();
		void OnPageRemove();
		void OnPageJump (int pageIndex);
	}
}
