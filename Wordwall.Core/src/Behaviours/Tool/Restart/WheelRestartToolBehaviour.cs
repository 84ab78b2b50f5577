/*
 * Runs the shared restart, then rebuilds the wheel.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    internal class WheelRestartToolBehaviour : RestartableRestartToolBehaviour
    {
        public override void Run()
        {
            base.Run();
            Game.InvokeObjectEventRebuildWheel();
        }
    }
}
