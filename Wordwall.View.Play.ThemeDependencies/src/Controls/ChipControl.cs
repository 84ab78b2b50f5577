/*
 * Defines a game chip as a WPF control. Its colour index, jump height, scale, angle, position and
 * brushes are dependency properties, and its motion flags and velocities are plain properties. The
 * colour palettes live in static arrays shared by every chip. LoadPalettes fetches them from
 * ColourHelper only when needed, and ClearColors drops them so that the next constructor or Colour
 * change reloads them. Setting Colour picks FillBrush and TextBrush from those arrays, and setting
 * CurrentJump rebuilds the body and shadow margins. Fly, Jump, Spin and Rock only set a starting
 * velocity and clear a flag; nothing in this class advances them over time.
 */
using System.Windows;
using MILATOR.Response.Core;
using MILATOR.Wordwall.View.Play.Controls.Helpers;
using MILATOR.Wordwall.View.Play.Themes;
using System.Windows.Media;

namespace MILATOR.Wordwall.View.Play.Controls
{
    public class ChipControl : PositionControl
    {
        /// <summary>
        /// Baseline edge length: the constructor sizes each chip to it, and TargetSize is divided
        /// by it to get TargetScale.
        /// </summary>
        public const double StandardChipSize = 50;

        /// <summary>
        /// Static, so one palette serves all chips; each brush array holds one SolidColorBrush per
        /// entry of the colour array above it, in the same order.
        /// </summary>
        static Color[] chipBackColors = null;
        static Brush[] chipBackBrushes = null;

        static Color[] chipForeColors = null;
        static Brush[] chipForeBrushes = null;

        /// <summary>
        /// Chips keep the brushes they already have until their Colour changes, and the next
        /// LoadPalettes call fetches fresh colours from ColourHelper. Until then ForeColor and
        /// BackColor fall back to Black and White.
        /// </summary>
        public static void ClearColors()
        {
            chipBackColors = null;
            chipBackBrushes = null;
            chipForeColors = null;
            chipForeBrushes = null;
        }

        #region Colors

        /// <summary>
        /// Colour wraps around the palette length, e.g. Colour 7 with five colours gives entry 2;
        /// BackColor below uses the same rule.
        /// </summary>
        public Color ForeColor
        {
            get { return (chipForeColors == null || chipForeColors.Length == 0) ? Colors.Black : chipForeColors[Colour % chipForeColors.Length]; }
        }

        public Color BackColor
        {
            get { return (chipBackColors == null || chipBackColors.Length == 0) ? Colors.White : chipBackColors[Colour % chipBackColors.Length]; }
        }


        #endregion/Colours//

        /// <summary>
        /// Reuses the theme passed most recently to ChipControl(Theme); the null check runs only
        /// after that constructor has finished.
        /// </summary>
        public ChipControl() : this(lastUsedTheme)
        {
            if (lastUsedTheme == null)
            {
                throw new System.ArgumentNullException();
            }
        }

        /// <summary>
        /// Shared by all chips and overwritten by every ChipControl(Theme) call.
        /// </summary>
        static Theme lastUsedTheme;

        public ChipControl(Theme theme)
        {
            lastUsedTheme = theme;
            ColourHelper.SetTheme(this, theme, null);

            // TargetSize 50 gives TargetScale 1.
            Width = Height = TargetSize = StandardChipSize;


            LoadPalettes();

            // CurrentJump starts at its default 0 without raising a change, so the margins are set
            // here: 6 + 0 gives body margin (2,2,6,6) and shadow margin (6,6,2,2).
            OnJumpChanged(this, new DependencyPropertyChangedEventArgs());

        }

        public MILATOR.Response.Core.Player Player { get; set; }

        public bool IsOnTarget { get; set; }

        public bool IsOnSize { get; set; }

        double targetSize;

        /// <summary>
        /// The setter keeps TargetScale in step, e.g. TargetSize 75 gives 1.5 and 25 gives 0.5.
        /// </summary>
        public double TargetSize
        {
            get { return targetSize; }
            set
            {
                targetSize = value;
                targetScale = targetSize / StandardChipSize;
            }
        }

