/*
 * Moves a tapped conveyor tile into the first place, in Places order, that no tile occupies, then
 * re-arranges the panel and plays a sound. When gameOverWhenPlacesAreFull is set, it then counts
 * the tiles that have a place and ends the game once that count equals the number of places.
 * Highlight on and off gestures are skipped; any other gesture type acts as a tap.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal class TapConveyorTileToPlaceGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private bool gameOverWhenPlacesAreFull;
        public TapConveyorTileToPlaceGestureInputBehaviour(bool gameOverWhenPlacesAreFull)
        {
            this.gameOverWhenPlacesAreFull = gameOverWhenPlacesAreFull;
        }
        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            ConveyorTileData conveyorTileData = obj as ConveyorTileData;
            if (conveyorTileData != null)
            {
                if (gesture.Type != GestureEnum.HighlightOff && gesture.Type != GestureEnum.HighlightOn)
                {
                    foreach (ConveyorPlaceData place in Game.ViewModel.Places)
                    {
                        // A place is free when no tile names it. The tapped tile is included in
                        // the search, so a tile that is already placed can only move to another
                        // free place. If every place is taken, nothing changes.
                        if (Game.ViewModel.Tiles.Find(t => ((ConveyorTileData)t).Place == place) == null)
                        {
                            conveyorTileData.Place = place;
                            Game.InvokePanelEventArrange(AnimationEnum.Animated);
                            Game.InvokeObjectEventSound(SoundEnum.ChipMinor, conveyorTileData);
                            if (this.gameOverWhenPlacesAreFull)
                            {
                                var filled = 0;
                                foreach (ConveyorTileData conveyor in Game.ViewModel.Tiles)
                                {
                                    if (conveyor.Place != null)
                                    {
                                        filled++;
                                    }
                                }
                                if (filled == Game.ViewModel.Places.Count)
                                    Game.OnGameTimeout();
                            }
                            // Returning after the first free place stops the loop, so the tile
                            // fills only one place.
                            return;
                        }
                    }
                }
            }
        }
        public string Instruction
        {
            get
            {
                return "tap tile to select";
            }
        }
    }
}
