/*
 * Changes the value of any scorable object by one per flick. Up or right increments and down or
 * left decrements, with no lower bound here. After each flick all objects are refreshed and the
 * panel is rearranged instantly.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Objects are scored by flicking an alias property by one and monitoring the total for whether it is correct
    /// </summary>
    internal class SwipeForPointsGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        protected void FlickScorableTile(GestureInfo gesture, IScorableObjectData obj)
        {
            var isScoreUp = gesture.Type == GestureEnum.UpFlick || gesture.Type == GestureEnum.RightFlick;
            var isScoreDown = gesture.Type == GestureEnum.DownFlick || gesture.Type == GestureEnum.LeftFlick;

            var scorable = obj;
            if (isScoreUp)
            {
                scorable.IncrementValue();
            }
            // The two checks are independent. A flick in neither direction changes no value but
            // still triggers the refresh.
            if (isScoreDown)
            {
                scorable.DecrementValue();
            }
            Game.InvokeObjectEventUpdateAll();
            Game.InvokePanelEventArrange(AnimationEnum.Instant);
        }

        public override void OnObjectCommandGestureInput(Wordwall.Core.ObjectDatas.ObjectData obj, GestureInfo gesture)
        {
            if (obj is IScorableObjectData && gesture.IsGestureFlick())
            {
                // Non-scorable objects and non-flick gestures are ignored.
                FlickScorableTile(gesture, (IScorableObjectData)obj);
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeForPoints; }
        }
    }
}
