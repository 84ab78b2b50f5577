/*
 * Moves combination tiles between the deck and the deal place in response to horizontal flicks. A
 * right flick on a tile in the deck deals it, and a left flick on a tile at the deal place undeals
 * it. The constructor's mode decides whether only the flicked tile moves or every tile sharing its
 * OrderWithinDeck moves with it. Deal and Undeal mirror each other: each updates the tile's state
 * first and then raises the view events.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using System.Collections.Generic;
    using MILATOR.Wordwall.Core.ObjectDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.Sound;
    using MILATOR.Wordwall.Core.View;
    using MILATOR.Wordwall.Localization;

    internal class SwipeToDealCombinationGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        private readonly CombinationModeEnum mode;

        public SwipeToDealCombinationGestureInputBehaviour(CombinationModeEnum mode)
        {
            this.mode = mode;
        }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // Objects that are not CombinationTileData are ignored, as are flicks in any other
            // direction or from any other location.
            if (obj is CombinationTileData)
            {
                CombinationTileData tile = (CombinationTileData)obj;
                if (tile.Location == CombinationLocationEnum.InTheDeck && gesture.Type == GestureEnum.RightFlick)
                {
                    switch (mode)
                    {
                        case CombinationModeEnum.Individually:
                            Deal(tile);
                            break;
                        case CombinationModeEnum.Together:
                            // Matches are gathered into a separate list before any is dealt, so
                            // Deal, which calls Game.ViewModel.BringToTop, runs outside the
                            // enumeration of Game.ViewModel.Tiles. The list includes the flicked
                            // tile itself and takes each match whatever its current Location.
                            List<CombinationTileData> tilesInDeck = new List<CombinationTileData>();
                            // Each element is cast to CombinationTileData, so every tile in the
                            // view model must be of that type.
                            foreach (CombinationTileData t in Game.ViewModel.Tiles)
                            {
                                if (tile.OrderWithinDeck == t.OrderWithinDeck)
                                {
                                    tilesInDeck.Add(t);
                                }
                            }
                            foreach (CombinationTileData t in tilesInDeck)
                            {
                                Deal(t);
                            }
                            break;
                    }
                }
                else 
                {
                    if (tile.Location == CombinationLocationEnum.DealPlace && gesture.Type == GestureEnum.LeftFlick)
                    {
                        switch (mode)
                        {
                            case CombinationModeEnum.Individually:
                                Undeal(tile);
                                break;
                            case CombinationModeEnum.Together:
                                // Same gathering as for dealing, so undealing a group also applies
                                // Undeal to matching tiles that are already in the deck.
                                List<CombinationTileData> tilesInDeck = new List<CombinationTileData>();
                                foreach (CombinationTileData t in Game.ViewModel.Tiles)
                                {
                                    if (tile.OrderWithinDeck == t.OrderWithinDeck)
                                    {
                                        tilesInDeck.Add(t);
                                    }
                                }
                                foreach (CombinationTileData t in tilesInDeck)
                                {
                                    Undeal(t);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Face and Location are set before any event is raised, so every view event that follows
        /// sees the dealt state. The tile is raised to the top of both the model and the view
        /// before the panel is rearranged.
        /// </summary>
        private void Deal(CombinationTileData tile)
        {
            tile.FaceShown = FaceEnum.Front;
            tile.Location = CombinationLocationEnum.DealPlace;
            Game.ViewModel.BringToTop(tile);
            Game.InvokeObjectEventBringToFront(tile);
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventUpdate(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileFlip, tile);
        }

        /// <summary>
        /// Mirror of Deal: the tile goes face down back to the deck, with the same sequence of
        /// events and the same flip sound.
        /// </summary>
        private void Undeal(CombinationTileData tile)
        {
            tile.FaceShown = FaceEnum.Back;
            tile.Location = CombinationLocationEnum.InTheDeck;
            Game.ViewModel.BringToTop(tile);
            Game.InvokeObjectEventBringToFront(tile);
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventUpdate(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileFlip, tile);
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeToDeal; }
        }
    }
}
