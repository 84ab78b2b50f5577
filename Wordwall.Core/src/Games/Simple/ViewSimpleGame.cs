/*
 * A simple game that keeps the base game's behaviours and only sets its own internal id (3) and
 * list ranking (1).
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Simple
{
	class ViewSimpleGame : SimpleGame
	{
		public override int InternalGameId => 3;
        public override int ListRanking => 1;

		public ViewSimpleGame()
		{
		}
	}
}
