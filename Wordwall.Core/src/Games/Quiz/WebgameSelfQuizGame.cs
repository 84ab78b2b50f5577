/*
 * Sets up a self-paced quiz played as a webgame. The constructor makes one results object and one
 * paged poll status tracker. These are handed to the page, gesture, tool, log and submit
 * behaviours so they share the same state. InitializeBehaviours replaces the base object panel and
 * page behaviours, gives the host separate index and content panels, and ties several behaviours
 * to whether the first page is showing.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Selectors;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Quiz
{
	internal class WebgameSelfQuizGame : QuizGame
	{
		public WebgameSelfQuizGame()
		{
			sResults = new QuizResults(true);
			sStatus = new PagedPollStatusTracker();
		}

		//Properties
		public override int InternalGameId { get { return (int)GameTypeEnum.QuizSelfWebgame; } }

		public override int ListRanking { get { return (int)GameListRankingEnum.Webgame_Quiz_Self; } }

		/// <summary>
		/// Created once per game in the constructor and passed to many behaviours below, so each of
		/// them sees the same quiz results.
		/// </summary>
		private readonly QuizResults sResults;

		private readonly PagedPollStatusTracker sStatus;

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// Passed alongside behaviours below so poll gestures and tools are tied to pages after
			// the first, and the flip gesture to the first page only.
			Func<bool> isNotFirstPage = () => { return PageIndex != 0; };
			Func<bool> isFirstPage = () => { return PageIndex == 0; };

			// The base panel is removed so the host can hold an index panel and a content panel in
			// its place.
			RemoveBehaviour(typeof(IObjectPanelBehaviour));
            
			QuizObjectPanelBehaviour eContentObjectPanelBehaviour = new QuizObjectPanelBehaviour(false, true);
			IObjectPanelBehaviour eContentObjectPanel = eContentObjectPanelBehaviour;
			AddBehaviour(eContentObjectPanelBehaviour, BuildContextEnum.Host);

			QuizIndexPanelBehaviour eIndexObjectPanelBehaviour = new QuizIndexPanelBehaviour();
			IObjectPanelBehaviour eIndexObjectPanel = eIndexObjectPanelBehaviour;
			AddBehaviour(eIndexObjectPanelBehaviour, BuildContextEnum.Host);

			// The selector receives both host panels, the index panel first and the content panel
			// second.
			AddBehaviour(new FirstPageIndexPanelSelectorBehaviour(eIndexObjectPanel, eContentObjectPanel));

			// The webgame side gets its own quiz panel, differing from the host content panel in
			// its second flag.
			AddBehaviour(new QuizObjectPanelBehaviour(false, false), BuildContextEnum.Webgame);

			// These three build steps are tied to the content panel, not the index panel.
			AddBehaviour(new TopLetterBuildBehaviour(), BuildContextEnum.Host, eContentObjectPanel);
			AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host, eContentObjectPanel);
			AddBehaviour(new ZeroOnBackBottomBuildBehaviour(), BuildContextEnum.Host, eContentObjectPanel);

			AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);

			// The base page behaviour is swapped for one that shares the results and status
			// objects.
			RemoveBehaviour(typeof(IPageBehaviour));
			AddBehaviour(new SelfQuizPageBehaviour(sResults, sStatus));

			AddBehaviour(new HoldToShowPollChipsGestureBehaviour(sResults), isNotFirstPage);
			AddBehaviour(new SwipeToRevealPollGestureBehaviour(sResults, sStatus), isNotFirstPage);

			AddBehaviour(new SwipeToFlipGestureInputBehaviour(false), isFirstPage);

			AddBehaviour(new ShowPollResultsToolBehaviour(sResults, sStatus), isNotFirstPage);
			AddBehaviour(new ShowPollChipsToolBehaviour(sResults, sStatus), isNotFirstPage);

			AddBehaviour(new LeaderboardToolBehaviour());

			// Kept in a local so the submit behaviour below can be given this same log instance.
			QuizLogBehaviour eLogBehaviour = new QuizLogBehaviour(sResults, QuizLeaderboardStyleEnum.Standard, true);
			AddBehaviour(eLogBehaviour);

			AddBehaviour(new SelfQuizPlayerStartBehaviour());
			AddBehaviour(new SelfPacedQuizWebgameInterfaceBehaviour());
			AddBehaviour(new SelfQuizPlayerSubmitBehaviour(sResults, sStatus, eLogBehaviour));

			AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
		}
	}
}
