/*
 * Reveals guess-the-word tiles from typed letters. Each key is compared, ignoring case, with the
 * first character of every tile's PrimaryText. Matching face-down tiles are turned face up and
 * counted, and the count decides whether the key is a miss, a repeat or a find. The game succeeds
 * when a key reveals the last face-down Letter tile. The focus and control-key members do nothing,
 * and Initialize only turns on the keyboard icon.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
    using System.Linq;
    using MILATOR.Wordwall.Core.Games;
    using MILATOR.Wordwall.Core.ObjectDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.Sound;
    using MILATOR.Wordwall.Core.View;

    internal class GuessTheWordKeyboardInputBehaviour : SilentBehaviour, IKeyboardInputBehaviour
    {
        public void OnGameCommandKeyboardText(char key)
        {
            var targetChar = char.ToUpper(key);
            ObjectData oldSelection = null;
            int updated = 0;
            bool allTrueAnswersFound = true;
            bool previouslyGuessed = false;

            // Each tile is cast to GuessTheWordTileData, so the view model must hold only that
            // type. Every tile is updated on each key, whether it changed or not.
            foreach (GuessTheWordTileData tile in Game.ViewModel.Tiles)
            {
                var tileChar = char.ToUpper(tile.PrimaryText.First());
                // Tiles of any type can match, but only Letter tiles decide completion.
                if (tileChar == targetChar)
                {
                    if (tile.FaceShown == FaceEnum.Back)
                    {
                        tile.FaceShown = FaceEnum.Front;
                        ++updated;
                        oldSelection = tile;
                    }
                    else
                    {
                        // This only matters when no tile was newly revealed: a key whose tiles
                        // were all already face up is reported as a repeat rather than a miss.
                        previouslyGuessed = true;
                    }
                }
                Game.InvokeObjectEventUpdate(tile);
                
                // Checked after the possible flip, so a tile revealed by this very key already
                // counts as found.
                if (tile.FaceShown == FaceEnum.Back && tile.Type == GuessTheWordTileEnum.Letter)
                {
                    allTrueAnswersFound = false;
                }
            }

            // One reveal shows just the letter, such as E; three reveals of e show 3×E.
            var foundDescription = updated == 1 ? char.ToUpper(key).ToString() : string.Format("{0}×{1}", updated, char.ToUpper(key));
            switch (updated)
            {
                case 0:
                    // A repeated letter costs nothing, while a letter with no matching tile lowers
                    // the score through DecreaseScore.
                    if (previouslyGuessed)
                    {
                        Game.InvokeObjectEventSound(SoundEnum.ChipFail, null);
                        Game.InvokeGameEventDisplayProgress(string.Format("{0} already found", char.ToUpper(key)), DisplayProgressEnum.LowPriority);                        
                    }
                    else
                    {
                        Game.InvokeObjectEventSound(SoundEnum.ChipFail, null);
                        Game.DecreaseScore();
                        Game.InvokeGameEventDisplayProgress(string.Format("{0} not found", char.ToUpper(key)), DisplayProgressEnum.LowPriority);
                    }
                    break;
                default:
                    Game.InvokeGameEventDisplayProgress(string.Format("You found {0}", foundDescription), DisplayProgressEnum.LowPriority);
                    if (allTrueAnswersFound)
                    {
                        Game.OnGameSuccess();
                    }
                    else
                    {
                        // oldSelection is the last tile revealed by this key and is passed as the
                        // sound's object.
                        Game.InvokeObjectEventSound(SoundEnum.ChipMinor, oldSelection);                        
                    }
                    break;
            }
        }

        public void OnGameCommandKeyboardControl(KeyboardControlEnum e)
        { }

        public void SetFocus(Core.ObjectDatas.Tile.TileData tile)
        { }

        public Core.ObjectDatas.Tile.TileData FocusObject
        {
            get { return null; }
        }

        public void Initialize()
        {
            Game.InvokeGameEventKeyboardIcon(KeyboardIconEnum.Enabled);
        }

        public string Instruction
        {
            get { return Localization.Resources.ControlTypeToRevealLetters; }
        }

        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }
    }
}
