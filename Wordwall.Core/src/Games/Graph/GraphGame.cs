/*
 * Base for graph games that show one set of labelled values as a bar graph, a pie chart, a tally
 * and, when every item has an image, a pictogram, with a page-per-panel selector switching between
 * them. The GraphData created in the constructor is shared by every panel, the screenshot
 * behaviour and the highlighter, which also receives this game. InitializeBehaviours reads
 * ContentData before registering anything, because the item images decide which panels exist.
 */
using System.Linq;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.CustomToolbar;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Selectors;
using MILATOR.Wordwall.Core.Behaviours.Screenshot;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;

namespace MILATOR.Wordwall.Core.Games.Graph
{
    internal abstract class GraphGame : WordwallGame
    {
        /// <summary>
        /// Assigned during InitializeBehaviours; panel3 stays null unless every item has an image.
        /// </summary>
        protected IObjectPanelBehaviour panel0;
        protected IObjectPanelBehaviour panel1;
        protected IObjectPanelBehaviour panel2;
        protected IObjectPanelBehaviour panel3;

        protected readonly GraphHighlighter highlighter;
        protected readonly GraphData graphData;
        protected bool hasAllImages;

        protected GraphGame()
        {
            graphData = new GraphData();
            highlighter = new GraphHighlighter(graphData, this);
        }

        protected override void InitializeBehaviours()
        {
            // The cast throws InvalidCastException if ContentData is not a DoubleWithLabelsData.
            var items = ((DoubleWithLabelsData)ContentData).DoubleItems;
            // All returns true for an empty item list, so content with no items also gets the
            // pictogram panel.
            hasAllImages = items.All(i => i.HasImage);

            AddBehaviour(new OptionalTimerBehaviour(TimerOnPageChangeEnum.Continue));
            // Each panel is stored in its field inside the call, so the selector below is given
            // the same instances that were registered.
            AddBehaviour(panel0 = new BarGraphObjectPanelBehaviour(graphData));
            AddBehaviour(panel1 = new PieChartObjectPanelBehaviour(graphData));
            AddBehaviour(panel2 = new TallyObjectPanelBehaviour(graphData));
            AddBehaviour(new GraphToolbarBehaviour());
            
            // With all images, the selector gets four panels; otherwise it gets three and the
            // pictogram panel is never created.
            if (hasAllImages)
            {
                AddBehaviour(panel3 = new PictogramObjectPanelBehaviour(graphData));
                AddBehaviour(new PagePerPanelSelectorBehaviour(panel0, panel1, panel2, panel3));
            }
            else
            {
                AddBehaviour(new PagePerPanelSelectorBehaviour(panel0, panel1, panel2));
            }
            
            AddBehaviour(new TapToShowGraphValueGestureInputBehaviour(highlighter));            
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new GraphScreenshotBehaviour(graphData));
        }
    }
}
