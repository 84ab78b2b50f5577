namespace MILATOR.Wordwall.View.Play.Physics
{
    using System.Windows;
    using MILATOR.Wordwall.View.Play.Controls;

    /// <summary>
    ///     A tile engine that moves tiles around in a straight line, with dragging/inertia.
    /// </summary>
    public class LinearTileEngine : TileEngine
    {
        /// <summary>
        ///     The distance beyond which the velocity is scaled down (to avoid high velocity blasting past the target)
        /// </summary>
        private double MaxDistance = 500;

        /// <summary>
        /// Gets or sets the speed constant
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        ///     Gets or sets the dragging constant
        /// </summary>
        public double Drag { get; set; }

        /// <summary>
        /// Gets or sets the minimum speed before the tile jumps to target
        /// </summary>
        public double MinimumSpeed { get; set; }

        public double JumpThreshold { get; set; }

        protected override void ProcessAnimation(ObjectControl obj)
        {
            // Spokes are rebuilt from their end points instead of being moved by velocity.
            if (obj is SpokeControl)
            {
                this.ProcessAnimation((SpokeControl)obj);
                return;
            }

            var distance = obj.TargetPosition - obj.CurrentPosition;
            var algebraicDistance = distance.Length;
            // This is the squared speed, so MinimumSpeed is in squared units. Example: velocity
            // (3,4) gives 25.
            var algebraicVelocity = (obj.Velocity.X * obj.Velocity.X) + (obj.Velocity.Y * obj.Velocity.Y);

            // can we stop?
            if (algebraicDistance < this.JumpThreshold && algebraicVelocity < this.MinimumSpeed)
            {
                // The tile snaps only when it is both near the target and slow, which avoids
                // endless small oscillation.
                obj.Velocity = new Point(0, 0);
                obj.CurrentPosition = obj.TargetPosition;
                return;
            }

            var velocity = obj.Velocity;

            // cap velocity
            if (algebraicDistance > this.MaxDistance)
            {
                // Only the carried velocity is scaled. Example: a distance of 1000 halves it; the
                // pull added below is not capped.
                velocity = new Point(velocity.X * this.MaxDistance / algebraicDistance, velocity.Y * this.MaxDistance / algebraicDistance);
            }

            // Pulls toward the target by a fraction of the remaining distance. Example: distance
            // (100,0) with Speed 0.1 adds 10 to X.
            velocity += distance * this.Speed;

            // apply drag
            velocity.X *= this.Drag;
            // Drag also scales the new pull; only values below 1 damp the motion.
            velocity.Y *= this.Drag;

            obj.Velocity = velocity;
            obj.CurrentPosition = new Point(obj.CurrentPosition.X + velocity.X, obj.CurrentPosition.Y + velocity.Y);
        }

        private void ProcessAnimation(SpokeControl spoke)
        {
            double width, height;
            Point start, end, middle;
            spoke.CalculateCurrentPositions(out width, out height, out start, out end, out middle);
            spoke.Width = width;
            spoke.Height = height;
            spoke.Start = start;
            spoke.End = end;
            spoke.CurrentPosition = middle;
        }
    }
}
