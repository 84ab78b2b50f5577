/*
 * Restart tool for conveyor games. It shows panel 0, clears each tile's texts, glyph, place and
 * obscured flag, and gives each tile a new shuffled position. It then resets the score and puts
 * the game back into play before restarting the engines.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    /// <summary>
    /// robot GENERIC restart tool behaviour, resets carousel positions else will run off the edge
    /// of the known world
    /// </summary>
    class ConveyorRestartToolBehaviour : RestartToolBehaviour
    {
        public override void Run()
        {
            Game.InvokeObjectEventZoom((ObjectData)null);
            Game.InvokePanelEventSwitch(0);
            // The list holds one value per tile, and each tile takes the value at its own index in
            // the tile list.
            List<int> shuffledPositions = BuildHelper.CreateShuffleList(Game.ViewModel.Tiles.Count, true);
            var x = 0;
            foreach (ConveyorTileData conv in Game.ViewModel.Tiles)
            {
                conv.PrimaryBottomText = null;
                conv.PrimaryGlyph = GlyphEnum.Collapsed;
                conv.Place = null;
                conv.IsObscured = false;
                conv.Position = shuffledPositions[x++];
                conv.PrimaryTopText = null;
                Game.InvokeObjectEventUpdate(conv);
            }
            // The game-level reset comes after every tile has been cleared and pushed to the view,
            // so the engines restart on the fresh layout.
            Game.IsToolRunning = false;
            Game.ResetScore();
            Game.Progress = ProgressEnum.Play;
            Game.RestartEngines();
        }

        public override bool IsRestartAllowed()
        {
            return true;
        }
    }
}
