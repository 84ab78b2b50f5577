/*
 * Writes the localized game-over text in small black type, centre-aligned and placed at (0,60). It
 * uses one broadcast that is registered as the main entry call.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer
{
    public class GameOverWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public GameOverWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);

            Broadcast.AddCreateText(base.Sprite(null), new WordpadString(Resources.WordpadHandsetGameOver,
                ColourEnum.Black, FontSizeEnum.Small, 160, 1, false), 0, 60, false, TextAlignEnum.Center);
            Broadcast.DebugName = "gameOver";

            AddMainEntryCall(Broadcast);
        }
    }
}
