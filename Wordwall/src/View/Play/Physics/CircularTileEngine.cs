/*
 * Animates objects in polar coordinates on each tick of the base engine: spider tiles step their
 * angle and radius toward the target, and spokes recompute their geometry. Polar values are
 * derived from the cartesian target and current positions whenever IsPolarCalculated is false.
 * They are then stepped and written back through CurrentPolarToCartesian. The flag is cleared only
 * when both differences fall under their thresholds and the tile snaps to its target.
 */
namespace MILATOR.Wordwall.View.Play.Physics
{
    using System;

    using MILATOR.Wordwall.View.Play.Controls;

    /// <summary>
    ///     The circular tile engine.
    /// </summary>
    public class CircularTileEngine : TileEngine
    {
        public double AdditionalRadiusSpeed { get; set; }

        public double AdditionalAngleSpeed { get; set; }

        public double RadiusSpeed { get; set; }

        public double AngleSpeed { get; set; }

        /// <summary>
        /// A remaining difference smaller than a threshold is closed in one step instead of being
        /// stepped further.
        /// </summary>
        public double AngleJumpThreshold { get; set; }

        public double RadiusJumpThreshold { get; set; }

        protected override void ProcessAnimation(ObjectControl obj)
        {
            if (obj is SpiderTileControl)
            {
                this.ProcessAnimation((SpiderTileControl)obj);
            }

            // An object that is neither a SpiderTileControl nor a SpokeControl is left unchanged
            // by this engine.
            if (obj is SpokeControl)
            {
                this.ProcessAnimation((SpokeControl)obj);
            }
        }

        private void ProcessAnimation(SpokeControl spoke)
        {
            double width, height;
            System.Windows.Point start, end, middle;
            // The spoke's size and end points all come from CalculateCurrentPositions, and the
            // middle point becomes its current position.
            spoke.CalculateCurrentPositions(out width, out height, out start, out end, out middle);
            spoke.Width = width;
            spoke.Height = height;
            spoke.Start = start;
            spoke.End = end;
            spoke.CurrentPosition = middle;
        }

        private void ProcessAnimation(SpiderTileControl polar)
        {
            if (!polar.IsPolarCalculated)
            {
                polar.TargetCartesianToPolar();
                polar.CurrentCartesianToPolar();
                polar.IsPolarCalculated = true;
            }

            // With ForceClockwise null the difference is wrapped into [-π, π] for the shortest
            // turn, e.g. target 0.2, current 6.0 gives -5.8, plus 2π is about 0.48. True or false
            // forces a positive or negative step, and the 0.1 tolerance keeps a tiny opposite
            // difference from becoming a full turn.
            var angelToProcess = polar.TargetAngle - polar.CurrentAngle;
            if (polar.ForceClockwise == true)
            {
                if (angelToProcess < -0.1)
                {
                    angelToProcess = angelToProcess + (2 * Math.PI);
                }
            }
            else if (polar.ForceClockwise == false)
            {
                if (angelToProcess > 0.1)
                {
                    angelToProcess = angelToProcess - (2 * Math.PI);
                }
            }
            else
            {
                if (angelToProcess > Math.PI)
                {
                    angelToProcess = angelToProcess - (2 * Math.PI);
                }

                if (angelToProcess < -Math.PI)
                {
                    angelToProcess = angelToProcess + (2 * Math.PI);
                }
            }

            var radiusToProcess = polar.TargetRadius - polar.CurrentRadius;

            var shouldAngleJump = Math.Abs(angelToProcess) < this.AngleJumpThreshold;
            var shouldRadiusJump = Math.Abs(radiusToProcess) < this.RadiusJumpThreshold;

            if (shouldAngleJump && shouldRadiusJump)
            {
                polar.CurrentRadius = polar.TargetRadius;
                polar.CurrentAngle = polar.TargetAngle;
                polar.CurrentPosition = polar.TargetPosition;
                // Clearing the flag makes the next pass re-derive polar values from the cartesian
                // positions.
                polar.IsPolarCalculated = false;
                return;
            }

            if (shouldAngleJump)
            {
                polar.CurrentAngle = polar.TargetAngle;
            }
            else
            {
                // A constant step toward the target plus a share of what remains, e.g. AngleSpeed
                // 0.01, AdditionalAngleSpeed 0.1 and difference 0.5 give 0.01 + 0.05 = 0.06.
                polar.CurrentAngle += (this.AngleSpeed * Math.Sign(angelToProcess)) + (this.AdditionalAngleSpeed * angelToProcess);
            }

            if (shouldRadiusJump)
            {
                polar.CurrentRadius = polar.TargetRadius;
            }
            else
            {
                polar.CurrentRadius += (this.RadiusSpeed * Math.Sign(radiusToProcess)) + (this.AdditionalRadiusSpeed * radiusToProcess);
            }

            // Only the stepped polar values move the tile, so this conversion must follow both
            // updates.
            polar.CurrentPolarToCartesian();
        }
    }
}
