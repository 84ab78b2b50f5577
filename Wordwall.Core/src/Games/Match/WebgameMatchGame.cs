/*
 * Configures the webgame match activity by adding behaviours on top of MatchGame's own setup. Each
 * instance creates one MatchedResults and one InProgressTracker and hands them to the gesture,
 * restart, reveal, log and submit behaviours, so all of these read and write the same match state.
 * The setup runs the base registration first, then removes the hover-highlight gesture and adds
 * the match-specific gestures, tools and rendering.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Games.Match
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class WebgameMatchGame : MatchGame
	{
		/// <summary>
		/// Built once in the constructor and never reassigned, so every behaviour below that takes
		/// results works on this one object.
		/// </summary>
		private readonly MatchedResults results;
		private readonly InProgressTracker tracker;

		public WebgameMatchGame()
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
			// Must run before the removal below, so that any hover-highlight behaviour it
			// registers is dropped while the rest of the base setup is kept.
			base.InitializeBehaviours();

			// The same list panel is registered separately for the Host and Webgame build
			// contexts, while the chip bay, shape, mirror, zero and side build steps after it are
			// added for Host only.
			AddBehaviour(new ListSortObjectPanelBehaviour(LabelAlignEnum.Right,
			                                              FaceEnum.Front,
			                                              ShuffleEnum.Shuffle,
			                                              null), BuildContextEnum.Host);
			AddBehaviour(new ListSortObjectPanelBehaviour(LabelAlignEnum.Right,
			                                              FaceEnum.Front,
			                                              ShuffleEnum.Shuffle,
			                                              null), BuildContextEnum.Webgame);

			AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
			AddBehaviour(new TileShapeBuildBehaviour(TileShapeEnum.Square), BuildContextEnum.Host);

			AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host);
			AddBehaviour(new ZeroOnFrontBottomBuildBehaviour(), BuildContextEnum.Host);
			AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Double), BuildContextEnum.Host);

			RemoveBehaviour(typeof (HoverToHighlightGestureInputBehaviour));
			AddBehaviour(new HoldToShowMatchedChipsGestureBehaviour(results, ShowMatchedChipsEnum.Labels));
			AddBehaviour(new SwipeToRevealListGestureBehaviour(results, tracker));

			// Three restart behaviours are combined into one tool, and its in-progress and matched
			// parts use the same tracker and results as the reveal tool.
			AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(),
			                                           new InProgressRestartToolBehaviour(tracker),
			                                           new MatchedRestartableRestartToolBehaviour(results, MatchedRevealEnum.Markable)));

			AddBehaviour(new MatchedRevealAnswersToolBehaviour(results, tracker, MatchedRevealEnum.Markable));

			AddBehaviour(new LeaderboardToolBehaviour());

			// Kept in a local so that the same log instance is both registered and passed to
			// ListPlayerSubmitBehaviour.
			var matchLogBehaviour = new MatchLogBehaviour(results);
			AddBehaviour(matchLogBehaviour);
			AddBehaviour(new GroupedZoomBehaviour());

			AddBehaviour(new AtSidePlayerStartBehaviour());
			AddBehaviour(new MatchWebgameInterfaceBehaviour());
			AddBehaviour(new ListPlayerSubmitBehaviour(results, false, matchLogBehaviour, tracker));

			AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
		}

		public override int ListRanking
		{
			get { return 4; }
		}
	}
}
