using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    /// <summary>
    /// Resets the data of graph activities. Newly saved graphs should not count as resets and are allowed to have the binds removed.
    /// </summary>
    internal class GraphRestartToolBehaviour : RestartToolBehaviour
    {
        private readonly GraphData graphData;
        public GraphRestartToolBehaviour(GraphData data)
        {
            this.graphData = data;
        }
        /// <summary>
        /// Resets the graph data, then redraws all objects and re-arranges instantly with no
        /// animation.
        /// </summary>
        public override void Run()
        {
            this.graphData.Reset();
            this.Game.InvokeObjectEventUpdateAll();
            this.Game.InvokePanelEventArrange(AnimationEnum.Instant);
        }
        public override bool IsRestartAllowed()
        {
            return true;
        }
    }
}
