/*
 * Keyboard behaviour for editing tiles: typed characters go into the focused tile, and the
 * keyboard icon is shown or hidden as focus is gained or lost.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
    class TileEditKeyboardInputBehaviour : KeyboardInputBehaviour
    {
        public TileEditKeyboardInputBehaviour(ActionOnEnterEnum actionOnEnter, ActionOnEmptyEnum actionOnEmpty, CapsLockEnum capsLock) : base(actionOnEnter, actionOnEmpty, capsLock) { }

        public override void OnGameCommandKeyboardText(char text)
        {
            // Typed characters are dropped while no tile has focus.
            if (FocusObject != null)
            {
                AddOrInsertTextToTileWithFocus(text);
            }
        }

        public override string Instruction { get { return Resources.ControlTypeToEdit; } }

        public override void Initialize()
        {
        }

        public override void SetFocus(TileData tile)
        {
            base.SetFocus(tile);
            // Checked after the base call, so the icon reflects whether focus was actually taken;
            // passing null hides it.
            Game.InvokeGameEventKeyboardIcon(FocusObject == null ? KeyboardIconEnum.Hidden : KeyboardIconEnum.Enabled);
        }

        protected override void EndFocus()
        {
            base.EndFocus();
            // Hides the icon once focus ends.
            Game.InvokeGameEventKeyboardIcon(KeyboardIconEnum.Hidden);
        }
    }
}
