/*
 * Lets the player type labels, each made of a label tile and a partner pin tile placed together in
 * one of the storage places. Typing with no focus either reuses an empty first tile or creates a
 * new pair in the least filled storage place. When backspace or delete empties a label, the base
 * class destroys it, and the override here removes its pin and spoke and resets the storage
 * capacities. Enter ends the typing and zooms out, and letters keep the case they were typed in.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
    internal class LabelKeyboardInputBehaviour : KeyboardInputBehaviour
    {
        /// <summary>
        /// Static, so the counter is shared by every instance; each created pair takes the current
        /// value as its palette index, and the counter is then incremented.
        /// </summary>
        private static int paletteIndex = 1;
        /// <summary>
        /// Upper limit on labels, compared against half the tile count because each label comes
        /// with a pin.
        /// </summary>
        private readonly int maxLabels;

        public LabelKeyboardInputBehaviour(int maxLabels)
            : base(ActionOnEnterEnum.EndFocusAndZoomOut, ActionOnEmptyEnum.DestroyTile, CapsLockEnum.DontChange)
        {
            this.maxLabels = maxLabels;
        }

        public override void OnGameCommandKeyboardText(char text)
        {
            // With no focus, the keystroke must first find or make a tile to type into; a leading
            // space is dropped so it never starts a label.
            if (base.FocusObject == null)
            {
                if (text == ' ')
                {
                    return;
                }

                // With exactly two tiles (one pair) and an empty first tile, that tile is reused
                // rather than adding another pair.
                if (Game.ViewModel.Tiles.Count == 2 && Game.ViewModel.Tiles[0].PrimaryText == String.Empty)
                {
                    // If the first tile is empty then it is focussed.
                    base.SetFocus(Game.ViewModel.Tiles[0]);
                }
                else
                {
                    // Each label has a pin tile, so the tile count is twice the label count.
                    if (Game.ViewModel.Tiles.Count / 2 >= this.maxLabels)
                    {
                        // Integer division: with maxLabels 3, six tiles give 3 and the key is
                        // dropped, while four tiles give 2 and a new pair is made.
                        return;
                    }

                    var newTile = CreateTileAndPin();
                    base.SetFocus(newTile);
                }
            }

            base.AddOrInsertTextToTileWithFocus(text);
        }       

        /// <summary>
        /// Called by the base after the emptied label was removed from the tiles, its destroy event
        /// raised and focus cleared; this removes the rest of the label.
        /// </summary>
        protected override void OnTileDestroyed(TileData tile)
        {
            Game.ZoomOut();

            LabelSpokeData spokeData = null;
            LabelTileData tileData = null;

            // Finds the spoke touching the destroyed tile at either end; with several matches the
            // last one is kept.
            foreach (LabelSpokeData spoke in Game.ViewModel.Spokes)
            {
                if (spoke.EndObject == tile || spoke.StartObject == tile)
                {
                    spokeData = spoke;
                }
            }

            // Finds the pin whose Partner is the destroyed label.
            foreach (LabelTileData tempTile in Game.ViewModel.Tiles)
            {
                if (tempTile.Partner == tile)
                {
                    tileData = tempTile;
                }
            }

            Game.ViewModel.Spokes.Remove(spokeData);
            Game.ViewModel.Tiles.Remove(tileData);

            // With the pin gone, every storage place gets the same capacity, the largest pin count
            // among them; e.g. counts 2, 1 and 1 give 2.
            List<PlaceData> labelPlaces = Game.ViewModel.Places.FindAll(p => ((LabelPlaceData)p).Type == LabelPlaceEnum.Storage);
            int storageMax = 0;
            
            foreach (LabelPlaceData storagePlace in labelPlaces)
            {
                int tileCount = 0;

                foreach (LabelTileData t in Game.ViewModel.Tiles)
                {
                    if (t.Location == storagePlace && t.Type == LabelTileEnum.Pin)
                    {
                        tileCount++;
                    }
                }

                if (tileCount >= storageMax)
                {
                    storageMax = tileCount;
                }
            }

            foreach (LabelPlaceData storagePlace in labelPlaces)
            {
                storagePlace.TileCapacity = storageMax;
            }

            // Destroy events for the spoke and pin are raised only after both are out of the view
            // model.
            Game.InvokeObjectEventObjectDestroy(spokeData);
            Game.InvokeObjectEventObjectDestroy(tileData);
        }

        /// <summary>
        /// Adds a pin and a label tile to the least filled storage place and returns the label so
        /// the caller can focus it.
        /// </summary>
        private TileData CreateTileAndPin()
        {
            List<PlaceData> labelPlaces = Game.ViewModel.Places.FindAll(p => ((LabelPlaceData)p).Type == LabelPlaceEnum.Storage);

            LabelPlaceData storagePlace = null;
            {
                int minCount = Int32.MaxValue;

                foreach (LabelPlaceData place in labelPlaces)
                {
                    int tileCount = 0;

                    foreach (LabelTileData t in Game.ViewModel.Tiles)
                    {
                        if (t.Location == place && t.Type == LabelTileEnum.Pin)
                        {
                            tileCount++;
                        }
                    }

                    // Strict comparison keeps the first place on ties; e.g. pin counts 2, 1, 1
                    // pick the second place with minCount 1.
                    if (tileCount < minCount)
                    {
                        minCount = tileCount;
                        storagePlace = place;
                    }
                }

                // The new pair's slot is the chosen place's existing pin count, so with one pin
                // there the pair takes slot 1, and every storage place then gets capacity 2.
                int pos = minCount;
                minCount++;

                foreach (LabelPlaceData place in labelPlaces)
                {
                    place.TileCapacity = minCount;
                }

                // Both tiles share palette index, storage place and slot; the pin is added and
                // announced first.
                LabelTileData labelPin = new LabelTileData(string.Empty, paletteIndex, storagePlace, storagePlace, pos, LabelTileEnum.Pin, null);
                Game.ViewModel.Tiles.Add(labelPin);
                Game.InvokeObjectEventTileCreate(labelPin);

                LabelTileData labelTile = new LabelTileData(string.Empty, paletteIndex, storagePlace, storagePlace, pos, LabelTileEnum.Label, null);
                Game.ViewModel.Tiles.Add(labelTile);

                // Create the relationship between pin & tile
                labelTile.Partner = labelPin;
                labelPin.Partner = labelTile;

                // Partners are linked both ways before the label's create event is raised.
                Game.InvokeObjectEventTileCreate(labelTile);

                paletteIndex++;
                return labelTile;
            }
        }
    }
}