        double targetScale;

        public double TargetScale
        {
            get { return targetScale; }
        }


        public bool IsOnScreen { get; set; }

        public bool IsOnAngle { get; set; }

        public bool IsOnJump { get; set; }

        public double JumpVelocity { get; set; }

        public double AngleVelocity { get; set; }

        #region Gravity//

        public void Fly() // jump up but gravity still pulls down from the sky
        {
            // Fly sets JumpVelocity 5 against Jump's 1; both clear IsOnJump and change nothing
            // else.
            JumpVelocity = 5;
            IsOnJump = false;
        }

        public void Jump()
        {
            JumpVelocity = 1;
            IsOnJump = false;
        }

        public void Spin() // rotate like a cartwheel
        {
            // Spin sets AngleVelocity 45 and Rock sets 5; both clear IsOnAngle.
            AngleVelocity = 45;
            IsOnAngle = false;
        }

        public void Rock() // rotate side to side
        {
            AngleVelocity = 5;
            IsOnAngle = false;
        }

        #endregion//Gravity//

        public Point TargetPosition { get; set; }

        #region Angle//

        public double Angle
        {
            get
            {
                return (double)GetValue(AngleProperty);
            }
            set
            {
                SetValue(AngleProperty, value);
            }
        }

        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(ChipControl));

        #endregion//Angle

        #region Jump//

        public double CurrentJump
        {
            get
            {
                return (double)GetValue(CurrentJumpProperty);
            }
            set
            {
                SetValue(CurrentJumpProperty, value);
            }
        }

        /// <summary>
        /// Each change runs OnJumpChanged, which rebuilds both margins.
        /// </summary>
        public static readonly DependencyProperty CurrentJumpProperty = DependencyProperty.Register("CurrentJump", typeof(double), typeof(ChipControl), new PropertyMetadata(new PropertyChangedCallback(OnJumpChanged)));


        /// <summary>
        /// The body's right and bottom margins and the shadow's left and top margins both equal 6 +
        /// CurrentJump, with 2 on the other sides. For example, CurrentJump 4 gives body
        /// (2,2,10,10) and shadow (10,10,2,2), so a higher jump widens the offset between them. The
        /// event args are not read, which lets the constructor call this directly.
        /// </summary>
        private static void OnJumpChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ChipControl chip = o as ChipControl;

            double width = bodyJumpMargin2 + chip.CurrentJump;

