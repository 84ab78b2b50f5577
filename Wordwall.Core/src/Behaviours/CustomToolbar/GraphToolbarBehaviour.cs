/*
 * Shows a toolbar whose four commands switch between the graph pages: 0 bar graph, 1 pie chart, 2
 * tally table and 3 pictogram. These are the same page indexes GraphPollBuildBehaviour builds for.
 * Each handler jumps only when the game is not already on that page.
 */
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.CustomToolbar
{
    class GraphToolbarBehaviour : SilentBehaviour, ICustomToolbarBehaviour
    {
        public void Initialize()
        {
            var menuCommands = new System.Collections.Generic.List<IMenuCommand>();
            menuCommands.Add(new MenuCommand(Resources.GameGraphBarGraph, OnBar, true));
            menuCommands.Add(new MenuCommand(Resources.GameGraphPieChart, OnPie, true));
            menuCommands.Add(new MenuCommand(Resources.GameGraphTallyTable, OnTally, true));
            // The pictogram command's flag is true only when PageCount is above 3, that is, when
            // page index 3 exists. The other three commands pass true.
            menuCommands.Add(new MenuCommand(Resources.GameGraphPictogram, OnPicto, Game.PageCount>3));

            Game.InvokeGameEventShowToolbar(menuCommands);
        }
        private void OnBar()
        {
            if (Game.PageIndex != 0)
            {
                Game.OnPageJump(0);
            }
        }
        private void OnPie()
        {
            if (Game.PageIndex != 1)
            {
                Game.OnPageJump(1);
            }
        }
        private void OnTally()
        {
            if (Game.PageIndex != 2)
            {
                Game.OnPageJump(2);
            }
        }
        private void OnPicto()
        {
            if (Game.PageIndex != 3)
            {
                Game.OnPageJump(3);
            }
        }
    }
}
