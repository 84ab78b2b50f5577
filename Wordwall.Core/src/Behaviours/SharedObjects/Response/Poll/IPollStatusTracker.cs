/*
 * Holds a settable poll status and reports whether polling is in progress.
 */
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
	internal interface IPollStatusTracker
	{
		PollEnum PollStatus { get; set; }

		bool IsPollingInProgress { get; }
	}
}
