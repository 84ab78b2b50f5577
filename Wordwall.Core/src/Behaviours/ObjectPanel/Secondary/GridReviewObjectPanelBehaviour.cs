using System;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary
{
    /// <summary>
    /// The review panel shown after the main play (picked conveyor tiles, finished sketches): a
    /// grid sized for reviewCount tiles. Columns and rows of 0 are worked out from the count.
    /// The tiles are put there by the game as it ends, so nothing is built here.
    /// </summary>
    internal class GridReviewObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly int reviewCount;
        private readonly int rows;
        private readonly int columns;
        private readonly BondingAllowedEnum bondingAllowed;

        public GridReviewObjectPanelBehaviour(int reviewCount, int rows = 0, int columns = 0, BondingAllowedEnum bondingAllowed = BondingAllowedEnum.BondingAllowed)
        {
            this.reviewCount = reviewCount;
            this.rows = rows;
            this.columns = columns;
            this.bondingAllowed = bondingAllowed;
        }

        public void Configure(IObjectPanel panel)
        {
            var layout = BuildHelper.CalculateGridLayout(reviewCount, columns, rows, bondingAllowed);
            var gridObjectPanel = (IGridObjectPanel)panel;
            gridObjectPanel.Rows = layout.Rows;
            gridObjectPanel.Columns = layout.Columns;
            gridObjectPanel.Bonding = layout.Bonding;
        }

        /// <summary>
        /// Nothing is built for this panel: its tiles come from the main panel.
        /// </summary>
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
        }

        public Type ObjectPanelType
        {
            get { return typeof(IGridObjectPanel); }
        }

        public bool IsTilesVisibleAtStart
        {
            get { return true; }
        }
    }
}
