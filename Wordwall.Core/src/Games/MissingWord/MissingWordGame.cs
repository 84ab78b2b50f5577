/*
 * Sets up the missing-word activities. MissingWordGame registers only single-object zoom and a
 * hover-highlight gesture, and WebgameMissingWordGame builds on that. The webgame variant creates
 * one MatchedResults and one InProgressTracker per instance and passes them to its gesture,
 * restart, reveal, log and submit behaviours, so they share match state. Its setup follows the
 * same pattern as WebgameMatchGame, but uses a missing-word panel, log and submit behaviour and
 * the Places option for held chips.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.MissingWord
{
	internal abstract class MissingWordGame : WordwallGame
	{
		protected MissingWordGame()
		{
		}

		protected override void InitializeBehaviours()
		{
			AddBehaviour(new SingleObjectZoomBehaviour());
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
		}
	}

	// ReSharper disable once ClassNeverInstantiated.Global
	internal class WebgameMissingWordGame : MissingWordGame
	{
		private readonly MatchedResults results;
		private readonly InProgressTracker tracker;

		public WebgameMissingWordGame()
		{
			results = new MatchedResults();
			tracker = new InProgressTracker();
		}

		public override int InternalGameId
		{
			get { return 5; }
		}

		protected override void InitializeBehaviours()
		{
			// Runs first so that the hover-highlight gesture it adds is in place to be removed
			// below.
			base.InitializeBehaviours();

			// Registered once per build context, while the chip bay, mirror, zero and side build
			// steps are added for Host only.
			AddBehaviour(new MissingWordSortObjectPanelBehaviour(), BuildContextEnum.Host);
			AddBehaviour(new MissingWordSortObjectPanelBehaviour(), BuildContextEnum.Webgame);

			AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);

			AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host);
			AddBehaviour(new ZeroOnFrontBottomBuildBehaviour(), BuildContextEnum.Host);
			AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Double), BuildContextEnum.Host);

			RemoveBehaviour(typeof (HoverToHighlightGestureInputBehaviour));
			AddBehaviour(new HoldToShowMatchedChipsGestureBehaviour(results, ShowMatchedChipsEnum.Places));
			AddBehaviour(new SwipeToRevealListGestureBehaviour(results, tracker));

			// The in-progress and matched restart parts share tracker and results with the reveal
			// tool registered next.
			AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(),
			                                           new InProgressRestartToolBehaviour(tracker),
			                                           new MatchedRestartableRestartToolBehaviour(results, MatchedRevealEnum.Markable)));

			AddBehaviour(new MatchedRevealAnswersToolBehaviour(results, tracker, MatchedRevealEnum.Markable));
			AddBehaviour(new LeaderboardToolBehaviour());

			// Held in a local so that the same log instance is also given to
			// MissingWordPlayerSubmitBehaviour.
			var missingWordLogBehaviour = new MissingWordLogBehaviour(results);
			AddBehaviour(missingWordLogBehaviour);

			AddBehaviour(new AtSidePlayerStartBehaviour());

			AddBehaviour(new MatchWebgameInterfaceBehaviour());

			AddBehaviour(new MissingWordPlayerSubmitBehaviour(results, missingWordLogBehaviour, tracker));

			AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
		}

		public override int ListRanking
		{
			get { return 4; }
		}
	}
}
