/*
 * Lays out a list activity in which each content item becomes a tile, a place at the same position
 * and a label for that position. Configure requires an IListObjectPanel and passes the label
 * alignment to it. Build then fills the Tiles, Places and Labels of Game.ViewModel in content
 * order. Each tile receives both its content index and an entry from a shuffle list built with the
 * chosen shuffle mode, and each label shows either the item's Text1 or a generated index.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel {
    internal class ListObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour {
        private LabelAlignEnum labelAlign;
        private ShuffleEnum shuffleMode;
        private FaceEnum frontOrBack;
        private IndexEnum? indexedLabels;

        public ListObjectPanelBehaviour(LabelAlignEnum labelAlign, FaceEnum frontOrBack,
            ShuffleEnum shuffleMode, IndexEnum? indexedLabels = null) {

            this.labelAlign = labelAlign;
            this.frontOrBack = frontOrBack;
            this.shuffleMode = shuffleMode;
            this.indexedLabels = indexedLabels;
        }

        #region IObjectPanelBehaviour Members

        public void Configure(IObjectPanel panel) {
            IListObjectPanel listPanel = (IListObjectPanel)panel;
            listPanel.LabelAlign = labelAlign;
        }

        public Type ObjectPanelType {
            get { return typeof (IListObjectPanel); }
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex) {
            // Builds one shuffle-list entry per item, using seed 0; the tile shape depends on both
            // the content and what the theme supports.
            List<int> shuffleList = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, shuffleMode, 0);
            TileShapeEnum tileShape = BuildHelper.DetermineTileShape(Game.ContentData, themeCapabilities);

            for (int x = 0; x < Game.ContentData.Items.Count; x++) {
                Item item = Game.ContentData.Items[x];

                // Both shuffleList[x] and x are passed, so the tile keeps its content index
                // alongside its shuffled value.
                ListTileData tileData = new ListTileData(item, shuffleList[x], x, frontOrBack, tileShape);
                Game.ViewModel.Tiles.Add(tileData);

                ListPlaceData placeData = new ListPlaceData {
                    Shape = tileShape,
                    Position = x
                };
                Game.ViewModel.Places.Add(placeData);

                // With no index style the label is the item's Text1. Otherwise ToIndex renders x
                // in that style and the result is wrapped as Wordwall XML, so the label no longer
                // depends on the item's text.
                string labelText = !indexedLabels.HasValue ? item.Text1 : 
                    WordwallXmlHelper.ConvertTextToWordwallXml(x.ToIndex(indexedLabels.Value));

                PositionLabelData labelData = new PositionLabelData(x, labelText);
                Game.ViewModel.Labels.Add(labelData);
            }
        }

        public override ThemeCapabilities GetThemeRequirements() {
            return new ThemeCapabilities {
                SquareTile = true,
                PlaceControl = true,
                LabelControl = true
            };
        }

        public bool IsTilesVisibleAtStart
        {
            get { return false; }
        }

        #endregion
    }
}
