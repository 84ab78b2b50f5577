/*
 * Holds a single poll status shared across all pages, with a shortcut that tests for polling in
 * progress.
 */
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
	internal class PollStatusTracker : IPollStatusTracker
	{
		public bool IsPollingInProgress => PollStatus == PollEnum.PollingInProgress;

		public PollEnum PollStatus { get; set; }
	}
}
