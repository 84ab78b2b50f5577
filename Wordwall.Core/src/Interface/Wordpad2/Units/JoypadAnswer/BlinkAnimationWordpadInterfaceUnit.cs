/*
 * Blinks a given object and then reports back to the page. The first broadcast locks keys, starts
 * a regular blink and waits for the duration before chaining to the second. The second clears the
 * motion and sends app report 1, the index that TickGraphicWordpadInterfacePage treats as next.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer
{
    public class BlinkAnimationWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public BlinkAnimationWordpadInterfaceUnit(ResourceReference objectToBlink, int duration)
        {
            CreateBroadcasts(2);

            Broadcasts[0].AddKeyLock();
            Broadcasts[0].AddMotionRegularBlink(objectToBlink, 2);
            // The duration is cast to ushort, so a value outside 0–65535 wraps.
            Broadcasts[0].AddMotionWait((ushort)duration, Broadcasts[1]);
            Broadcasts[1].AddMotionClear();
            Broadcasts[1].AddAppReport(1);

            Broadcast.DebugName = "blinkAnimation";
            Broadcast.DebugName = "blinkReturn";

            AddMainEntryCall(Broadcast);
        }
    }
}
