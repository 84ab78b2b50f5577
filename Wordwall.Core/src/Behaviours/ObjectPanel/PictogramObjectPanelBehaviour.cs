/*
 * Builds a pictogram chart for the bar-graph panel: up to three title labels from the content's
 * label items, one pictogram and one label per data item, and a vertical and a horizontal scale.
 * The pictograms and the vertical scale all receive the GraphData given to the constructor. The
 * theme must provide bar, scale and label controls.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Scale;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Properties;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class PictogramObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private const int MainTitleLabelIndex = -1;
        private const int CategoryTitleLabelIndex = -2;
        private const int FrequencyTitleLabelIndex = -3;
        private readonly GraphData graphData;

        public PictogramObjectPanelBehaviour(GraphData graphData)
		{
            this.graphData = graphData;
        }

        public void Configure(IObjectPanel panel)
        {
            IBarGraphObjectPanel graphPanel = (IBarGraphObjectPanel)panel;
        }

        public bool IsTilesVisibleAtStart { get { return false; } }

        public Type ObjectPanelType
        {
            get
            {
                return typeof (IBarGraphObjectPanel);
            }
        }

        public void Build(View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // The cast throws InvalidCastException if the content is not DoubleWithLabelsData.
            var contentData = (DoubleWithLabelsData)(Game.ContentData);
            int barIndex = 0;
            string mainTitle = null;
            string categoryTitle = null;
            string frequencyTitle = null;
            // Label items are read by position: 0 is the main title, 1 the category title, 2 the
            // frequency title; with one label item the other two stay null.
            if (contentData.LabelItems.Count > 0)
                mainTitle = contentData.LabelItems[0].Text;
            if (contentData.LabelItems.Count > 1)
                categoryTitle = contentData.LabelItems[1].Text;
            if (contentData.LabelItems.Count > 2)
                frequencyTitle = contentData.LabelItems[2].Text;
            // Null, empty or whitespace titles get no label, so there are zero to three title
            // labels.
            if(!String.IsNullOrWhiteSpace(mainTitle))
            {
                BarGraphLabelData mainTitleLabel = new BarGraphLabelData(mainTitle, BarGraphLabelTypeEnum.MainTitle);
                Game.ViewModel.Labels.Add(mainTitleLabel);
            }
            if (!String.IsNullOrWhiteSpace(categoryTitle))
            {
                BarGraphLabelData categoryTitleLabel = new BarGraphLabelData(categoryTitle, BarGraphLabelTypeEnum.CategoryTitle);
                Game.ViewModel.Labels.Add(categoryTitleLabel);
            }
            if (!String.IsNullOrWhiteSpace(frequencyTitle))
            {
                BarGraphLabelData frequencyTitleLabel = new BarGraphLabelData(frequencyTitle, BarGraphLabelTypeEnum.FrequencyTitle);
                Game.ViewModel.Labels.Add(frequencyTitleLabel);
            }
            // barIndex links each pictogram to its label; three data items give bars and labels
            // with indices 0, 1 and 2 in content order.
            foreach (var doubleItem in contentData.DoubleItems)
            {
                var typedBar = new PictogramData(doubleItem.Image, barIndex, this.graphData);
                Game.ViewModel.Bars.Add(typedBar);
                var typedLabel = new BarGraphLabelData(doubleItem.Text, barIndex);
                Game.ViewModel.Labels.Add(typedLabel);
                barIndex++;
            }
            var verticalScale = new ScaleData(ScaleOrientation.Vertical, true, this.graphData);
            Game.ViewModel.Scales.Add(verticalScale);
            // The horizontal scale takes the number of data items, while the vertical scale takes
            // the graph data.
            var horizontalScale = new ScaleData(ScaleOrientation.Horizontal, contentData.DoubleItems.Count);
            Game.ViewModel.Scales.Add(horizontalScale);
        }

        public override Wordwall.Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new Wordwall.Core.View.ThemeCapabilities { BarControl = true, ScaleControl = true, LabelControl = true };
        }
	}
}
