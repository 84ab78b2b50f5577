/*
 * Builds three broadcasts: a trigger that starts the first subroutine when the special key is
 * pressed, followed by the two subroutines themselves. With autoFlip, each subroutine binds the
 * same key to the other one, so repeated presses alternate between them. Only the trigger is a
 * main entry call, and the unit reports itself as not optimizable.
 */
namespace MILATOR.Response.Wordpad.Interface.Units
{
    public class FlipFlopSubroutineWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private bool onLeftButton;

        private PaintStream firstSubroutine;
        private PaintStream secondSubroutine;

        public override bool IsOptimizable { get { return false; } }

        public FlipFlopSubroutineWordpadInterfaceUnit(PaintStream firstSubroutine, PaintStream secondSubroutine, bool onLeftButton = true, bool autoFlip = true)
        {
            this.onLeftButton = onLeftButton;
            this.secondSubroutine = secondSubroutine;
            this.firstSubroutine = firstSubroutine;

            // Slots 1 and 2 are null here and are filled with the subroutines below, after the
            // trigger has been set up.
            Broadcasts = new PaintStream[]
            {
                new PaintStream("submitTrigger"),
                null,
                null
            };

            // The trigger always starts from the first subroutine, whatever state was last
            // reached.
            FlipToFirst(Broadcasts[0]);     // submit trigger

            Broadcasts[1] = firstSubroutine;

            if (autoFlip)
                FlipToSecond(Broadcasts[1]);

            Broadcasts[2] = secondSubroutine;

            if (autoFlip)
                FlipToFirst(Broadcasts[2]);

            // Only the trigger is called from the main entry. The subroutines are reached only
            // through the key actions bound to them.
            AddMainEntryCall(0);
        }

        /// <summary>
        /// Public, so that callers can add the flip to other streams themselves, for example when
        /// autoFlip is false.
        /// </summary>
        public void FlipToFirst(PaintStream paintStream)
        {
            // The key is the left special key when onLeftButton is set and the right special key
            // otherwise.
            paintStream.AddKeyAction(onLeftButton ? KeyEnum.LeftSpecial : KeyEnum.RightSpecial, firstSubroutine, true);
        }

        public void FlipToSecond(PaintStream paintStream)
        {
            paintStream.AddKeyAction(onLeftButton ? KeyEnum.LeftSpecial : KeyEnum.RightSpecial, secondSubroutine, true);
        }
    }
}
