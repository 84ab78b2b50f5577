/*
 * On a hold gesture, sends tiles back to their decks through CombinationHelper. In Individually
 * mode only the deck of the held combination tile or place is returned. In Together mode all decks
 * are returned, whatever object was held. A null object or any other gesture does nothing.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class HoldToReturnToDeckGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        private readonly CombinationModeEnum mode;
        public HoldToReturnToDeckGestureInputBehaviour(CombinationModeEnum mode)
        {
            this.mode = mode;
        }
        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Hold && obj != null)
            {
                switch (this.mode)
                {
                    case CombinationModeEnum.Individually:
                        // Held objects that are neither a combination tile nor a combination place
                        // fail both checks, so Individually mode ignores them; mode values other
                        // than the two cases match nothing.
                        if (obj is CombinationTileData)
                        {
                            int deck = ((CombinationTileData)obj).Deck;
                            CombinationHelper.ReturnToDeck(Game, deck);
                        }
                        if (obj is CombinationPlaceData)
                        {
                            int deck = ((CombinationPlaceData)obj).Deck;
                            CombinationHelper.ReturnToDeck(Game, deck);
                        }
                        break;
                    case CombinationModeEnum.Together:
                        CombinationHelper.ReturnToDecks(Game);
                        break;
                }
            }
        }
        public override string Instruction
        {
            get
            {
                return Resources.ControlHoldDeckToRestart;
            }
        }
    }
}
