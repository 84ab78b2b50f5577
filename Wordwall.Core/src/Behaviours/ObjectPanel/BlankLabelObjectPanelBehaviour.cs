/*
 * Builds the view model for an image-labelling screen: two numbered places, one place built with
 * no arguments, an optional image, and two tiles of kinds Label and Pin that refer to each other.
 * Build reads the content as SingleWithImageData and adds everything to Game.ViewModel. The theme
 * must offer letterbox tiles, pin tiles and an image control, and the panel must be an
 * ILabelObjectPanel.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class BlankLabelObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // The cast throws InvalidCastException for any other content type; ImageItem itself
            // may be null, which the image step checks.
            var item = ((SingleWithImageData)(Game.ContentData)).ImageItem;
            const int MaxPairs = 2;
            var placeStore = new LabelPlaceData[MaxPairs];
            // Each place goes into the view model and is also kept in placeStore so the tiles
            // below can reference it; with MaxPairs at 2 the places are built with (0, 0) and (1,
            // 0).
            for (int i = 0; i < MaxPairs; i++)
            {
                LabelPlaceData placeData = new LabelPlaceData(i, 0);
                Game.ViewModel.Places.Add(placeData);
                placeStore[i] = placeData;
            }
            var placeLabel = new LabelPlaceData();
            Game.ViewModel.Places.Add(placeLabel);
            // When the item or its image is missing, no image data is added.
            if (item != null && item.Image != null)
            {
                var image = new LabelImageData(item.Image);
                Game.ViewModel.Images.Add(image);
            }

            var typedTile = new LabelTileData(String.Empty, 0, placeStore[0], null, 0, LabelTileEnum.Label, null);
            Game.ViewModel.Tiles.Add(typedTile);

            var actualTile = new LabelTileData(String.Empty, 0, placeStore[0], null, 0, LabelTileEnum.Pin, null);
            Game.ViewModel.Tiles.Add(actualTile);

            // The two tiles are linked both ways, so each can reach the other through Partner.
            typedTile.Partner = actualTile;
            actualTile.Partner = typedTile;
            typedTile.CursorPosition = 0;
        }

        public override Wordwall.Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new Wordwall.Core.View.ThemeCapabilities { LetterboxTile = true, PinTile = true, ImageControl = true };
        }

        public bool IsTilesVisibleAtStart { get { return false; } }

        public void Configure(IObjectPanel panel)
        {
            ILabelObjectPanel blankLabelPanel = (ILabelObjectPanel)panel;
        }

        public Type ObjectPanelType
        {
            get
            {
                return typeof(ILabelObjectPanel);
            }
        }
    }
}
