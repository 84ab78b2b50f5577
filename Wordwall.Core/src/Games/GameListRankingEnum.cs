namespace MILATOR.Wordwall.Core.Games
{
    /// <summary>
    /// Places in the game list of the games whose class names no literal ranking; lower comes
    /// first.
    /// </summary>
    public enum GameListRankingEnum
    {
        MissingWord_NA = 0,
        MissingWord_Sort = 1,
        MissingWord_Unscramble = 3,

        Webgame_Opinion = 4,

        Webgame_Quiz_Self = 5,
    }
}
