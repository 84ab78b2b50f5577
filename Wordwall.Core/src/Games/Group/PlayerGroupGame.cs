/*
 * Adds player play to group games. One MatchedResults and one InProgressTracker are created per
 * instance and passed to the gesture, restart, log, submit and reveal behaviours, so they all work
 * on the same match state. The group log is built first so that the submit behaviour can share it.
 * Because the base setup runs first, this method can then swap out the default reveal tool and
 * drop the hover highlighting that GroupGame registered.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Tools;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Group
{
    internal abstract class PlayerGroupGame : GroupGame
    {
        /// <summary>
        /// Protected, so a subclass may pass these same instances to any behaviours it adds.
        /// </summary>
        protected readonly MatchedResults results;
        protected readonly InProgressTracker tracker;

        protected PlayerGroupGame()
        {
            results = new MatchedResults();
            tracker = new InProgressTracker();
        }

        protected override void InitializeBehaviours()
        {
            // Must run first: the ReplaceBehaviour and RemoveBehaviour calls at the end act on
            // behaviours that GroupGame registers.
            base.InitializeBehaviours();

            var groupLog = new GroupLogBehaviour(results);

            // The same object panel type is registered twice, as two separate instances: one for
            // the host build context and one for the webgame.
            AddBehaviour(new GroupListSortObjectPanelBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new GroupListSortObjectPanelBehaviour(), BuildContextEnum.Webgame);

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);

            // Note: Defaults
            AddBehaviour(new TileShapeBuildBehaviour(TileShapeEnum.Square), BuildContextEnum.Host);
            AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new ZeroOnFrontBottomBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Double), BuildContextEnum.Host);

            AddBehaviour(new HoldToShowMatchedChipsGestureBehaviour(results, ShowMatchedChipsEnum.Labels));
            AddBehaviour(new SwipeToRevealGroupGestureBehaviour(results, tracker));

            // Note: Defaults
            AddBehaviour(new LeaderboardToolBehaviour());

            AddBehaviour(new GroupRestartToolBehaviour(results, tracker));

            AddBehaviour(groupLog);

            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new GroupPlayerSubmitBehaviour(results, groupLog, tracker));

            // Puts the group reveal tool, with the shared results and tracker, in place of the
            // default RevealableRevealAnswersToolBehaviour added by GroupGame.
            ReplaceBehaviour(new GroupRevealAnswersToolBehaviour(results, tracker), typeof(RevealableRevealAnswersToolBehaviour));

            RemoveBehaviour(typeof(HoverToHighlightGestureInputBehaviour));
        }
    }
}
