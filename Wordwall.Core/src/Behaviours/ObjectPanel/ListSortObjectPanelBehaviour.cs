/*
 * Builds a sorting activity. An unsorted holding place and its label come first, then each content
 * item gets a tile, an answer place and a label tied to its position. Configure requires an
 * IListSortObjectPanel and sets its label alignment. Because Build adds the holding place and
 * label before the loop, they are the first entries in the Places and Labels of Game.ViewModel.
 * Each tile receives its content index alongside a shuffle-list entry.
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
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel {
    internal class ListSortObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour {
        private LabelAlignEnum labelAlign;
        private ShuffleEnum shuffleMode;
        private FaceEnum frontOrBack;
        private IndexEnum? indexedLabels;

        public ListSortObjectPanelBehaviour(LabelAlignEnum labelAlign, FaceEnum frontOrBack,
            ShuffleEnum shuffleMode, IndexEnum? indexedLabels = null) {

            this.labelAlign = labelAlign;
            this.frontOrBack = frontOrBack;
            this.shuffleMode = shuffleMode;
            this.indexedLabels = indexedLabels;
        }

        #region IObjectPanelBehaviour Members

        public void Configure(IObjectPanel panel) {
            IListSortObjectPanel sortPanel = (IListSortObjectPanel)panel;
            sortPanel.LabelAlign = labelAlign;
        }

        public Type ObjectPanelType {
            get { return typeof (IListSortObjectPanel); }
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex) {
            List<int> shuffleList = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, shuffleMode, 0);
            TileShapeEnum tileShape = BuildHelper.DetermineTileShape(Game.ContentData, themeCapabilities);

            // The holding place has no AnswerPosition; IsUnsorted sets it apart from the per-item
            // places.
            ListSortPlaceData emptyPlaceData = new ListSortPlaceData {
                Shape = tileShape,
                IsUnsorted = true
            };
            Game.ViewModel.Places.Add(emptyPlaceData);

            // The unsorted label uses the localized unsorted text and position -1, which no item
            // can get because item positions start at 0.
            ListSortLabelData emptyLabelData = new ListSortLabelData(true, Resources.GameLabelUnsorted, -1);
            Game.ViewModel.Labels.Add(emptyLabelData);

            for (int x = 0; x < Game.ContentData.Items.Count; x++) {
                Item item = Game.ContentData.Items[x];

                ListSortTileData tileData = new ListSortTileData(item, shuffleList[x], x, frontOrBack, tileShape);
                Game.ViewModel.Tiles.Add(tileData);

                // AnswerPosition x follows content order, so the place at 0 holds the first item's
                // answer.
                ListSortPlaceData placeData = new ListSortPlaceData {
                    Shape = tileShape,
                    AnswerPosition = x,
                    IsUnsorted = false
                };
                Game.ViewModel.Places.Add(placeData);

                // The label is the item's Text1 when no index style is set; otherwise it is x
                // rendered in that index style and wrapped as Wordwall XML.
                string labelText = !indexedLabels.HasValue ? item.Text1 :
                    WordwallXmlHelper.ConvertTextToWordwallXml(x.ToIndex(indexedLabels.Value));

                ListSortLabelData labelData = new ListSortLabelData(
                    false, labelText, x);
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
