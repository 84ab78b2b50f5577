/*
 * Poll display states: in progress, summed results, or individual results.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum PollEnum
	{
		PollingInProgress,
		SumResults,
		IndividualResults,
	}
}
