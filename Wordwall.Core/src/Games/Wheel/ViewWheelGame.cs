using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Wheel
{
    /// <summary>
    /// Playable wheel of fortune. Displays random segments, user can spin wheel.
    /// </summary>
    internal class ViewWheelGame : WheelGame
    {
        /// <summary>
        /// Adds nothing beyond WheelGame; spinning comes from the base.
        /// </summary>
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
        }

        public override int InternalGameId { get { return 2; } }

        /// <summary>
        /// Listed before the eliminate wheel.
        /// </summary>
        public override int ListRanking { get { return 1; } }
    }
}
