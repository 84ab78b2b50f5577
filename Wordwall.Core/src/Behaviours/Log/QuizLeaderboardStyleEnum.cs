/*
 * Leaderboard style for quizzes: standard or buzzer.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Log
{
	public enum QuizLeaderboardStyleEnum
	{
		Standard,
		Buzzer,
	}
}
