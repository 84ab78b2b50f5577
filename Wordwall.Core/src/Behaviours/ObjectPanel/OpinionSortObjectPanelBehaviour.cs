/*
 * Builds an opinion-sorting board in which every primary item is a tile and the secondary items
 * form a scale shared by all rows. Configure sizes the panel and Build fills the view model, and
 * both read the counts from the same twin content. Unlike the plain opinion board, an unsorted
 * area and its label are added before everything else, and tiles get no starting scale position.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    using System;
    using Behaviours.Helpers;
    using ObjectDatas.Label;
    using ObjectDatas.Place;
    using ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using MILATOR.Wordwall.Core.ContentDatas;
    using View;
    using Localization;
    internal class OpinionSortObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        /// <summary>
        /// The panel gets one row for each primary item and one scale position for each secondary
        /// item, which matches the place grid Build creates.
        /// </summary>
        public void Configure(IObjectPanel panel)
        {
            var opinionPanel = (IOpinionSortObjectPanel)panel;
            var twinData = (TwinData)Game.ContentData;
            var primaryItems = twinData.PrimaryItems;
            var secondaryItems = twinData.SecondaryItems;
            opinionPanel.ScalePositions = secondaryItems.Count;
            opinionPanel.Rows = primaryItems.Count;
        }

        public Type ObjectPanelType => typeof(IOpinionSortObjectPanel);

        public  void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // The unsorted place is added first, so it comes before every grid place in the view
            // model's list.
            var place = new OpinionSortPlaceData();
            Game.ViewModel.Places.Add(place);

            var unsortedLabel = new OpinionSortLabelData(Resources.GameLabelUnsorted);
            Game.ViewModel.Labels.Add(unsortedLabel);

            var primaryItems = ((TwinData)Game.ContentData).PrimaryItems;

            var shape = BuildHelper.DetermineTileShape(Game.ContentData, themeCapabilities);

            {
                var tileIndex = 0;
                // Tile indices follow the order of the primary items, starting at 0.
                foreach (var item in primaryItems)
                {
                    var tile = new OpinionSortTileData(item, tileIndex++, shape);
                    Game.ViewModel.Tiles.Add(tile);
                }
            }

            {
                var secondaryItems = ((TwinData)Game.ContentData).SecondaryItems;

                var scaleIndex = 0;
                // One label for each scale point, added after the unsorted label.
                foreach (var statement in secondaryItems)
                {
                    var label = new OpinionSortLabelData(scaleIndex++, statement.Text);
                    Game.ViewModel.Labels.Add(label);
                }

                // Places are added primary item by primary item. Within each, the scale points go
                // in order, so there are rows × scale positions grid places after the unsorted
                // one.
                for (var columnIndex = 0; columnIndex < primaryItems.Count; columnIndex++)
                {
                    var scaleIndex2 = 0;
                    for (; scaleIndex2 < secondaryItems.Count; scaleIndex2++)
                    {
                        var place2 = new OpinionSortPlaceData(columnIndex, scaleIndex2);
                        Game.ViewModel.Places.Add(place2);
                    }
                }
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities
            {
                SquareTile = true,
                PlaceControl = true,
                LabelControl = true
            };
        }

        public bool IsTilesVisibleAtStart => false;
    }
}
