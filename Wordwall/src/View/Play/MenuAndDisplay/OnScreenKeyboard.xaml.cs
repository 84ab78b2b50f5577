/*
 * Turns touches and clicks on KeyButton keys into game keyboard commands. Character keys send the
 * first character of their Tag, and backspace, enter and the two cursor keys send fixed control
 * values to Game. Each key adds itself to buttons when it loads, and shift and contrast changes
 * walk that list. Touch-down handlers call the matching click handler with null arguments and then
 * mark the key pressed, and touch-up clears it. The number, extend and letter keys act on release
 * instead and switch which of the three key panels is visible.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.View;

#endregion

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    public partial class OnScreenKeyboard : UserControl
    {
        /// <summary>
        /// Case shared by all keys. It starts as lower case and flips on each shift press.
        /// </summary>
        private Boolean isLower = true;
        private Boolean isPositiveContrast;
        /// <summary>
        /// Every loaded key, including control keys, in load order. Nothing removes entries, so a
        /// key whose Loaded event fires again is added a second time.
        /// </summary>
        private List<KeyButton> buttons = new List<KeyButton>();

        public OnScreenKeyboard()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Rewrites the key's Tag in place, so "a" becomes "A" when isLower is false. Every key
        /// that goes through OnKeyLoad therefore needs a non-null string Tag, otherwise the cast or
        /// the ToLower call fails.
        /// </summary>
        private void SetCase(KeyButton button)
        {
            if (this.isLower) button.Tag = ((String) button.Tag).ToLower();
            else button.Tag = ((String)button.Tag).ToUpper();
        }

        public Boolean IsPositiveContrast
        {
            get { return this.isPositiveContrast; }
            // Updates every key that has already loaded. Keys that load later copy the value in
            // OnKeyLoad.
            set
            {
                this.isPositiveContrast = value;
                foreach (KeyButton button in this.buttons)
                {
                    button.IsPositiveContrast = value;
                }
            }
        }

        /// <summary>
        /// Can only be set from outside. The click handlers call it without a null check, so it
        /// must be assigned before any key is used.
        /// </summary>
        public IWordwallGame Game { private get; set; }

        #region Events

        private void OnKeyLoad(Object sender, RoutedEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.buttons.Add(button);
            button.IsManipulationEnabled = true;
            button.IsPositiveContrast = this.isPositiveContrast;
            // Applies the current case, so a key that loads after shift was pressed matches the
            // other keys.
            SetCase(button);
        }

        private void OnKeyDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            // The character is sent on touch down, before the pressed state is set. Passing null
            // for args works because OnKeyClick never reads them.
            this.OnKeyClick(sender, null);
            button.IsPressed = true;
        }

        private void OnKeyUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = false;
        }

        private void OnKeyClick(Object sender, MouseButtonEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            // Only the first character is sent, so the Tag must be non-empty. The case already
            // applied by SetCase decides whether it is upper or lower.
            String text = button.Tag.ToString();

            this.Game.OnGameCommandKeyboardText(text[0]);
        }

        private void OnBackspaceDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.OnBackspaceClick(sender, null);
            button.IsPressed = true;
        }

        private void OnBackspaceUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = false;
        }

        private void OnBackspaceClick(Object sender, MouseButtonEventArgs args)
        {
            // Backspace, enter and the cursor keys ignore their Tag and send fixed control values.
            this.Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Backspace);
        }

        private void OnEnterDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.OnEnterClick(sender, null);
            button.IsPressed = true;
        }

        private void OnEnterUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = false;
        }

        private void OnEnterClick(Object sender, MouseButtonEventArgs args)
        {
            this.Game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);
        }

        private void OnShiftDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.OnShiftClick(sender, null);
            button.IsPressed = true;
        }

        private void OnShiftUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = false;
        }

        private void OnShiftClick(Object sender, MouseButtonEventArgs args)
        {
            // Toggles the case of every registered key, not just the letter keys.
            this.isLower = !this.isLower;
            foreach (KeyButton button in this.buttons)
            {
                this.SetCase(button);
            }
        }

        private void OnNumberDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = true;
        }

        private void OnNumberUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            // Panel switching happens on release, unlike character and control keys, which act on
            // touch down.
            this.OnNumberClick(sender, null);
            button.IsPressed = false;
        }

        private void OnNumberClick(Object sender, MouseButtonEventArgs args)
        {
            // Only one of Numbers, Letters and Extend is left visible. Hidden panels still keep
            // their layout space.
            this.Numbers.Visibility = Visibility.Visible;
            this.Letters.Visibility = Visibility.Hidden;
            this.Extend.Visibility = Visibility.Hidden;
        }

        private void OnExtendDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = true;
        }

        private void OnExtendUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.OnExtendClick(sender, null);
            button.IsPressed = false;
        }

        private void OnExtendClick(Object sender, MouseButtonEventArgs args)
        {
            this.Numbers.Visibility = Visibility.Hidden;
            this.Letters.Visibility = Visibility.Hidden;
            this.Extend.Visibility = Visibility.Visible;
        }

        private void OnLetterDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = true;
        }

        private void OnLetterUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.OnLetterClick(sender, null);
            button.IsPressed = false;
        }

        private void OnLetterClick(Object sender, MouseButtonEventArgs args)
        {
            this.Numbers.Visibility = Visibility.Hidden;
            this.Letters.Visibility = Visibility.Visible;
            this.Extend.Visibility = Visibility.Hidden;
        }

        private void OnLeftDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.OnLeftClick(sender, null);
            button.IsPressed = true;
        }

        private void OnLeftUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = false;
        }

        private void OnLeftClick(Object sender, MouseButtonEventArgs args)
        {
            this.Game.OnGameCommandKeyboardControl(KeyboardControlEnum.CursorLeft);
        }

        private void OnRightDown(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            this.OnRightClick(sender, null);
            button.IsPressed = true;
        }

        private void OnRightUp(Object sender, TouchEventArgs args)
        {
            KeyButton button = (KeyButton)sender;
            button.IsPressed = false;
        }

        private void OnRightClick(Object sender, MouseButtonEventArgs args)
        {
            this.Game.OnGameCommandKeyboardControl(KeyboardControlEnum.CursorRight);
        }

        #endregion
    }
}
