/*
 * Highlights one graph category at a time. Selecting an object obscures every category object of a
 * different category, notifies the game of each changed object, and posts that category's label,
 * value, total and percentage to the progress display. Update can also be called on its own to
 * show the figures temporarily without changing the selection. Clearing the selection un-obscures
 * everything and blanks the display.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects
{
    internal class GraphHighlighter
    {
        private readonly WordwallGame game;
        private readonly GraphData graphData;
        private ICategorisableObjectData selected;

        public GraphHighlighter(GraphData graphData, WordwallGame game)
        {
            this.graphData = graphData;
            this.game = game;
        }

        public void SetSelected(ICategorisableObjectData obj)
        {
            selected = obj;
            
            // Go around all visuals and obscure them if appropriate
            foreach (var data in game.ViewModel.GetAllObjects())
            {
                var categorisableObjectData = data as ICategorisableObjectData;
                // Objects that are not category objects keep their current obscured state here.
                if (categorisableObjectData != null && categorisableObjectData.IsCategoryObject)
                {
                    // Only the category index decides a match, so every object sharing the
                    // selected category stays visible.
                    data.IsObscured = categorisableObjectData.CategoryIndex != obj.CategoryIndex;
                    game.InvokeObjectEventUpdate(data);
                }
            
            }
            
            Update(obj, false);
        }

        public void Update(ICategorisableObjectData obj, bool isTemporary)
        {
            // Send info to the toolbar
            var categoryIndex = obj.CategoryIndex;
            var label = graphData.GetLabel(categoryIndex);
            var value = graphData.GetValue(categoryIndex);
            var total = graphData.GetTotal();
            var percent = graphData.GetPercent(categoryIndex);
            
            // Argument {1} appears twice in the format. With label Red, value 3, total 12 and
            // percent 25, the text reads "Red = 3    (25%, 3/12)".
            game.InvokeGameEventDisplayProgress(
                string.Format("{0} = {1}    ({3}%, {1}/{2})", label, value, total, percent),
                isTemporary
                    ? DisplayProgressEnum.HighPriorityTemporary
                    : DisplayProgressEnum.HighPriorityPermanent);
        }

        public ICategorisableObjectData GetSelected()
        {
            return selected;
        }

        public void ClearSelected()
        {
            selected = null;
            // Unlike selection, this resets every object in the view, not just the category
            // objects.
            foreach (var data in game.ViewModel.GetAllObjects())
            {

                data.IsObscured = false;
                game.InvokeObjectEventUpdate(data);
            }
            
            game.InvokeGameEventDisplayProgress(string.Empty, DisplayProgressEnum.HighPriorityPermanent);
        }
    }
}
