/*
 * Build adds the two answer labels, then a hidden tile for every statement, true ones first, all
 * on one page whatever pageIndex is. Configure does nothing.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    /// <summary>
    /// Whack-a-mole true/false: every statement gets a tile that starts hidden; the engine pops
    /// them up in the ten holes and the player whacks the true ones. The true label names what
    /// to whack.
    /// </summary>
    class BooleanWhackObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            GroupData groupData = (GroupData)Game.ContentData;
            var plusLabel = new BooleanLabelData(groupData.Text1, true);
            Game.ViewModel.Labels.Add(plusLabel);
            var minusLabel = new BooleanLabelData(groupData.Text2, false);
            Game.ViewModel.Labels.Add(minusLabel);

            // One counter runs across both groups, so with 3 true and 2 false statements the true
            // tiles get rows 0 to 2 and the false ones rows 3 and 4.
            int rowIndex = 0;
            foreach (var plus in groupData.Items[0].Items)
            {
                // Each tile carries whether it is true and both label texts, so it can show either
                // answer.
                Game.ViewModel.Tiles.Add(new BooleanWhackTileData(plus, rowIndex++, true, plusLabel.Text, minusLabel.Text));
            }
            foreach (var minus in groupData.Items[1].Items)
            {
                Game.ViewModel.Tiles.Add(new BooleanWhackTileData(minus, rowIndex++, false, plusLabel.Text, minusLabel.Text));
            }
        }

        public bool IsTilesVisibleAtStart
        {
            // The tiles start hidden.
            get { return false; }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { SquareTile = true, TileTopText = true };
        }

        public void Configure(IObjectPanel panel)
        {
        }

        public Type ObjectPanelType
        {
            get { return typeof(IBooleanObjectPanel); }
        }
    }
}
