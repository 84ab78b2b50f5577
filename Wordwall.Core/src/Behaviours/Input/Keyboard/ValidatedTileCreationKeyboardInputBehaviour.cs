/*
 * Puts a keystroke check in front of tile creation typing. Each character is tested by appending
 * it to the focused tile's text, or alone when nothing is focused. A rejected character shows a
 * message and plays a fail sound instead of being typed. Spaces are ignored, text is forced to
 * upper case, and Enter ends the typing after marking the tile.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
    internal class ValidatedTileCreationKeyboardInputBehaviour : TileCreationKeyboardInputBehaviour
    {
        private readonly IKeystrokeValidator validator;
        private readonly WordFinderTileMarker tileMarker;

        public ValidatedTileCreationKeyboardInputBehaviour(ITileDataBuilder tileBuilder, IKeystrokeValidator validator, WordFinderTileMarker tileMarker)
            : base(tileBuilder, ActionOnSpaceEnum.Ignore, ActionOnEnterEnum.EndFocusAndZoomOut, ActionOnEmptyEnum.DestroyTile, CapsLockEnum.ForceUpper)
        {
            this.validator = validator;
            this.tileMarker = tileMarker;
        }

        public override void OnGameCommandKeyboardText(char text)
        {
            // With no validator every keystroke passes straight to the base.
            if (this.validator != null)
            {
                string potentialString;
                if (base.FocusObject == null)
                {
                    potentialString = text.ToString();
                }
                else
                {
                    // The character is appended at the end whatever the cursor position, and it is
                    // checked before the base forces upper case.
                    potentialString = base.FocusObject.PrimaryText + text;
                }

                if (!validator.IsStringValid(potentialString))
                {
                    Game.InvokeGameEventDisplayProgress(string.Format("{0} is not available", text), DisplayProgressEnum.LowPriority);
                    Game.InvokeObjectEventSound(SoundEnum.ChipFail, null);
                    // Returning here means no tile is created and no text changes.
                    return;
                }
            }

            base.OnGameCommandKeyboardText(text);
        }

        protected override void EndFocusAndZoomOut()
        {
            // Marks the tile before the base call, because that call clears the focus.
            if (FocusObject is WordFinderTileData)
            {
                tileMarker.MarkTile((WordFinderTileData)base.FocusObject);
            }

            base.EndFocusAndZoomOut();
        }
    }
}
