using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    /// <summary>
    /// tool that allows any response activity to launch its leaderboard
    /// this was originally part of greediness, then shared by response
    /// now shared with all scratchie games and autocorrect unit
    /// </summary>
    class LeaderboardToolBehaviour : ToolBehaviour
    {

        /// <summary>
        /// override from the base class to provide the leaderboard tool
        /// </summary>
        public override MenuCommand MenuCommand
        {
            get
            {
                // The trailing 12 is passed on to MenuCommand unchanged.
                return new MenuCommand(
                    this,
                    Resources.GameMenuLeaderboard,
                    AlwaysVisible,
                    IsMenuEnabled,
                    12
                    );
            }
        }

        /// <summary>
        /// shows the leaderboard now
        /// </summary>
        public override void Run()
        {
            ResponseHelper.ShowLeaderboard(Game);
        }

        /// <summary>
        /// enabled only when there are players with leaderboard results
        /// </summary>
        private bool IsMenuEnabled()
        {
            return this.Game.Register != null
                && this.Game.Register.Players.Count > 0
                && this.Game.HasLeaderboardResults;
        }
    }
}
