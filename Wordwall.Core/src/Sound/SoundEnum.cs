namespace MILATOR.Wordwall.Core.Sound
{
    /// <summary>
    /// Each value is an index into the set of sounds, and the total is taken from Count.
    /// </summary>
    public enum SoundEnum // NOTE: added 'Wheel' as of 3.4.05
    {
        TileFlip,
        TilePickup,
        TileDrop,
        TileEliminate,
        TileAppear,
        /// <summary>
        /// TileWheel and the values after it take their numbers from their position, so inserting a
        /// value renumbers every sound below it.
        /// </summary>
        TileWheel,
        ChipAppear,
        ChipDisappear,
        ChipMinor,
        ChipMajor,
        ChipFail,
        GameRestart,
        GameShuffle,
        GameTimeout,
        GameSuccessful,
        GameUnsuccessful,
        GameReveal,
        GameLeaderboard,
        GameRoam,
        GameSpinner,
        GameMenu,
        GameRandomA,
        GameRandomB,
        GameRandomC,
        GameIntro,
        GameExtraA,
        GameExtraB,
        GameExtraC,
        GameExtraD,
        GameExtraE,
        /// <summary>
        /// Count must stay last so that its value, 30 here, equals the number of sounds above it.
        /// </summary>
        Count, // THIS MUST ALWAYS BE MOVED TO THE END OF THE COMMA-DELIMITED LIST
    }
}
