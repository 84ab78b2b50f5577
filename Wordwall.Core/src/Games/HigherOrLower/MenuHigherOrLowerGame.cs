/*
 * Playable higher-or-lower game: on top of the four behaviours from the base class it adds the
 * higher-or-lower engine and a success-or-failure game over.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.GameOver;

namespace MILATOR.Wordwall.Core.Games.HigherOrLower
{
    internal class MenuHigherOrLowerGame : HigherOrLowerGame
    {
        protected override void InitializeBehaviours()
        {
            // The base call comes first, so the panel, zoom, theme and restart tool are registered
            // before the engine and game over.
            base.InitializeBehaviours();
            AddBehaviour(new HigherOrLowerEngineBehaviour());
            AddBehaviour(new SuccessOrFailureGameOverBehaviour());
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
