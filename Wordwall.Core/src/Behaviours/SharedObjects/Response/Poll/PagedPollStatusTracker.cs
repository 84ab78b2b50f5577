/*
 * Keeps a separate poll status for each page index. Reads and writes go through whichever page
 * PageIndex names, and a page that was never written reads as polling in progress.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
	internal class PagedPollStatusTracker : IPollStatusTracker
	{
		private readonly Dictionary<int, PollEnum> pollStatuses; 

		public PagedPollStatusTracker()
		{
			pollStatuses = new Dictionary<int, PollEnum>();
		}

		public int PageIndex { get; set; }

		public bool IsPollingInProgress => PollStatus == PollEnum.PollingInProgress;

		public PollEnum PollStatus
		{
			get
			{
				PollEnum result;
				return pollStatuses.TryGetValue(PageIndex, out result) ? result : PollEnum.PollingInProgress;
			}
			set { pollStatuses[PageIndex] = value; }
		}
	}
}
