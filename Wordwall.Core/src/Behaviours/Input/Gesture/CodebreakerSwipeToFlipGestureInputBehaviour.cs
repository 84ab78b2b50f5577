/*
 * Handles flick gestures in a letter-revealing game. A flick on a letter tile toggles its face.
 * Every letter tile whose text starts with the same letter, ignoring case, is then given that same
 * face, so all copies of a letter flip together. After this sync, the handler scans every tile and
 * calls the game's success handler once no letter tile is left on its back face. Gestures that are
 * not flicks, and tiles that are not letters, are ignored.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using System.Linq;
    using ObjectDatas;
    using Wordwall.Core.Behaviours.Helpers;
    using Wordwall.Core.ObjectDatas.Tile;
    using ObjectDatas.Tile.Enumerations;
    using Wordwall.Core.Sound;
    using Wordwall.Core.View;
    using Resources = Wordwall.Localization.Resources;

    internal class CodebreakerSwipeToFlipGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        #region SwipeGestureInputBehaviour Members

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            bool complete;

            if (GestureHelper.IsGestureFlick(gesture) && obj is TileData)
            {
                var tile = (GuessTheWordTileData)obj;
                // Only letter tiles flip. Any other tile type ends the handling before any face,
                // sound or highlight changes.
                if (tile.Type != GuessTheWordTileEnum.Letter)
                {
                    return;
                }

                tile.FaceShown = tile.FaceShown == FaceEnum.Front ? FaceEnum.Back : FaceEnum.Front;
                tile.IsHighlighted = false;

                Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);
                Game.InvokeObjectEventUpdate(tile);
                Game.InvokeObjectEventAdornerRemove(obj);

                // sync all of the same letter tigles
                var faceShow = tile.FaceShown;
                // The group key is the upper-cased first character, so tiles reading "e" and "E"
                // share a group. The filter also matches the flicked tile itself, so that tile
                // gets a second update with the same face.
                var group = char.ToUpper(tile.PrimaryText.First());
                foreach (var sisterTile in Game.ViewModel.Tiles.Cast<GuessTheWordTileData>().Where(t => char.ToUpper(t.PrimaryText.First()) == group && t.Type == GuessTheWordTileEnum.Letter))
                {
                    sisterTile.FaceShown = faceShow;
                    sisterTile.IsHighlighted = false;
                    Game.InvokeObjectEventUpdate(sisterTile);
                }

                Game.InvokeObjectEventSound(SoundEnum.ChipMinor, tile);

                // Test for completion here
                complete = true;
                // Every tile is visited. A single letter tile still on its back face clears the
                // flag, so success fires only on the flick that leaves no letter tile on the back.
                foreach (GuessTheWordTileData quizTile in Game.ViewModel.Tiles)
                {
                    if (quizTile.FaceShown == FaceEnum.Back && quizTile.Type == GuessTheWordTileEnum.Letter)
                        complete = false;
                }

                if (complete)
                {
                    Game.OnGameSuccess();
                }
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeToFlip; }
        }

        #endregion
    }
}
