/*
 * Builds an opinion-rating board where each primary item is a tile and each secondary item is a
 * point on a shared scale. Configure sizes the panel and Build fills the view model, and both read
 * the counts from the same twin content. The grid has one place for every pairing of a primary
 * item with a scale point.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    using Behaviours.Helpers;
    using ObjectDatas.Label;
    using ObjectDatas.Place;
    using ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using System;
    using MILATOR.Wordwall.Core.ContentDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using View;

    internal class OpinionObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        /// <summary>
        /// The panel gets one row for each primary item and one scale position for each secondary
        /// item, which matches the place grid Build creates.
        /// </summary>
        public void Configure(IObjectPanel panel)
        {
            var opinionPanel = (IOpinionObjectPanel) panel;
            var twinData = (TwinData) Game.ContentData;
            var primaryItems = twinData.PrimaryItems;
            var secondaryItems = twinData.SecondaryItems;
            opinionPanel.ScalePositions = secondaryItems.Count;
            opinionPanel.Rows = primaryItems.Count;
        }

        public Type ObjectPanelType => typeof (IOpinionObjectPanel);

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var primaryItems = ((TwinData) Game.ContentData).PrimaryItems;
            var secondaryItems = ((TwinData)Game.ContentData).SecondaryItems;

            var shape = BuildHelper.DetermineTileShape(Game.ContentData, themeCapabilities);

            // Every tile starts at the middle of the scale, found by integer halving. For example,
            // 5 statements give index 2, and 4 statements also give 2.
            var viewpointIndex = secondaryItems.Count/2;
            var tileIndex = 0;
            // Tile indices follow the order of the primary items, starting at 0.
            foreach (var item in primaryItems)
            {
                var tile = new OpinionTileData(item, viewpointIndex, tileIndex++, shape);
                Game.ViewModel.Tiles.Add(tile);
            }

            {
                var scaleIndex = 0;
                // One label for each scale point, numbered in content order.
                foreach (var statement in secondaryItems)
                {
                    var label = new OpinionLabelData(scaleIndex++, statement.Text);
                    Game.ViewModel.Labels.Add(label);
                }
            }

            // Places are added primary item by primary item. Within each, the scale points go in
            // order, so there are rows × scale positions places in all.
            for (var columnIndex = 0; columnIndex < primaryItems.Count; columnIndex++)
            {
                int scaleIndex = 0;
                for (; scaleIndex < secondaryItems.Count; scaleIndex++)
                {
                    var place = new OpinionPlaceData(columnIndex, scaleIndex);
                    Game.ViewModel.Places.Add(place);
                }
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities()
            {
                SquareTile = true,
                LabelControl = true,
                PlaceControl = true
            };
        }

        public bool IsTilesVisibleAtStart => false;
    }
}
