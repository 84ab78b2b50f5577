using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    /// <summary>
    /// Tapping an answer in the countdown word finder shows the letters it uses: one letter tile
    /// for each letter of the word stays on its front and the rest turn to the back. Any other
    /// gesture but a highlight turns every tile back to the front.
    /// </summary>
    internal class TapToShowCountdownGestureBehaviour : SwipeGestureInputBehaviour
    {
        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            var tile = obj as WordFinderTileData;
            if (tile != null && gesture.Type == GestureEnum.Tap && tile.Type != WordFinderEnum.LetterTile)
            {
                var word = new List<char>(tile.PrimaryText.StripTags().ToUpper());
                foreach (var other in Game.ViewModel.Tiles)
                {
                    var letterTile = other as WordFinderTileData;
                    if (letterTile == null || letterTile.Type != WordFinderEnum.LetterTile)
                    {
                        continue;
                    }
                    var letter = letterTile.PrimaryText.StripTags().ToUpper();
                    // Each letter of the word uses up one tile, so a double letter needs two.
                    bool isUsed = letter.Length == 1 && word.Remove(letter[0]);
                    letterTile.FaceShown = isUsed ? FaceEnum.Front : FaceEnum.Back;
                    Game.InvokeObjectEventUpdate(letterTile);
                }
                return;
            }

            if (!gesture.IsGestureHighlight())
            {
                foreach (var other in Game.ViewModel.Tiles)
                {
                    other.FaceShown = FaceEnum.Front;
                    Game.InvokeObjectEventUpdate(other);
                }
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlTapAnswerToShowLetters; }
        }
    }
}
