/*
 * Defines a templated key control with two dependency properties, IsPositiveContrast and
 * IsPressed, whose state the on-screen keyboard sets. Because they are dependency properties,
 * styles and triggers can react when they change.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    public class KeyButton : Control
    {
        #region Dependency Properties

        public Boolean IsPositiveContrast
        {
            get { return (Boolean)this.GetValue(IsPositiveContrastProperty); }
            set { this.SetValue(IsPositiveContrastProperty, value); }
        }

        public static readonly DependencyProperty IsPositiveContrastProperty =
            DependencyProperty.Register("IsPositiveContrast", typeof(Boolean), typeof(KeyButton));
        
        /// <summary>
        /// The keyboard's touch handlers set this to true on touch down and back to false on touch
        /// up.
        /// </summary>
        public Boolean IsPressed
        {
            get { return (Boolean)this.GetValue(IsPressedProperty); }
            set { this.SetValue(IsPressedProperty, value); }
        }

        public static readonly DependencyProperty IsPressedProperty =
        DependencyProperty.Register("IsPressed", typeof(Boolean), typeof(KeyButton));

        #endregion
    }
}
