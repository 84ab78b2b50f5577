/*
 * Builds the webgame form of the player opinion game. After the base behaviours are set up, it
 * adds a webgame opinion interface and a single-sided tile renderer with labels, and it reports
 * its own game id and list ranking.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;

namespace MILATOR.Wordwall.Core.Games.Opinion
{
	internal class WebgameOpinionGame :PlayerOpinionGame
	{
		//Properties
		public override int InternalGameId
		{
			get { return (int)GameTypeEnum.OpinionWebgame; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new OpinionWebgameInterfaceBehaviour());
			AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
		}

		public override int ListRanking { get { return (int)GameListRankingEnum.Webgame_Opinion; } }

		//Constructor
		public WebgameOpinionGame() { }
	}
}
