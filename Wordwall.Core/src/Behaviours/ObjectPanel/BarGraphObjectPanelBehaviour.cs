/*
 * Turns bar-graph content into view objects: up to three optional titles, one bar and one category
 * label per data item, and a vertical and a horizontal scale. Build reads Game.ContentData, which
 * must be a DoubleWithLabelsData, and appends everything to the lists of Game.ViewModel. The
 * GraphData handed to the constructor is shared by every bar and by the vertical scale.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Scale;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel {
    internal class BarGraphObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour {

        private readonly GraphData graphData;

        public BarGraphObjectPanelBehaviour(GraphData graphData) {
            this.graphData = graphData;
        }

        #region IObjectPanelBehaviour Members

        public void Configure(IObjectPanel panel) {
            IBarGraphObjectPanel barPanel = (IBarGraphObjectPanel)panel;
        }

        public bool IsTilesVisibleAtStart {
            get { return false; }
        }

        public Type ObjectPanelType {
            get { return typeof (IBarGraphObjectPanel); }
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex) {
            // The cast throws InvalidCastException if the game's content is of any other type.
            DoubleWithLabelsData contentData = (DoubleWithLabelsData) Game.ContentData;
            int x = 0;

            //title

            string title = null;
            string horizontalScaleTip = null;
            string verticalScaleTip = null;

            // The first three label items are read by position: index 0 is the main title, 1 the
            // category-axis title and 2 the frequency-axis title. Any that are missing stay null.
            if (contentData.LabelItems.Count > 0) {
                title = contentData.LabelItems[0].Text;
            }

            if (contentData.LabelItems.Count > 1) {
                horizontalScaleTip = contentData.LabelItems[1].Text;
            }

            if (contentData.LabelItems.Count > 2) {
                verticalScaleTip = contentData.LabelItems[2].Text;
            }

            // A null, empty or whitespace-only title adds no label, so a blank slot simply leaves
            // that title out.
            if (!string.IsNullOrWhiteSpace(title)) {
                BarGraphLabelData titleData = new BarGraphLabelData(title, BarGraphLabelTypeEnum.MainTitle);
                Game.ViewModel.Labels.Add(titleData);
            }

            if (!string.IsNullOrWhiteSpace(horizontalScaleTip)) {
                BarGraphLabelData titleData = new BarGraphLabelData(horizontalScaleTip, BarGraphLabelTypeEnum.CategoryTitle);
                Game.ViewModel.Labels.Add(titleData);
            }

            if (!string.IsNullOrWhiteSpace(verticalScaleTip)) {
                BarGraphLabelData titleData = new BarGraphLabelData(verticalScaleTip, BarGraphLabelTypeEnum.FrequencyTitle);
                Game.ViewModel.Labels.Add(titleData);
            }

            // x is both the bar's slot and its label's slot, which keeps each bar paired with its
            // label; three items get slots 0, 1 and 2.
            foreach (Item item in contentData.DoubleItems) {
                BarData barData = new BarData(x, graphData);
                Game.ViewModel.Bars.Add(barData);

                BarGraphLabelData labelData = new BarGraphLabelData(item.Text, x);
                Game.ViewModel.Labels.Add(labelData);

                x = x + 1;
            }

            ScaleData verticalScale = new ScaleData(ScaleOrientation.Vertical, true, graphData);
            Game.ViewModel.Scales.Add(verticalScale);

            // The horizontal scale receives the item count (3 for three items), while the vertical
            // scale receives graphData instead.
            ScaleData horizontalScale = new ScaleData(ScaleOrientation.Horizontal, contentData.DoubleItems.Count, false);
            Game.ViewModel.Scales.Add(horizontalScale);
        }

        public ThemeCapabilities GetThemeRequirements() {
            return new ThemeCapabilities {
                BarControl = true,
                ScaleControl = true
            };
        }

        #endregion
    }
}
