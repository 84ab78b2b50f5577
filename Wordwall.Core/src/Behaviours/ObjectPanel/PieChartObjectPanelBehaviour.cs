/*
 * Builds a pie chart: each data item adds a pie segment, a chip place and a text label sharing the
 * item's index, followed by an optional main title and a no-data message. Every segment receives
 * the GraphData given to the constructor. Configure does nothing, and the theme only needs a pie
 * control.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Toolbox.Xml;
using Str = MILATOR.Wordwall.Localization.Resources;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class PieChartObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly GraphData graphData;

        public PieChartObjectPanelBehaviour(GraphData graphData)
		{
            this.graphData = graphData;
        }

		public override Wordwall.Core.View.ThemeCapabilities GetThemeRequirements()
		{
            return new Wordwall.Core.View.ThemeCapabilities { PieControl = true };
        }

        public void Configure(IObjectPanel panel)
        {
        }

        public Type ObjectPanelType
        {
            get { return typeof (IPieChartObjectPanel); }
        }

        public void Build(View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var contentData = (DoubleWithLabelsData)(Game.ContentData);
            var doubles = contentData.DoubleItems;
            // Four data items give pies, places and labels with indices 0 to 3.
            for (int index = 0; index < doubles.Count; index++)
            {
                var item = doubles[index];
                Game.ViewModel.Pies.Add(new PieData(index, this.graphData));
                Game.ViewModel.Places.Add(new PieChipPlaceData(index));
                Game.ViewModel.Labels.Add(new PieLabelData(item.Text, index));
            }
            var labels = contentData.LabelItems;
            // Tags are stripped only for the blank check; the title keeps its original text.
            // Element 0 is read only when the content has at least one label item.
            if (labels.Count > 0 && !String.IsNullOrWhiteSpace(labels[0].Text.StripTags()))
                Game.ViewModel.Labels.Add(new PieLabelData(labels[0].Text, PieLabelTypeEnum.MainTitle, -1));
            // The no-data label is added on every Build, with index -1 like the title, using the
            // localized GameGraphNoData text.
            Game.ViewModel.Labels.Add(new PieLabelData(Str.GameGraphNoData, PieLabelTypeEnum.NoData, -1));
        }

        public bool IsTilesVisibleAtStart { get { return false; } }

    }
}
