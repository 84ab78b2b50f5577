/*
 * Builds a single broadcast that fills the 160 by 128 screen red, repeats a full update 25 times
 * and then puts the handset to sleep.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units
{
    public class KickWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public KickWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);
            Broadcasts[0].AddCreateRectangle(Sprite(), 0, 0, 160, 128, ColourEnum.Red, false);
            for (int i = 0; i < 25; i++)
            {
                Broadcasts[0].AddUpdateAll();
            }
            Broadcasts[0].AddSleep();
            Broadcast.DebugName = "kicker";
            AddMainEntryCall(0);
        }
    }
}
