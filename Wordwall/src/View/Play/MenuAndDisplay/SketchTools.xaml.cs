/*
 * Sets up the sketch toolbar. The constructor colours four dots from the current theme's sketch
 * palette and wires each tool button to send an eraser, width or colour command to Game. Changes
 * coming from the game flow back through OnGameEventSketchChange, which checks the eraser button
 * and at most one width button and one colour button. A contrast flag set on the toolbar is copied
 * to every tool button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Webgames.Shared.Helper;
using System.Globalization;

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    /// <summary>
    /// Button with two extra bindable bool flags, IsPositiveContrast and IsChecked, for templates
    /// or styles to use; it adds no behaviour of its own.
    /// </summary>
    public class SketchToolButton : Button
    {
        public static readonly DependencyProperty IsPositiveContrastProperty =
            DependencyProperty.Register("IsPositiveContrast", typeof(bool), typeof(SketchToolButton));

        /// <summary>
        /// Allows sketch tool buttons to adopt the parent sketch pad style.
        /// </summary>
        public bool IsPositiveContrast
        {
            get
            {
                return (bool)GetValue(IsPositiveContrastProperty);
            }
            set
            {
                SetValue(IsPositiveContrastProperty, value);
            }
        }

        /// <summary>
        /// Registered without metadata like the property above, so it defaults to false; unlike
        /// CheckBox.IsChecked it has no indeterminate state.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(SketchToolButton));

        /// <summary>
        /// Special case of <see cref="CheckBox.IsChecked"/>.
        /// Allows sketch tool buttons to adopt the look of CheckBoxes.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return (bool)GetValue(IsCheckedProperty);
            }
            set
            {
                SetValue(IsCheckedProperty, value);
            }
        }
    }

    /// <summary>
    /// Representitive of the sketch tools.
    /// </summary>
    public partial class SketchTools : UserControl
    {
        /// <summary>
        /// Read only when a button is clicked, so it can be assigned after construction but must be
        /// non-null before any click.
        /// </summary>
        public IWordwallGame Game { get; set; }

        public SketchTools()
        {
            // A NullReferenceException anywhere in this block, for example from a missing document
            // or theme, is swallowed, and every step after the failing one is skipped, including
            // the click wiring.
            try
            {
                InitializeComponent();

                // load the style of the current theme
                var themeStyle = DocumentManager.TheDocument.SelectedTheme.InternalName;
                // The Block theme reuses the Mono sketch palette.
                if (themeStyle == "Block")
                    themeStyle = "Mono";

                // build the palette for the sketch tool buttons
                var colours = ThemeHelper.GetSketchPalette(themeStyle);

                // Only the first four palette entries are used, so the palette must hold at least
                // four.
                var palette = new Brush[4];

                for (var i = 0; i < 4; i++)
                {
                    // Each entry must be six hex digits once any '#' is removed, e.g. "#102030"
                    // gives R=16, G=32, B=48; alpha is always 255.
                    var rgb = colours[i].Replace("#", "");
                    palette[i] = new SolidColorBrush(
                        new System.Windows.Media.Color
                        {
                            A = 255,
                            R = byte.Parse(rgb.Substring(0, 2), NumberStyles.HexNumber),
                            G = byte.Parse(rgb.Substring(2, 2), NumberStyles.HexNumber),
                            B = byte.Parse(rgb.Substring(4, 2), NumberStyles.HexNumber)
                        }
                    );
                }

                // assign
                Dot1.Fill = palette[0];
                Dot2.Fill = palette[1];
                Dot3.Fill = palette[2];
                Dot4.Fill = palette[3];

                // set up the buttons
                EraseButton.Click += (s, e) => Game.OnGameCommandSketch(true, null, null);
                // Width buttons send only a zero-based width index and pass null for the colour;
                // the eraser button above instead passes true with both indices null.
                Width1Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: 0, colourIndex: null);
                Width2Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: 1, colourIndex: null);
                Width3Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: 2, colourIndex: null);
                Width4Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: 3, colourIndex: null);
                // Colour indices 0 to 3 follow the same order as the palette brushes given to Dot1
                // to Dot4.
                Colour1Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: null, colourIndex: 0);
                Colour2Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: null, colourIndex: 1);
                Colour3Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: null, colourIndex: 2);
                Colour4Button.Click += (s, e) => Game.OnGameCommandSketch(false, widthIndex: null, colourIndex: 3);
            }
            catch (NullReferenceException)
            { }
        }

        /// <summary>
        /// Eraser mode clears every width button; otherwise only the button matching widthIndex is
        /// checked, e.g. widthIndex 2 checks Width3Button, and an index outside 0 to 3 checks none.
        /// </summary>
        private void CheckWidth(bool isEraserMode, int widthIndex)
        {
            EraseButton.IsChecked = isEraserMode;
            Width1Button.IsChecked = widthIndex == 0 && !isEraserMode;
            Width2Button.IsChecked = widthIndex == 1 && !isEraserMode;
            Width3Button.IsChecked = widthIndex == 2 && !isEraserMode;
            Width4Button.IsChecked = widthIndex == 3 && !isEraserMode;
        }

        /// <summary>
        /// Checks the appropriate sketch tool button states.
        /// </summary>
        private void CheckColour(bool isEraserMode, int colourIndex)
        {
            EraseButton.IsChecked = isEraserMode;
            Colour1Button.IsChecked = colourIndex == 0 && !isEraserMode;
            Colour2Button.IsChecked = colourIndex == 1 && !isEraserMode;
            Colour3Button.IsChecked = colourIndex == 2 && !isEraserMode;
            Colour4Button.IsChecked = colourIndex == 3 && !isEraserMode;
        }

        /// <summary>
        /// Called to notify the sketch tools of external changes in the sketch.
        /// </summary>
        public void OnGameEventSketchChange(bool isEraserMode, int widthIndex, int colourIndex)
        {
            // Both helpers set EraseButton to the same value, so their order does not matter.
            CheckWidth(isEraserMode, widthIndex);
            CheckColour(isEraserMode, colourIndex);
        }

        /// <summary>
        /// Stores the value pushed to the buttons, but the getter below does not read it.
        /// </summary>
        public static readonly DependencyProperty IsPositiveContrastProperty =
            DependencyProperty.Register("IsPositiveContrast", typeof(bool), typeof(SketchTools));

        /// <summary>
        /// Contrast setting which flows through all sketch tool buttons.
        /// </summary>
        public bool IsPositiveContrast
        {
            get
            {
                // Reports the erase button's flag, or false before the named buttons exist.
                return (EraseButton != null) && EraseButton.IsPositiveContrast;
            }
            set
            {
                try
                {
                    // One chained assignment gives all nine buttons the same value; if any button
                    // is null, the exception is swallowed and SetValue below is skipped.
                    EraseButton.IsPositiveContrast = 
                    Colour1Button.IsPositiveContrast = Colour2Button.IsPositiveContrast = Colour3Button.IsPositiveContrast = Colour4Button.IsPositiveContrast =
                    Width1Button.IsPositiveContrast = Width2Button.IsPositiveContrast = Width3Button.IsPositiveContrast = Width4Button.IsPositiveContrast =
                    value;

                    SetValue(IsPositiveContrastProperty, value);
                }
                catch (NullReferenceException)
                { }
            }
        }
    }
}
