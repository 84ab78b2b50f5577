namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    /// <summary>
    /// restart tool behaviour for when you just need to reset the score
    /// </summary>
    class ScoreRestartToolBehaviour : RestartToolBehaviour
    {
        /// <summary>
        /// Resets the score only; tiles and progress are left as they are.
        /// </summary>
        public override void Run()
        {
            this.Game.ResetScore();
        }

        public override bool IsRestartAllowed()
        {
            return true;
        }
    }
}
