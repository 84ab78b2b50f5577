/*
 * Draws a progress bar over a filled rectangle and reports back when the bar completes. The
 * rectangle starts at (20,61) and is 120 wide, matching the bar's x range of 20 to 140. The bar is
 * handed the second broadcast, which sends app report 0. IsBroadcastPriority returns true for this
 * unit.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units
{
    public class ProgressWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public override bool IsBroadcastPriority
        {
            get
            {
                return true;
            }
        }


        public ProgressWordpadInterfaceUnit()
        {
            CreateBroadcasts(2);

            Broadcasts[0].AddCreateRectangle(base.Sprite(null), 20, 61, 120, 6, ColourEnum.Default, true);
            Broadcasts[0].AddCreateProgressBar(base.Sprite(null), 20, 61, 140, 66, ColourEnum.BrightWhite, true,
                Broadcasts[1]);

            Broadcasts[1].AddAppReport(0);

            Broadcasts[0].DebugName = "progressBar";
            Broadcasts[0].DebugName = "progressSubmit";

            // The entry call is registered by index 0, the broadcast that holds the rectangle and
            // the bar.
            AddMainEntryCall(0);
        }
    }
}
