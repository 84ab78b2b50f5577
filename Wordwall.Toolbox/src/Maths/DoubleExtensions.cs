/*
 * Keeps degree angles near 0 to 360 and tests whether an angle lies inside an arc given by its
 * start and width.
 */
namespace MILATOR.Wordwall.Toolbox.Maths
{
    public static class DoubleExtensions
    {
        public static double AngleCoerce(this double angle)
        {
            // One shift only: -30 becomes 330 and 370 becomes 10, but -400 stays negative.
            if (angle < 0)
            {
                return angle + 360;
            }
            else if (angle >= 360)
            {
                return angle - 360;
            }
            return angle;
        }

        public static bool IsAngleInRange(this double testAngle, double startAngle, double rangeAngle)
        {
            // Start 350, range 20, test 5: 5-350 = -345 coerces to 15, under 20, so true.
            double angle = AngleCoerce(testAngle - startAngle);
            return angle < rangeAngle;
        }
    }
}
