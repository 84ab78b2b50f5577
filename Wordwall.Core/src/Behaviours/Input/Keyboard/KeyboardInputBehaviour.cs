using System;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
    /// <summary>
    /// This class models a keyboard.
    /// </summary>
    /// <remarks>
    /// This class can be overridden to specify how various keyboard events are handled.
    /// </remarks>
    internal abstract class KeyboardInputBehaviour : SilentBehaviour, IKeyboardInputBehaviour
    {
        private readonly ActionOnEmptyEnum actionOnEmpty;
        private readonly ActionOnEnterEnum actionOnEnter;
        private readonly CapsLockEnum capsLock;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardInputBehaviour"/> class.
        /// </summary>
        protected KeyboardInputBehaviour(ActionOnEnterEnum actionOnEnter, ActionOnEmptyEnum actionOnEmpty, CapsLockEnum capsLock)
        {
            this.actionOnEmpty = actionOnEmpty;
            this.actionOnEnter = actionOnEnter;
            this.capsLock = capsLock;
        }

        /// <summary>
        /// Gets the tile that currently has the focus.
        /// </summary>
        public TileData FocusObject { get; private set; }

        /// <summary>
        /// Handles any non-text keys, such as cursor keys.
        /// </summary>
        /// <param name="control">The control that was pressed.</param>
        public void OnGameCommandKeyboardControl(KeyboardControlEnum control)
        {
            if (FocusObject != null)
            {
                switch (control)
                {
                    case KeyboardControlEnum.Backspace:
                        this.BackspaceKeyPressed();
                        break;

                    case KeyboardControlEnum.Enter:
                        this.EnterKeyPressed();
                        break;

                    case KeyboardControlEnum.CursorLeft:
                        this.LeftKeyPressed();
                        break;

                    case KeyboardControlEnum.CursorRight:
                        this.RightKeyPressed();
                        break;

                    case KeyboardControlEnum.Delete:
                        this.DeleteKeyPressed();
                        break;

                    case KeyboardControlEnum.Home:
                        this.HomeKeyPressed();
                        break;

                    case KeyboardControlEnum.End:
                        this.EndKeyPressed();
                        break;
                }

                // Runs after every control key, including ones not handled above, so the focused
                // tile is always redrawn and a title tile triggers an instant panel rearrange.
                UpdateTileWithFocus();
            }
        }

        /// <summary>
        /// Handles text keys.
        /// </summary>
        /// <param name="text">The text that was entered.</param>
        public abstract void OnGameCommandKeyboardText(char text);

        /// <summary>
        /// Sets the focus to the specified tile.
        /// </summary>
        /// <param name="tile">The tile to focus on.</param>
        /// <remarks>
        /// If the specified tile already has the focus, the focus is removed, exiting the typing.
        /// </remarks>
        public virtual void SetFocus(TileData tile)
        {
            // Focusing the tile that already has focus toggles it off, so the same call both
            // enters and exits typing.
            if (FocusObject == tile)
            {
                tile = null;
            }

            this.FocusObject = tile;

            // Clears the cursor on every other tile so at most one tile shows a cursor; only tiles
            // that had one are redrawn.
            foreach (TileData t in Game.ViewModel.Tiles)
            {
                if (t != tile)
                {
                    if (t.CursorPosition.HasValue)
                    {
                        t.CursorPosition = null;
                        Game.InvokeObjectEventUpdate(t);
                    }
                }
            }

            if (tile != null)
            {
                // A tile that already has a cursor keeps its position; a newly focused tile gets
                // the cursor at the end of its text.
                if (!tile.CursorPosition.HasValue)
                {
                    // Whitespace-only or null text is reset to empty so the cursor starts at zero
                    // rather than after stray spaces.
                    if (String.IsNullOrWhiteSpace(tile.PrimaryText))
                    {
                        tile.PrimaryText = String.Empty;
                    }

                    tile.CursorPosition = tile.PrimaryText.Length;
                    Game.InvokeObjectEventUpdate(tile);
                }
            }
        }

        /// <summary>
        /// Initializes the keyboard behaviour.
        /// </summary>
        public virtual void Initialize()
        {
            Game.InvokeGameEventKeyboardIcon(KeyboardIconEnum.Enabled);
        }

        /// <summary>
        /// Gets an optional instruction that can be shown the the user about that way they can interact with the game when this behaviour is active.
        /// </summary>
        public virtual string Instruction
        {
            get { return Resources.ControlTypeToAdd; }
        }

        /// <summary>
        /// Gets the input mode.
        /// </summary>
        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        #region Controls

        /// <summary>
        /// Backspace removes the preceding character from the name.
        /// </summary>
        protected void BackspaceKeyPressed()
        {
            string str = FocusObject.PrimaryText;

            // A null cursor is treated as position zero, so backspace then does nothing.
            int cursorPosition = FocusObject.CursorPosition ?? 0;
            if (cursorPosition == 0)
            {
                return;
            }

            // Removes a whole escape sequence such as "&amp;" in one keystroke when the cursor
            // sits just after its ';', otherwise a single character.
            int charsToRemove = CheckForEscapeCharacterBackwards(cursorPosition, str);

            cursorPosition -= charsToRemove;
            str = str.Remove(cursorPosition, charsToRemove);

            FocusObject.PrimaryText = str;
            FocusObject.CursorPosition = cursorPosition;

            RemoveIfEmpty();
        }

        /// <summary>
        /// Returns how many characters lie between the cursor and a preceding '&amp;' that opens a
        /// sequence ending at the cursor, or 1. The '&amp;' must be at least three characters back
        /// and the scan stops after six, so "&amp;lt;" before the cursor gives 4 and "&amp;;" gives
        /// 1.
        /// </summary>
        protected int CheckForEscapeCharacterBackwards(int cursorPosition, string currentText)
        {
            if (currentText.Length < 3)
            {
                return 1;
            }

            if (cursorPosition < 3)
            {
                return 1;
            }

            if (currentText[cursorPosition - 1] != ';')
            {
                return 1;
            }

            bool foundEscapeCharacter = false;
            int startCharacterPosition = cursorPosition - 1;
            do
            {
                if (currentText[startCharacterPosition] == '&' && (cursorPosition - startCharacterPosition) > 2)
                {
                    foundEscapeCharacter = true;
                    break;
                }

                // Reaching the start of the text without finding '&' means no sequence, so a
                // single character is removed.
                if (startCharacterPosition == 0)
                {
                    return 1;
                }

                startCharacterPosition--;
            }
            while (cursorPosition - startCharacterPosition < 6);

            if (!foundEscapeCharacter)
            {
                return 1;
            }

            return (cursorPosition - startCharacterPosition);
        }

        /// <summary>
        /// Forward counterpart of the backward check; DeleteKeyPressed removes one character and
        /// does not call it.
        /// </summary>
        protected int CheckForEscapeCharacterForwards(int cursorPosition, string currentText)
        {
            if (currentText.Length < 3)
            {
                return 1;
            }

            if (currentText.Length - cursorPosition < 3)
            {
                return 1;
            }

            if (currentText[cursorPosition + 1] != '&')
            {
                return 1;
            }

            bool foundEscapeCharacter = false;
            int endCharacterPosition = cursorPosition;
            do
            {
                if (currentText[endCharacterPosition] == ';' && (endCharacterPosition - cursorPosition) > 2)
                {
                    foundEscapeCharacter = true;
                    break;
                }

                if (endCharacterPosition == (currentText.Length - 1))
                {
                    return 1;
                }

                endCharacterPosition++;
            }
            while (cursorPosition - endCharacterPosition < 6);

            if (!foundEscapeCharacter)
            {
                return 1;
            }

            return (endCharacterPosition - cursorPosition);
        }

        /// <summary>
        /// Return ends the typing.
        /// </summary>
        protected void EnterKeyPressed()
        {
            // Any enter action without a case here throws, so new enum values must be handled.
            switch (this.actionOnEnter)
            {
                case ActionOnEnterEnum.EndFocusAndZoomOut:
                    this.EndFocusAndZoomOut();
                    break;

                case ActionOnEnterEnum.EndFocus:
                    this.EndFocus();
                    break;

                case ActionOnEnterEnum.Ignore:
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Cursor left moves the text cursor left, but will not move beyond the start of the name.
        /// </summary>
        protected void LeftKeyPressed()
        {
            // CursorPosition is nullable; a null cursor compares false and is left unchanged.
            if (FocusObject.CursorPosition > 0)
            {
                FocusObject.CursorPosition--;
            }
        }

        /// <summary>
        /// Cursor right moves the text cursor right, but will not move beyond the end of the name.
        /// </summary>
        protected void RightKeyPressed()
        {
            int length = FocusObject.PrimaryText.Length;
            if (FocusObject.CursorPosition < length)
            {
                FocusObject.CursorPosition++;
            }
        }

        /// <summary>
        /// Delete removes the character at the text cursor.
        /// </summary>
        protected void DeleteKeyPressed()
        {
            int length = FocusObject.PrimaryText.Length;

            // A null cursor compares false here, so Delete is then ignored rather than reading
            // Value.
            if (FocusObject.CursorPosition < length)
            {
                FocusObject.PrimaryText = FocusObject.PrimaryText.Remove(FocusObject.CursorPosition.Value, 1);
                RemoveIfEmpty();
            }
        }

        /// <summary>
        /// The home key sets the cursor to the name's first character.
        /// </summary>
        protected void HomeKeyPressed()
        {
            FocusObject.CursorPosition = 0;
        }

        /// <summary>
        /// The end key sets the cursor to the name's last character.
        /// </summary>
        protected void EndKeyPressed()
        {
            // Places the cursor after the last character, since positions run from 0 to the text
            // length.
            FocusObject.CursorPosition = FocusObject.PrimaryText.Length;
        }

        /// <summary>
        /// Ends the focus and zooms out.
        /// </summary>
        /// <remarks>
        /// This method is called when ActionOnEnter equals EndFocusAndZoomOut.
        /// </remarks>
        protected virtual void EndFocusAndZoomOut()
        {
            // FocusObject may already be null when called from subclasses or after destruction,
            // hence the check that EndFocus does not make.
            if (this.FocusObject != null)
            {
                FocusObject.CursorPosition = null;
            }

            // The cursor is cleared and the tile redrawn before focus is dropped, because SetFocus
            // only redraws tiles other than the new focus and UpdateTileWithFocus needs
            // FocusObject still set.
            UpdateTileWithFocus();
            SetFocus(null);
            Game.ZoomToObject(null, null);
            Game.InvokeObjectEventSound(SoundEnum.ChipMinor, null);
        }

        /// <summary>
        /// Ends the focus.
        /// </summary>
        /// <remarks>
        /// This method is called when ActionOnEnter equals EndFocus.
        /// </remarks>
        protected virtual void EndFocus()
        { 
            FocusObject.CursorPosition = null;
            UpdateTileWithFocus();
            SetFocus(null);
            Game.InvokeObjectEventSound(SoundEnum.ChipMinor, null);
        }

        /// <summary>
        /// Acts on an empty tile being empty.
        /// </summary>
        protected void RemoveIfEmpty()
        {
            if (FocusObject != null)
            {
                // Null and empty text count as empty; whitespace alone does not.
                bool isEmpty = String.IsNullOrEmpty(FocusObject.PrimaryText);
                if (isEmpty)
                {
                    switch (this.actionOnEmpty)
                    {
                        case ActionOnEmptyEnum.Ignore:
                            break;

                        case ActionOnEmptyEnum.DestroyTile:
                            // The tile is captured before SetFocus(null) clears FocusObject, so
                            // the subclass hook still receives it.
                            TileData tileToDestory = FocusObject;
                            Game.ViewModel.Tiles.Remove(tileToDestory);
                            Game.InvokeObjectEventObjectDestroy(tileToDestory);
                            // Focus is dropped after removal so later updates do not target a
                            // destroyed tile.
                            this.SetFocus(null);

                            this.OnTileDestroyed(tileToDestory);

                            break;

                        case ActionOnEmptyEnum.EndFocus:
                            this.SetFocus(null);
                            break;

                        default:
                            // Any empty action without a case here throws.
                            throw new NotImplementedException();
                    }
                }
            }
        }

        protected virtual void OnTileDestroyed(TileData tile)
        {
        }

        #endregion Controls

        protected void UpdateTileWithFocus()
        {
            if (FocusObject != null)
            {
                Game.InvokeObjectEventUpdate(FocusObject);

                // Title tiles affect panel layout, so the panel is rearranged instantly after each
                // change.
                if (FocusObject.Shape == ObjectDatas.TileShapeEnum.Letterbox)
                {
                    Game.InvokePanelEventArrange(AnimationEnum.Instant);
                }
            }
        }

        protected void AddOrInsertTextToTileWithFocus(char text)
        {
            AddOrInsertTextToTileWithFocus(EscapeCharacters(text));
        }

        /// <summary>
        /// Returns the character unchanged; no escape sequence is produced here.
        /// </summary>
        protected string EscapeCharacters(char text)
        {
            return text.ToString();
        }

        protected void AddOrInsertTextToTileWithFocus(string text)
        {
            if (FocusObject == null)
            {
                return;
            }

            // Case is forced before insertion, so the cursor advance uses the converted text's
            // length.
            switch (this.capsLock)
            {
                case CapsLockEnum.ForceLower:
                    text = text.ToLower();
                    break;

                case CapsLockEnum.ForceUpper:
                    text = text.ToUpper();
                    break;
            }

            if (String.IsNullOrWhiteSpace(FocusObject.PrimaryText))
            {
                FocusObject.PrimaryText = String.Empty;
            }

            // Clamps the cursor into 0..length; a null cursor is treated as the end of the text.
            if (FocusObject.CursorPosition < 0)
            {
                FocusObject.CursorPosition = 0;
            }
            if (!FocusObject.CursorPosition.HasValue || FocusObject.CursorPosition > FocusObject.PrimaryText.Length)
            {
                FocusObject.CursorPosition = FocusObject.PrimaryText.Length;
            }

            if (FocusObject.CursorPosition == FocusObject.PrimaryText.Length)
            {
                FocusObject.PrimaryText += text;
            }
            else
            {
                string start = FocusObject.PrimaryText.Substring(0, FocusObject.CursorPosition.Value);
                string end = FocusObject.PrimaryText.Substring(FocusObject.CursorPosition.Value);

                FocusObject.PrimaryText = start + text + end;
            }

            // Advances by the inserted length, so a multi-character string leaves the cursor after
            // all of it.
            FocusObject.CursorPosition += text.Length;

            UpdateTileWithFocus();
        }
    }
}
