/*
 * Game log contract: holds LogData, is initialized from a previous log, reacts to timer expiry,
 * restart, supersede and end, and supplies review, leaderboard and results-graph data.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.View;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
	internal interface ILogBehaviour : IBehaviour
	{
		LogData LogData { get; }

		void Initialize (LogData previousLog);
		void TimerExpired();
		void Restart();
		void Supercede();
		void End();

		List<PlayerOptionValue> GetWebgameReview();

		bool HasLeaderboardResults { get; }
		LeaderboardResults GetLeaderboardResults();
		
		bool CanCreateResultsGraph { get; }
		DoubleWithLabelsData GetResultsGraphData (int contextIndex);
	}
}
