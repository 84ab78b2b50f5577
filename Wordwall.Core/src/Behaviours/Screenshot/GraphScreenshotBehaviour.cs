/*
 * Before a screenshot, fills a graph that has no user content with random values, then sends an
 * update for every object. A graph with user content is left unchanged.
 */
using MILATOR.Wordwall.Core.Behaviours.CustomToolbar;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using System;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Screenshot
{
    class GraphScreenshotBehaviour : SilentBehaviour, IScreenshotBehaviour
    {
        private readonly GraphData graphData;

        public GraphScreenshotBehaviour(GraphData graphData)
        {
            this.graphData = graphData;
        }

        public void PrepareForScreenshot()
        {
            if (!graphData.UserContentEntered)
            {
                var random = new Random();
                // The value returned by GetCategories is used as the number of values to set,
                // indexed from 0.
                int length = graphData.GetCategories();
                for (int k = 0; k < length; k++)
                {
                    // Random.Next excludes its upper bound, so each value is from 1 to 10.
                    graphData.SetValue(k, random.Next(1, 11));
                }

                Game.InvokeObjectEventUpdateAll();
            }
        }
    }
}
