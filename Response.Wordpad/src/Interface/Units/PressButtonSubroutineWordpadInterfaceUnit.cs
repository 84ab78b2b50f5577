/*
 * A trigger broadcast binds the left or right special key to the given subroutine. The subroutine
 * is kept as the second broadcast, and only the trigger is registered as a main entry call.
 */
namespace MILATOR.Response.Wordpad.Interface.Units
{
    public class PressButtonSubroutineWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public PressButtonSubroutineWordpadInterfaceUnit(PaintStream subroutine, bool onLeftButton)
        {
            Broadcasts = new PaintStream[]
            {
                new PaintStream("submitTrigger"),
                null
            };

            // Trigger broadcast

            Broadcasts[0].AddKeyAction(onLeftButton ? KeyEnum.LeftSpecial : KeyEnum.RightSpecial, subroutine, true);

            // Subroutine broadcast

            Broadcasts[1] = subroutine;

            AddMainEntryCall(0);
        }
    }
}
