/*
 * Registers a sketch game over, a single-object zoom given 1.1 and a hard restart tool; the number
 * and pairs games use the zoom's parameterless form instead.
 */
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.Sketch
{
    /// <summary>
    /// Base class for a sketch-like game.
    /// </summary>
    internal abstract class SketchGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            AddBehaviour(new SketchGameOverBehaviour());
            AddBehaviour(new SingleObjectZoomBehaviour(1.1));
            AddBehaviour(new HardRestartToolBehaviour());
        }
    }
}
