/*
 * Combination game in Together mode. On top of the base restart, zoom and theme behaviours, it
 * adds the combination panel, tap-to-zoom on tiles, swipe-to-deal and hold-to-return gestures, and
 * a validity check on group sizes.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Validity;

namespace MILATOR.Wordwall.Core.Games.Combination
{
    internal class TogetherCombinationGame : CombinationGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new CombinationObjectPanelBehaviour(), null);
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile), null);
            // The deal and return gestures are both given CombinationModeEnum.Together; keep the
            // two values in step when changing the mode.
            AddBehaviour(new SwipeToDealCombinationGestureInputBehaviour(CombinationModeEnum.Together), null);
            AddBehaviour(new HoldToReturnToDeckGestureInputBehaviour(CombinationModeEnum.Together), null);
            AddBehaviour(new EqualSizedGroupsValidityBehaviour(), null);
        }

        public override int InternalGameId
        {
            get { return 1; }
        }

        public override int ListRanking
        {
            get { return 1; }
        }
    }
}
