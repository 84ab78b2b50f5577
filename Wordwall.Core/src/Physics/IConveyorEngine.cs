/*
 * Conveyor engine contract with a settable position, a revertable position change event, and start
 * and stop control.
 */
namespace MILATOR.Wordwall.Core.Physics
{
    public interface IConveyorEngine
    {
        double Position { get; set; }
        event RevertableEventHandler PositionChanged;
        void Start();
        void Stop();
    }

    public delegate void RevertableEventHandler(object sender, RevertableEventArgs e);
}
