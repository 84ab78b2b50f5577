/*
 * Lets typing create tiles: a key pressed with nothing focused builds a new tile from the supplied
 * builder, focuses it and zooms to it. Later keys are inserted at the tile's cursor, with the
 * space key handled by the configured rule.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
    internal class TileCreationKeyboardInputBehaviour : KeyboardInputBehaviour
    {
        private ActionOnSpaceEnum actionOnSpace;
        private ITileDataBuilder tileBuilder;

        public TileCreationKeyboardInputBehaviour(ITileDataBuilder tileBuilder, ActionOnSpaceEnum actionOnSpace, ActionOnEnterEnum actionOnEnter, ActionOnEmptyEnum actionOnEmpty, CapsLockEnum capsLock)
            :base (actionOnEnter, actionOnEmpty, capsLock)
        {
            this.actionOnSpace = actionOnSpace;
            this.tileBuilder = tileBuilder;
        }

        public override void OnGameCommandKeyboardText(char text)
        {
            // In Ignore mode a space is dropped before anything else, so it neither creates a tile
            // nor enters text.
            if (actionOnSpace == ActionOnSpaceEnum.Ignore
                && text == ' ')
            {
                return;
            }

            if (base.FocusObject == null)
            {
                // A space with no focus never creates a tile, whatever the mode.
                if (text == ' ')
                {
                    return;
                }
                
                var tile = tileBuilder.Create();

                Game.ViewModel.Tiles.Add(tile);

                if (tile.Shape == ObjectDatas.TileShapeEnum.Letterbox)
                {
                    Game.InvokePanelEventArrange(AnimationEnum.Instant);
                }

                // The tile is in the view model before its create event, and SetFocus then puts
                // its cursor at the end of its text.
                Game.InvokeObjectEventTileCreate(tile);
                this.SetFocus(tile);
                Game.ZoomToObject(tile, null);
            }

            // In this mode a space ends the typing only when the cursor is at the end of the text;
            // anywhere else it is swallowed and never inserted.
            if (actionOnSpace == ActionOnSpaceEnum.EndFocusAndZoomOut &&
                text == ' ')
            {
                if (FocusObject.CursorPosition == FocusObject.PrimaryText.Length)
                {
                    base.EndFocusAndZoomOut();
                }

                return;
            }

            base.AddOrInsertTextToTileWithFocus(text);
        }
    }
}
