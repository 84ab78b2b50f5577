/*
 * Handles submitting a grid answer from the handset keys. The main broadcast registers a Delete
 * key action and hands Return to the second broadcast. The second broadcast locks editing, clears
 * motion, returns all textbox content and registers Return key actions of its own.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer
{
    public class GridSubmitWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public GridSubmitWordpadInterfaceUnit()
        {
            CreateBroadcasts(2);

            Broadcast.AddKeyAction(KeyEnum.Delete);
            Broadcast.AddKeyAction(KeyEnum.Return, Broadcasts[1], true);
            Broadcast.AddKeyAction(KeyEnum.Return, Broadcasts[1], true);
            Broadcast.DebugName = "gridSubmitAction";

            // The steps run in order: editing is locked before the motion is cleared and the
            // textbox contents are returned.
            Broadcasts[1].AddEditLock(true, false, false);
            Broadcasts[1].AddMotionClear();
            Broadcasts[1].AddTextboxReturnAll();
            Broadcasts[1].AddKeyAction(KeyEnum.Return);
            Broadcasts[1].AddKeyAction(KeyEnum.Return);
            Broadcasts[1].DebugName = "gridSubmitReturn";

            AddMainEntryCall(Broadcast);
        }
    }
}
