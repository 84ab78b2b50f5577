/*
 * Build adds tiles only for the first page: one double-sided, non-interactive tile per content
 * item, numbered on top with a count of "0" beneath on both sides. Configure sizes an
 * IGridObjectPanel from the item count.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    /// <summary>
    /// The index page of a self-paced quiz: a grid with one tile per question, numbered from 1.
    /// Its back counts the answers given so far; the submit behaviour keeps it up to date.
    /// </summary>
    internal class QuizIndexPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // Every later page is left empty here.
            if (pageIndex != 0)
            {
                return;
            }
            int question = 0;
            foreach (var item in Game.ContentData.Items)
            {
                // The third item, for example, gets Choice 2 and the top text "3" on both sides.
                var tile = new QuizTileData
                {
                    PrimaryText = item.Text,
                    PrimaryTopText = (question + 1).ToString(),
                    PrimaryBottomText = "0",
                    SecondaryText = item.Text,
                    SecondaryTopText = (question + 1).ToString(),
                    SecondaryBottomText = "0",
                    Sided = SidedEnum.Double,
                    Choice = question,
                    IsInteractive = false,
                    IsCorrect = null
                };
                Game.ViewModel.Tiles.Add(tile);
                question++;
            }
        }

        public void Configure(IObjectPanel panel)
        {
            // Rows and columns are passed as 0, so the layout is worked out from the item count
            // alone.
            var layout = BuildHelper.CalculateGridLayout(Game.ContentData.Items.Count, 0, 0, BondingAllowedEnum.BondingAllowed);
            // This cast needs the panel type that ObjectPanelType reports.
            var gridObjectPanel = (IGridObjectPanel)panel;
            gridObjectPanel.Rows = layout.Rows;
            gridObjectPanel.Columns = layout.Columns;
            gridObjectPanel.Bonding = layout.Bonding;
        }

        public Type ObjectPanelType
        {
            get { return typeof(IGridObjectPanel); }
        }

        public bool IsTilesVisibleAtStart
        {
            get { return true; }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { SquareTile = true, TileTopText = true, TileBottomText = true };
        }
    }
}
