/*
 * Reveal variant of the maths game: it keeps what the maths base adds and layers on tile tools
 * (shuffle, spinner and roaming pickers, restore of eliminated tiles), a build behaviour that
 * mirrors the front onto the back, and two gestures, swipe to flip and hold to eliminate.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.Maths
{
    internal class RevealMathsGame : MathsGame
    {
        public override int InternalGameId
        {
            get { return 1; }
        }

        public override int ListRanking
        {
            get { return 1; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new StupidShuffleToolBehaviour());
            // The spinner picker is given an extra true argument that the roaming picker below
            // does not take; both use the normal tile mode.
            AddBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.Normal, true));
            AddBehaviour(new RoamingPickerToolBehaviour(PickerTileModeEnum.Normal));
            AddBehaviour(new RestoreEliminatedToolBehaviour());
            AddBehaviour(new MirrorFrontOnBackTopBuildBehaviour());
            AddBehaviour(new SwipeToFlipGestureInputBehaviour());
            AddBehaviour(new HoldToEliminateTileGestureInputBehaviour());
        }
    }
}