            chip.BodyJumpMargin = new Thickness(bodyJumpMargin1, bodyJumpMargin1, width, width);
            chip.ShadowJumpMargin = new Thickness(width, width, bodyJumpMargin1, bodyJumpMargin1);
        }

        const double bodyJumpMargin1 = 2;
        const double bodyJumpMargin2 = 6;

        public const double JumpHardDeck = -4;

        public Thickness BodyJumpMargin
        {
            get
            {
                return (Thickness)GetValue(BodyJumpMarginProperty);
            }
            set
            {
                SetValue(BodyJumpMarginProperty, value);
            }
        }

        public static readonly DependencyProperty BodyJumpMarginProperty = DependencyProperty.Register("BodyJumpMargin", typeof(Thickness), typeof(ChipControl));

        public Thickness ShadowJumpMargin
        {
            get
            {
                return (Thickness)GetValue(ShadowJumpMarginProperty);
            }
            set
            {
                SetValue(ShadowJumpMarginProperty, value);
            }
        }

        public static readonly DependencyProperty ShadowJumpMarginProperty = DependencyProperty.Register("ShadowJumpMargin", typeof(Thickness), typeof(ChipControl));

        #endregion//Jump//

        #region Scale//

        public double CurrentScale //observable
        {
            get
            {
                return (double)GetValue(CurrentScaleProperty);
            }
            set
            {
                SetValue(CurrentScaleProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 1.0, the unscaled size; it is separate from TargetScale, which is derived
        /// from TargetSize.
        /// </summary>
        public static readonly DependencyProperty CurrentScaleProperty = DependencyProperty.Register("CurrentScale", typeof(double), typeof(ChipControl), new PropertyMetadata(1.0));



        #endregion//Scale//

        #region Id//

        public int Id
        {
            get
            {
                return (int)GetValue(IdProperty);
            }
            set
            {
                SetValue(IdProperty, value);
            }
        }

        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(int), typeof(ChipControl));

        #endregion//Id//

        #region Colour//

        public int Colour
        {
            get
            {
                return (int)GetValue(ColourProperty);
            }
            set
            {
                SetValue(ColourProperty, value);
            }
        }


        /// <summary>
        /// Defaults to -1, and OnColourChanged runs only when a value other than the current one is
        /// set.
        /// </summary>
        public static readonly DependencyProperty ColourProperty = DependencyProperty.Register("Colour", typeof(int), typeof(ChipControl), new PropertyMetadata(-1, new PropertyChangedCallback(OnColourChanged)));

        private static void OnColourChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ChipControl chip = o as ChipControl;

            // Reloads the static brushes if ClearColors has emptied them; the index wraps the
            // same way as ForeColor.
            LoadPalettes();
            // Uses the same index rule as BackColor and ForeColor, so FillBrush matches BackColor
            // and TextBrush matches ForeColor unless the palettes are cleared in between.
            chip.FillBrush = chipBackBrushes[chip.Colour % chipBackBrushes.Length];
            chip.TextBrush = chipForeBrushes[chip.Colour % chipForeBrushes.Length];
        }

        /// <summary>
        /// Background and foreground are checked separately, and each check is on the brush array,
        /// which ClearColors nulls along with the colours. Once both are loaded, later calls do
        /// nothing.
        /// </summary>
        private static void LoadPalettes()
        {
            if (chipBackBrushes == null)
            {
                chipBackColors = ColourHelper.GetChipPalette(ColourTypeEnum.Background);
                chipBackBrushes = new Brush[chipBackColors.Length];
                for (int n = 0; n < chipBackColors.Length; n++)
                {
                    chipBackBrushes[n] = new SolidColorBrush(chipBackColors[n]);
                }
            }
            if (chipForeBrushes == null)
            {
                chipForeColors = ColourHelper.GetChipPalette(ColourTypeEnum.Foreground);
                chipForeBrushes = new Brush[chipForeColors.Length];
                for (int n = 0; n < chipForeColors.Length; n++)
                {
                    chipForeBrushes[n] = new SolidColorBrush(chipForeColors[n]);
                }
            }
        }

        #endregion//Colour//

        #region CurrentPosition//

        public override Point CurrentPosition
        {
            get
            {
                return (Point)GetValue(CurrentPositionProperty);
            }
            set
            {
                SetValue(CurrentPositionProperty, value);
            }
        }

        /// <summary>
        /// Registered with ChipControl as owner, backing the overridden CurrentPosition.
        /// </summary>
        public static readonly DependencyProperty CurrentPositionProperty = DependencyProperty.Register("CurrentPosition", typeof(Point), typeof(ChipControl));

        #endregion//CurrentPosition//

        #region FillBrush//

        /// <summary>
        /// Set by OnColourChanged, so a value set directly is replaced on the next Colour change.
        /// </summary>
        public Brush FillBrush // observable
        {
            get
            {
                return (Brush)GetValue(FillBrushProperty);
            }
            set
            {
                SetValue(FillBrushProperty, value);
            }
        }

        public static readonly DependencyProperty FillBrushProperty = DependencyProperty.Register("FillBrush", typeof(Brush), typeof(ChipControl));

        #endregion//FillBrush//

        #region TextBrush//

        public Brush TextBrush // observable
        {
            get
            {
                return (Brush)GetValue(TextBrushProperty);
            }
            set
            {
                SetValue(TextBrushProperty, value);
            }
        }

        public static readonly DependencyProperty TextBrushProperty = DependencyProperty.Register("TextBrush", typeof(Brush), typeof(ChipControl));

        #endregion//TextBrush//
    }
}
