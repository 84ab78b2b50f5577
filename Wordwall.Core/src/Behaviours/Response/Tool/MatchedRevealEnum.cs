namespace MILATOR.Wordwall.Core.Behaviours.Response.Tool
{
	/// <summary>
	/// Markable is first, so it is the default value of this enum.
	/// </summary>
	internal enum MatchedRevealEnum
	{
		Markable,
		RankingScore,
		VoteCount, // number of people who chose it
	}
}
