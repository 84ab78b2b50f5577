/*
 * Assigns a conveyor tile to a place when the player taps that place. GetCentralTile picks the
 * tile nearest the engine's current Position. That tile is placed only if it has no place yet and
 * the tapped place is still free. Optionally the tile is labelled with the player number for the
 * place's side. Once every place holds a tile, the game can end through OnGameTimeout.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal class TapConveyorPlaceGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly bool gameOverWhenPlacesAreFull;
        private readonly bool addPlayerTextToTile;
        private readonly ConveyorEngineBehaviour engine;
        
        public TapConveyorPlaceGestureInputBehaviour(ConveyorEngineBehaviour engine, bool gameOverWhenPlacesAreFull, bool addPlayerTextToTile)
        {
            this.gameOverWhenPlacesAreFull = gameOverWhenPlacesAreFull;
            this.addPlayerTextToTile = addPlayerTextToTile;
            this.engine = engine;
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
            ConveyorPlaceData place = obj as ConveyorPlaceData;
            // Highlight gestures and objects that are not places are ignored.
            if (place != null && gesture.Type != GestureEnum.HighlightOff && gesture.Type != GestureEnum.HighlightOn)
            {
                // A place that already holds a tile cannot take another, so the tap is dropped.
                foreach (ConveyorTileData tile in Game.ViewModel.Tiles)
                {
                    if (tile.Place == place)
                    {
                        return;
                    }
                }
                ConveyorTileData tile1 = GetCentralTile();
                // If no tile is close enough, or the nearest one already has a place, nothing
                // happens; no other tile is tried.
                if (tile1 != null && tile1.Place == null)
                {
                    tile1.Place = place;
                    Game.InvokePanelEventArrange(AnimationEnum.Animated);
                    Game.InvokeObjectEventSound(SoundEnum.ChipMinor, tile1);
                    if (addPlayerTextToTile)
                    {
                        // A Left place fills {0} with 1; any other side fills it with 2.
                        tile1.PrimaryTopText = Resources.GameConveyorPlayerLabel.Replace("{0}", place.Side == ConveyorSideEnum.Left ? "1" : "2");
                        Game.InvokeObjectEventUpdate(tile1);
                    }
                    
                    if (gameOverWhenPlacesAreFull)
                    {
                        //if all the places are full, sort out the game over
                        int filledCount = 0;
                        foreach (ConveyorTileData t in Game.ViewModel.Tiles)
                        {
                            if (t.Place != null)
                            {
                                filledCount++;
                            }
                        }
                        // Full means the number of tiles with a place equals Places.Count.
                        if (filledCount == Game.ViewModel.Places.Count)
                        {
                            Game.OnGameTimeout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the tile whose Position is closest to the engine's Position, counting only
        /// distances below 1.25. For example, with the engine at 3.0 and tiles at 2.2, 3.5 and 4.4,
        /// the distances are 0.8, 0.5 and 1.4, so the tile at 3.5 wins. Because the comparison is
        /// strict, the first tile met wins a tie, and null comes back when no tile is that close.
        /// </summary>
        private ConveyorTileData GetCentralTile()
        {
            ConveyorTileData centralTile = null;
            double distance = 1.25;
            foreach (ConveyorTileData t in Game.ViewModel.Tiles)
            {
                double newDistance = System.Math.Abs(t.Position - engine.Position);
                if (newDistance < distance)
                {
                    centralTile = t;
                    distance = newDistance;
                }
            }

            return centralTile;
        }

        public string Instruction
        {
            get
            {
                return "tap place to select nearest tile";
            }
        }
    }
}
