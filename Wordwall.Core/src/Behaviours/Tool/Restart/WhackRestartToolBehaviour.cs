using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    /// <summary>
    /// used to restart single moles games - override the base class updaterestartallowed behaviour
    /// to disable the GAME RESTART tool (and use this one instead)
    /// </summary>
    class WhackRestartToolBehaviour : RestartToolBehaviour
    {
        private readonly WhackGameTracker gameTracker;

        public WhackRestartToolBehaviour(WhackGameTracker gameTracker)
        {
            this.gameTracker = gameTracker;
        }

        public override void Run()
        {
            // Resets the tracker before progress returns to Play.
            this.gameTracker.Restart();
            Game.Progress = ProgressEnum.Play;
            // An empty message clears the high-priority progress text.
            this.Game.InvokeGameEventDisplayProgress(string.Empty, DisplayProgressEnum.HighPriorityPermanent);
        }

        public override bool IsRestartAllowed()
        {
            // Enabled only after game over.
            return Game.Progress == ProgressEnum.PostGameOver;
        }

    }
}
