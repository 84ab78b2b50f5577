namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    /// <summary>
    /// This engine is very simple. It just scrolls the tiles across the screen at a fixed speed.
    /// </summary>
    internal class ContinuousConveyorEngineBehaviour : ConveyorEngineBehaviour
    {
        private const double targetVelocity = 0.01;
        private const double startAcceleration = 0.000025;

        #region Tile progress engine
        protected override void Tick(double time)
        {
            // Velocity rises by 0.000025 per nominal frame to 0.01 tiles per frame, about 0.5
            // tiles per second, after roughly 400 frames.
            if (velocity < targetVelocity)
            {
                acceleration = startAcceleration;
            }
            else
            {
                acceleration = 0;
            }
            velocity += acceleration * time;


            position += velocity * time;
        }
        #endregion
    }
}
