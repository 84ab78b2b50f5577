namespace MILATOR.Webgames.Shared.Helpers
{
    public static class GameHelper
    {
        /// <summary>
        /// True only for ids 51, 21 and 20; every other id, including unknown ones, gives false.
        /// </summary>
        public static bool IsWebgameSelfPaced(int webgameId)
        { 
            if (webgameId == 51 || webgameId == 21 || webgameId == 20) // Check if web game is self-quiz or sketch category brainstorm or text category brainstorm
                return true;

            return false;
        }
    }
}
