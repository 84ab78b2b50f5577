using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Application.Sound
{
    /// <summary>
    /// The theme sounds that the application itself plays, outside any game.
    /// </summary>
    public static class WordwallAppSounds
    {
        /// <summary>
        /// Played when an overlay menu is closed.
        /// </summary>
        public const SoundEnum SwitchMenu = SoundEnum.GameMenu;
    }
}
