/*
 * Fills an empty graph from the game's content, with one category per content item, and then marks
 * the initial entry as finished.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class GraphDataBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        private readonly GraphData graphData;
        private readonly bool ignoreValues;

        public GraphDataBuildBehaviour(GraphData graphData, bool ignoreValues)
        {
            this.graphData = graphData;
            this.ignoreValues = ignoreValues;
        }

        #region IBuildBehaviour Members
        /// <summary>
        /// Example: items "Red" and "Blue", whose Text1 values convert to 3 and 5, become category
        /// 0 "Red" with 3 and category 1 "Blue" with 5. With ignoreValues set, both get 0. A graph
        /// that already has categories is left untouched.
        /// </summary>
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // On adding new tiles,
            //  this should only build if the data is empty
            if (graphData.GetCategories() != 0) return;
            // The cast fails unless the game's content is a DoubleWithLabelsData.
            DoubleWithLabelsData doubleContentData = (DoubleWithLabelsData)Game.ContentData;
            int i = 0;
            foreach (var item in doubleContentData.DoubleItems)
            {
                graphData.CreateCategoryData(i, item.Text.StripTags(), ignoreValues ? 0 : item.Text1.ConvertWordwallXmlToInteger());
                i++;
            }
            // Called once, after every item has been added.
            graphData.InitialContentEntryFinished();
        }
        #endregion
    }
}
