/*
 * Stores feed items in a list of pages and places each new item on the last page, or on the page
 * the item already names. Initialize must run before items are added: it builds the requested
 * number of empty pages and fixes the per-page limit, the page connection and the mode used when a
 * page is full. Add stamps each item with its page and a running arrival number. Removal in
 * continuous mode pulls items forward from later pages. Every access to the page list happens
 * inside lockObject.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed
{
    internal class FeedItemCollection
    {
        public FeedItemCollection()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Replaces any existing pages with pageCount empty ones. The arrival counter is not reset,
        /// so numbering continues across calls.
        /// </summary>
        public void Initialize(int rows, int columns, int pageCount, FeedPageConnectionEnum pageConnection, FeedNewPageEnum newPageMode)
        {
            lock (lockObject)
            {
                Rows = rows;
                Columns = columns;
                allFeedItems = new List<List<FeedItem>>();
                this.newPageMode = newPageMode;
                MaxPages = pageCount;
                // Example: 2 rows and 3 columns give MaxPerPage 6, and with pageCount 4
                // TotalCapacity starts at 24.
                MaxPerPage = rows * columns;
                PageConnection = pageConnection;
                for (int i = 0; i < pageCount; i++)
                {
                    AddPage();
                }
                IsInitialized = true;
            }
        }

        public void Initialize()
        {
            // Effectively one unbounded page, since a single row has int.MaxValue columns.
            Initialize(1, int.MaxValue, 1, FeedPageConnectionEnum.Separate, FeedNewPageEnum.AddExplicitly);
        }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Adds feed item to collection and returns its position and page within the feed
        /// </summary>
        public bool TryAdd(FeedItem itemToAdd, out int positionIndex, out int pageIndex)
        {
            // A null position from Add means the target page was full and no page was opened, so
            // false comes back with both indices -1. A null item still throws from Add.
            FeedPosition position = Add(itemToAdd);
            if (position == null)
            {
                positionIndex = -1;
                pageIndex = -1;
                return false;
            }
            pageIndex = position.Page;
            positionIndex = position.Position;
            return true;
        }

        /// <summary>
        /// Adds item and returns position within the feed
        /// </summary>
        public FeedPosition Add(FeedItem itemToAdd)
        {
            lock (lockObject)
            {
                bool incrementedPage = false;
                if (itemToAdd == null)
                {
                    throw new ArgumentNullException();
                }
                // If Initialize was given zero pages, the list is empty, so the first item creates
                // page 0 here.
                if (PageCount == 0)
                {
                    AddPage();
                }
                // An item that already has a Page goes to that page, which must exist or indexing
                // allFeedItems below throws.
                int pageIndex = itemToAdd.Page == null ? PageCount - 1 : (int)itemToAdd.Page;
                int itemCount = GetCount(pageIndex);
                // Example: MaxPerPage is 6 and the target page holds 6 items. In AddExplicitly
                // mode this returns position 0 with incrementedPage true. In any other mode the
                // item is not stored and null is returned.
                if (itemCount >= MaxPerPage)
                {
                    // When a new page is added the item goes to that new page, which is the last
                    // page.
                    if (newPageMode == FeedNewPageEnum.AddExplicitly)
                    {
                        AddPage();
                        pageIndex = PageCount - 1;
                        itemCount = 0;
                        incrementedPage = true;
                    }
                    else
                    {
                         return null;
                    }
                }
                // Page is overwritten with the page actually used, which differs from the
                // requested page when a new page was opened.
                itemToAdd.Page = pageIndex;
                allFeedItems[pageIndex].Add(itemToAdd);
                // The pre-increment means the first item ever added gets ArrivalIndex 1.
                arrivalIndex++;
                itemToAdd.ArrivalIndex = arrivalIndex;
                // itemCount is the item's zero-based slot on its page, read before it was
                // appended.
                return new FeedPosition(itemCount, pageIndex, incrementedPage);
            }
        }
        
        public bool RemoveAt(int position, int page)
        {
            lock (lockObject)
            {
                if (page < 0 || page >= PageCount)
                {
                    return false;
                }
                List<FeedItem> startList = allFeedItems[page];
                if (position < 0 || position >= startList.Count)
                {
                    return false;
                }
                startList.RemoveAt(position);
                //pull items forward from the following pages to fill the gap
                if (PageConnection == FeedPageConnectionEnum.Continous)
                {
                    // Each following page hands its first item to the page before it, stopping at
                    // the first empty page. Example: [a,b,c] [d,e] [] minus b gives [a,c,d] [e]
                    // [].
                    for (; page < PageCount - 1; page++)
                    {
                        List<FeedItem> current = allFeedItems[page];
                        List<FeedItem> next = allFeedItems[page + 1];
                        if (next.Count == 0)
                        {
                            break;
                        }
                        current.Add(next[0]);
                        next.RemoveAt(0);
                    }
                }
                return true;
            }
        }

        public bool Remove(FeedItem itemToRemove)
        {
            lock (lockObject)
            {
                int position;
                int page;
                // C# lock is re-entrant for the thread holding it, so the nested FindItem and
                // RemoveAt calls do not deadlock, and finding and removing happen as one step.
                bool isFound = FindItem(itemToRemove, out position, out page);
                if (!isFound)
                {
                    return false;
                }
                return RemoveAt(position, page);
            }
        }

        public bool FindItem(FeedItem itemToFind, out int position, out int page)
        {
            lock (lockObject)
            {
                page = 0;
                foreach (List<FeedItem> feedItemPage in allFeedItems)
                {
                    position = 0;
                    foreach (FeedItem feedItem in feedItemPage)
                    {
                        // Returns the first match in page order, then position order.
                        if (feedItem == itemToFind)
                        {
                            return true;
                        }
                        position++;
                    }
                    page++;
                }
                position = -1;
                page = -1;
                return false;
            }
        }

        public FeedItem GetItem(int position, int page)
        {
            lock (lockObject)
            {
                if (page < 0 || page >= PageCount)
                {
                    return null;
                }
                List<FeedItem> feedItemList = allFeedItems[page];
                if (position < 0 || position >= feedItemList.Count)
                {
                    return null;
                }
                return feedItemList[position];
            }
        }

        public int GetCount(int page)
        {
            lock (lockObject)
            {
                // An invalid page reads as 0 items instead of throwing.
                if (page < 0 || page >= PageCount)
                {
                    return 0;
                }
                List<FeedItem> feedItemList = allFeedItems[page];
                return feedItemList.Count;
            }
        }

        public FeedPageConnectionEnum PageConnection { get; private set; }

        public bool IsFull
        {
            get
            {
                // True when the count reaches the capacity, so a collection exactly at
                // capacity is reported full.
                return Count >= TotalCapacity;
            }
        }

        public int TotalCapacity
        {
            get
            {
                // Capacity grows as Add opens pages, because it uses the current page count.
                return MaxPerPage * PageCount;
            }
        }

        public int MaxPages { get; private set; }

        public int MaxPerPage { get; private set; }
        
        public int Rows { get; private set; }
        
        public int Columns { get; private set; }

        public int PageCount
        {
            get
            {
                lock (lockObject)
                {
                    // Before Initialize the list is null, and one page is reported.
                    return allFeedItems == null ? 1 : allFeedItems.Count;
                }
            }
        }

        public int Count
        {
            get
            {
                lock (lockObject)
                {
                    int count = 0;
                    // Needs Initialize to have created the list.
                    foreach (List<FeedItem> feedItems in allFeedItems)
                    {
                        count += feedItems.Count;
                    }
                    return count;
                }
            }
        }

        private void AddPage()
        {
            lock (lockObject)
            {
                allFeedItems.Add(new List<FeedItem>());
            }
        }

        private readonly object lockObject = new object();
        private FeedNewPageEnum newPageMode;
        private ViewModel viewModel;

        /// <summary>
        /// Counts every item ever added. Removals do not lower it.
        /// </summary>
        private int arrivalIndex;

        /// <summary>
        /// The outer index is the page, and the inner index is the position on that page.
        /// </summary>
        private List<List<FeedItem>> allFeedItems;
    }
}
