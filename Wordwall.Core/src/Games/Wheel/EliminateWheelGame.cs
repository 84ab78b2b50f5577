/*
 * Extends the wheel game with holding on a segment to eliminate it and a wheel-specific restart
 * tool, both added after WheelGame's own behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Wheel
{
    /// <summary>
    /// Playable wheel of fortune. Displays random segments, user can eliminate segments.
    /// </summary>
    internal class EliminateWheelGame : WheelGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new HoldToEliminateSegmentGestureInputBehaviour());
            AddBehaviour(new WheelRestartToolBehaviour());
        }

        /// <summary>
        /// ViewWheelGame uses id 2 and ranks 1.
        /// </summary>
        public override int InternalGameId { get { return 1; } }

        public override int ListRanking { get { return 2; } }
    }
}
