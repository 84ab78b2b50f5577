using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System;
using System.Windows.Input;
using System.Windows.Media;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.View.Play.Physics;
using System.Timers;
using System.Windows.Media.Animation;
using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Core.ObjectDatas.Place;

namespace MILATOR.Wordwall.View.Play.Panels
{
    /// <summary>
    /// Responsible for managing the Chips in a presentation
    /// </summary>
    public class ChipPanel : ScalePanel, IDisposable
    {
        /// <summary>
        /// The static randomiser, used to mix up chip arrangements.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// The number of ticks the name label should be displayed for.
        /// </summary>
        private const long labelDurationTicks = TimeSpan.TicksPerSecond * 5;

        /// <summary>
        /// The margin in pixels around the chip.
        /// </summary>
        private const double chipMargin = 10;

        /// <summary>
        /// The horizontal distance from the chip that the label starts.
        /// </summary>
        private const double nameOffsetX = 13;

        /// <summary>
        /// The vertical distance from the chip that the label starts.
        /// </summary>
        private const double nameOffsetY = 8;

        /// <summary>
        /// The proportion of distance that chips should move towards the final position
        /// </summary>
        private const double linearSpeedConstant = 0.2;

        /// <summary>
        /// The fixed amount that chips should move towards the final position
        /// </summary>
        private const double fixedSpeedConstant = 5;

        /// <summary>
        /// The scale that the chip should grow and shrink by each animation cycle.
        /// </summary>
        private const double sizeChangeSpeed = 0.1;

        /// <summary>
        /// The amount that the jump velocity of each chip decays per arrange cycle.
        /// </summary>
        private const double jumpDrag = 0.9;

        /// <summary>
        /// The drag force applied by the invisible spring attached to each chip while jumping.
        /// It pulls the chip back towards normal.
        /// The force applied is this const, multiplied by 
        /// the current jump height.
        /// </summary>
        private const double jumpRestorationForce = 0.1;

        /// <summary>
        /// The point at which we shouldn't worry about chip jumping any more
        /// because the velocity is so small
        /// </summary>
        private const double jumpVelocityCutoff = 0.01;

        /// <summary>
        /// The point at which we return the chip to normal, because the position is so close
        /// to its actual desired position.
        /// </summary>
        private const double jumpSizeDeltaCutoff = 0.01;

        /// <summary>
        /// The amount that the chip's angle velocity is affected by drag.
        /// </summary>
        private const double angleDrag = 0.95;

        /// <summary>
        /// The drag force applied by the invisible spring attached to each chip while rocking.
        /// It pulls the chip back towards normal.
        /// The force applied is this const, multiplied by 
        /// the current rocking angle in degrees.
        /// </summary>
        private const double angleRestorationForce = 0.1;

        /// <summary>
        /// The point at which we should stop modifying the angle of the chip while rocking,
        /// because the velocity is so low that it's not worth playing with.
        /// </summary>
        private const double angleVelocityCutoff = 0.5;

        /// <summary>
        /// The point at which we return the chip to normal, because the angle is so close
        /// to its actual desired place.
        /// </summary>
        private const double angleSizeDeltaCutoff = 0.5;

        /// <summary>
        /// The list of all chips that are off-screen on the left
        /// </summary>
        private List<ChipControl> leftSide;

        /// <summary>
        /// The list of all chips that are off-screen on the right
        /// </summary>
        private List<ChipControl> rightSide;

        private static readonly QuadraticEase arrangeAnimationEase = new QuadraticEase { EasingMode = EasingMode.EaseOut };

        /// <summary>
        /// List of ChipControls to be placed on the panel.
        /// </summary>
        private List<ChipControl> chips;

        /// <summary>
        /// List of ObjectControls that may contain chips.
        /// </summary>
        private List<ObjectControl> objects;

        /// <summary>
        /// Optional dictionary of chip coordinate overrides (in local object rect percentage units).
        /// </summary>
        private Dictionary<ChipControl, Point> chipCoordinateOverride;

        /// <summary>
        /// The timer for controlling the animation of the chips.
        /// </summary>
        private Timer animationTimer;

        /// <summary>
        /// The ticking event handler, called once per 1/50 second
        /// </summary>
        private ElapsedEventHandler animationEventHandler;

        /// <summary>
        /// The time when the label will no longer be useful to have up.
        /// </summary>
        long labelEndTicks;

        /// <summary>
        /// The hovering label with name, description.
        /// </summary>
        private TextBlock nameLabel;

        /// <summary>
        /// The chip to return coordinates for
        /// </summary>
        private ChipControl labelledChip;

        /// <summary>
        /// A reference to the ChipBayControl on the left side of the Chip panel.
        /// </summary>
        protected ChipBayControl leftChipBay;

        /// <summary>
        /// The right chip bay.
        /// </summary>
        protected ChipBayControl rightChipBay;

        /// <summary>
        /// Whether the current hold gesture has been aborted.
        /// </summary>
        private bool isHoldGestureAborted;

        /// <summary>
        /// The time when the current gesture started.
        /// </summary>
        private long gestureStartTicks;

        /// <summary>
        /// Whether a hold gesture has been sent and awaits its release.
        /// </summary>
        private bool isHoldGestureSent;

        /// <summary>
        /// The player whose chip is being held.
        /// </summary>
        private Player holdPlayer;

        /// <summary>
        /// The position where the current gesture started.
        /// </summary>
        private Point gestureStartPosition;
        
        /// <summary>
        /// Creates a new ChipPanel on the given object layer.
        /// </summary>
        /// <param name="isAbsolutePosition">Whether chips use absolute positions.</param>
        /// <param name="tileLayer">Tile layer.</param>
        public ChipPanel(Boolean isAbsolutePosition, ObjectLayer tileLayer)
        {
            this.IsAbsolutePosition = isAbsolutePosition;

            // The side lists exist only in absolute mode; the side-bay move and arrange code
            // relies on them.
            if (isAbsolutePosition)
            {
                this.leftSide = new List<ChipControl>();
                this.rightSide = new List<ChipControl>();
            }

            // Colours are cleared before any chip is built for this panel.
            ChipControl.ClearColors();
            this.chips = new List<ChipControl>();
            this.objects = new List<ObjectControl>();

            ParentObjectLayer = tileLayer;

            //find the leftChipBay and the rightChipBay
            foreach (var chipBay in ParentObjectLayer.ObjectPanel.ChipBays)
            {
                //initial search for chipBays
                if (this.leftChipBay == null && chipBay.IsLeft)
                {
                    this.leftChipBay = chipBay;
                }
                if (this.rightChipBay == null && chipBay.IsRight)
                {
                    this.rightChipBay = chipBay;
                }
            }

            // set up animation frame last, now everything has instantiated
            this.animationEventHandler = ArrangeAnimationWrapper;
            this.animationTimer = new Timer();
            this.animationTimer.Elapsed += this.animationEventHandler;
            this.animationTimer.Interval = 20; // 1/50 second
            // Elapsed is delivered on the UI dispatcher through this adapter, so the animation can
            // change WPF elements and request arrange.
            this.animationTimer.SynchronizingObject = new DispatcherWinFormsCompatAdapter(this.Dispatcher);
            IsAnimating = true;
        }

        /// <summary>
        /// Associates player to a chip, asserts event.
        /// A new chip is setup as per the ChipEvent observed -- takes the ChipId and derives an actual chip out of it.
        /// </summary>
        /// <param name="player">The player owning the chip.</param>
        public void OnChipEventCreate(Player player)
        {
            //build the chip control
            ChipControl chip = new ChipControl(TemplateBuilder.LastUsedTheme)
            {
                Id = player.ChipId,
                Colour = player.ChipId - 1,
                Visibility = Visibility.Visible,
                Player = player
            };

            //stylize
            ObjectBuilder.ApplyStyle(chip);

            //lookup player, assign chip to player
            player.Chip = chip;

            if (player is WordpadPlayer)
            {
                WordpadPlayer w_player = (WordpadPlayer)player;

                //copy the chip colours to the player
                Color b = chip.BackColor;
                Color f = chip.ForeColor;

                w_player.BackColor = new Wp2Colour(b.R, b.G, b.B);
                w_player.ForeColor = new Wp2Colour(f.R, f.G, f.B);

                int c;
                double m;

                //darken light back colours when the text is white
                if (w_player.ForeColor.IsWhite == true && ColourDistance(b) < 400)
                {
                    c = ColourDistance(b);
                    m = c / 400d;
                    w_player.BackColor = new Wp2Colour((byte)(b.R * m), (byte)(b.G * m), (byte)(b.B * m));
                }


            }

            //attach feedback events
            chip.MouseUp += (object sender, MouseButtonEventArgs e) =>
            {
                //raise event to chip bay
                chip.ReleaseMouseCapture();
                OnChipMouseUp((ChipControl)sender, e.MouseDevice.GetPosition(null));
                e.Handled = true;
            };

            chip.MouseDown += (object sender, MouseButtonEventArgs e) =>
            {
                // Capturing the pointer makes the matching up event reach this chip even if the
                // pointer is released off it.
                chip.CaptureMouse();
                OnChipMouseDown((ChipControl)sender, e.MouseDevice.GetPosition(null));
                e.Handled = true;
            };

            chip.MouseMove += (object sender, MouseEventArgs e) =>
            {
                OnChipMouseMove(e.MouseDevice.GetPosition(null));
                e.Handled = true;
            };

            // Touch uses the mouse handlers. The label is shown on touch down and its expiry
            // starts on lift, because touch has no hover.
            chip.TouchUp += (object sender, TouchEventArgs e) =>
            {
                chip.ReleaseTouchCapture(e.TouchDevice);
                OnChipMouseLeave((ChipControl)sender);
                OnChipMouseUp((ChipControl)sender, e.TouchDevice.GetTouchPoint(null).Position);
                e.Handled = true;
            };

            chip.TouchDown += (object sender, TouchEventArgs e) =>
            {
                chip.CaptureTouch(e.TouchDevice);
                OnChipMouseEnter((ChipControl)sender);
                OnChipMouseDown((ChipControl)sender, e.TouchDevice.GetTouchPoint(null).Position);
                e.Handled = true;
            };

            chip.TouchMove += (object sender, TouchEventArgs e) =>
            {
                OnChipMouseMove(e.TouchDevice.GetTouchPoint(null).Position);
                e.Handled = true;
            };

            chip.IsManipulationEnabled = true;

            chip.MouseEnter += (object sender, MouseEventArgs e) =>
            {
                OnChipMouseEnter((ChipControl)sender);
            };

            chip.MouseLeave += (object sender, MouseEventArgs e) =>
            {
                OnChipMouseLeave((ChipControl)sender);
            };
        }

        /// <summary>
        /// Triggers an animation action on a player's chip.
        /// </summary>
        /// <param name="player">Specifies the player.</param>
        /// <param name="mode">Specifies the animation mode .</param>
        public void OnChipEventAnimate(Player player, ChipAnimateEnum mode)
        {
            ChipControl c = GetChip(player);
            if (c == null)
            {
                return;
            }

            switch (mode)
            {
                case ChipAnimateEnum.BigReward:
                    c.Spin();
                    break;

                case ChipAnimateEnum.Penalty:
                    c.Rock();
                    break;

                case ChipAnimateEnum.SmallReward:
                    c.Jump();
                    break;
            }
        }

        /// <summary>
        /// Moves a player's chip to x/y in a chip container
        /// </summary>
        /// <param name="player">Specifies the player.</param>
        /// <param name="obj">Specifies object container for the chips.</param>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public void OnChipEventMove(Player player, ObjectData obj, double x, double y)
        {
            // Moving to given coordinates is supported only in relative mode.
            if (IsAbsolutePosition)
            {
                throw new NotImplementedException();
            }

            ChipControl chip = GetChip(player);
            if (chip == null)
            {
                return;
            }

            if (this.chipCoordinateOverride == null)
            {
                this.chipCoordinateOverride = new Dictionary<ChipControl, Point>();
            }

            // The override stays in place until a move without coordinates removes it.
            chipCoordinateOverride[chip] = new Point(x, y);
            MoveChip(player, obj);
        }

        /// <summary>
        /// Moves a player's chip into a container.
        /// </summary>
        /// <param name="player">Specifies the player.</param>
        /// <param name="obj">Specifies the destination.</param>
        public void OnChipEventMove(Player player, ObjectData obj)
        {
            if (IsAbsolutePosition)
            {
                AbsoluteMoveChip(player, obj as ChipBayData);
                return;
            }
            // A move without coordinates drops any earlier override, so the chip goes back to its
            // grid slot.
            if (this.chipCoordinateOverride != null)
            {
                ChipControl chip = GetChip(player);
                if (chip != null)
                {
                    this.chipCoordinateOverride.Remove(chip);
                }
            }

            MoveChip(player, obj);
        }

        /// <summary>
        /// Absolute move chip.
        /// </summary>
        /// <param name="player">Player loaded via "ChipEvent" or "ChipCommand"</param>
        /// <param name="obj">Object.</param>
        private void AbsoluteMoveChip(Player player, ChipBayData obj)
        {
            ChipControl chip = GetChip(player);
            if (chip == null)
            {
                return;
            }

            if (obj == null)
            {
                this.leftSide.Remove(chip);
                this.rightSide.Remove(chip);
                if (chip.IsOnScreen)
                {
                    DisappearChip(chip);
                }
                return;
            }

            // The chip is removed from both lists first so that moving between bays never leaves
            // it listed on two sides.
            if (chip.IsOnScreen)
            {
                this.leftSide.Remove(chip);
                this.rightSide.Remove(chip);
            }

            if (obj.IsLeft)
            {
                this.leftSide.Add(chip);
            }
            else
            {
                this.rightSide.Add(chip);
            }

            if (!chip.IsOnScreen)
            {
                AppearChip(player, obj, chip);
            }
        }

        /// <summary>
        /// Move chip.
        /// </summary>
        private void MoveChip(Player player, ObjectData obj)
        {
            ChipControl chip = GetChip(player);
            if (chip == null)
            {
                return;
            }

            if (obj == null)
            {
                if (chip.IsOnScreen)
                {
                    DisappearChip(chip);
                }
                return;
            }

            if (chip.IsOnScreen)
            {
                RemoveChipFromAllObjects(chip);
            }

            ObjectControl ctrl = GetControl(obj);
            if (ctrl != null)
            {
                // An object is added to the list the first time it gets a chip list, so
                // RemoveChipFromAllObjects never meets a null list for an object in this list.
                if (ctrl.Chips == null)
                {
                    objects.Add(ctrl);
                    ctrl.Chips = new List<ChipControl>();
                }
                ctrl.Chips.Add(chip);

                TargetChips(ctrl);
            }

            if (!chip.IsOnScreen)
            {
                AppearChip(player, obj, chip);
            }
        }

        /// <summary>
        /// Causes a chip to appear onto the stage.
        /// </summary>
        /// <param name="chip"></param>
        private void AppearChip(Player player, ObjectData obj, ChipControl chip)
        {
            // Chips entering a side bay start below the panel, with a small random horizontal
            // lean, so they animate up into place.
            if (obj is ChipBayData)
            {
                //place the chip below the object panel
                Vector v = new Vector(random.NextDouble() - 0.5, 4.0);

                v.Normalize();

                //chip container is horizontal, is limited by panel's height
                double mag = ObjectPanelSize.Height + (chip.TargetPosition.Y * 5) + 100;
                chip.CurrentPosition = chip.TargetPosition + (v * mag);
            }
            else
            {
                //place the chip beyond the screen edge
                double ax = ObjectPanelOffset.X + (ObjectPanelSize.Width / 2);
                double ay = ObjectPanelOffset.Y + (ObjectPanelSize.Height / 2);
                Vector v = new Vector(chip.TargetPosition.X - ax, chip.TargetPosition.Y - ay);
                v.Normalize();
                double mag = Math.Sqrt(ObjectPanelSize.Width * ObjectPanelSize.Width + ObjectPanelSize.Height * ObjectPanelSize.Height);
                chip.CurrentPosition = chip.TargetPosition + (v * mag);
            }

            //configure chip events	
            chip.IsOnTarget = false;
            chip.Player = player;

            //put in animation lists
            if (!chips.Contains(chip))
            {
                chips.Add(chip);
            }
            if (!this.Children.Contains(chip))
            {
                this.Children.Add(chip);
            }

            // IsOnScreen is set after the event is raised.
            chip.SafeRaiseEvent(PositionControl.AppearOnScreenEvent);
            chip.IsOnScreen = true;
        }

        private void DisappearChip(ChipControl chip)
        {
            //remove from list of chips
            if (chip == null)
            {
                return;
            }

            //remove refs
            chips.Remove(chip);
            RemoveChipFromAllObjects(chip);

            //detach control
            chip.SafeRaiseEvent(PositionControl.DisappearOffScreenEvent);
            chip.IsOnScreen = false;
        }

        /// <summary>
        /// removes the chip from all objects
        /// </summary>
        /// <param name="chip">Chip.</param>
        private void RemoveChipFromAllObjects(ChipControl chip)
        {
            if (chip == null)
            {
                return;
            }

            foreach (ObjectControl ctrl in this.objects)
            {
                if (ctrl.Chips.Remove(chip))
                {
                    TargetChips(ctrl);
                }
            }
        }

        private static ObjectControl GetControl(ObjectData data)
        {
            return (ObjectControl)data.Control;
        }

        /// <summary>
        /// obtain chip given player
        /// a chip is a wrapper around the player
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        private ChipControl GetChip(Player player)
        {
            return player.Chip as ChipControl;
        }

        /// <summary>
        /// cleanup as timers and other WPF resources need to be released
        /// properly.
        /// </summary>
        public void Dispose()
        {
            //clean up any unmanaged resources involved.
            this.animationTimer.Dispose();
            // Clearing each player's chip lets a later panel create new chips for the same
            // players.
            foreach (FrameworkElement obj in this.Children)
            {
                if (obj is ChipControl)
                {
                    ChipControl chip = (ChipControl)obj;
                    Player p = chip.Player;
                    p.Chip = null;
                }
            }
        }

		/// <summary>
		/// Gets or sets the chip's parent layer, a playing layer which contains the ObjectPanel
		/// </summary>
		/// <value>The chip's parent layer.</value>
		protected MILATOR.Wordwall.View.Play.Layers.ObjectLayer ParentObjectLayer { get; set; }

		/// <summary>
		/// Gets or sets if the panel should use absolute positions for chips.
		/// </summary>
		/// <value>The is absolute position.</value>
        public bool IsAbsolutePosition { get; private set; }

		/// <summary>
		/// Gets or sets the size of the screen.
		/// </summary>
		/// <value>The size of the screen.</value>
		public Size ScreenSize { get; set; }

		/// <summary>
		/// Gets or sets the size of the object panel.
		/// </summary>
		/// <value>The size of the object panel.</value>
		public Size ObjectPanelSize { get; set; }

		/// <summary>
		/// Sets the object panel offset.
		/// </summary>
		/// <value>The object panel offset.</value>
		public Point ObjectPanelOffset { get; set; }

        /// <summary>
        /// Invalidates object chip target positions.
        /// </summary>
        private void InvalidateTargets()
        {
            foreach (UIElement element in ParentObjectLayer.ObjectPanel.Children)
            {
                if (element is ObjectControl)
                {
                    ObjectControl obj = (ObjectControl)element;
                    if (obj.Chips != null && obj.Chips.Count > 0)
                    {
                        TargetChips(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Retarget chips given an object.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void TargetChips(ObjectControl obj)
        {
            Rect r = obj.ChipArea;
            // An area with zero width, or one too narrow for a single column, leaves existing
            // targets as they are instead of dividing by zero.
            if (r.Width == 0)
            {
                return;
            }

            int count = obj.Chips.Count;

            // find appropriate size
            double size = GetChipSize(count, r.Width, r.Height);

            int x = 0;
            int y = 0;
            int columns = (int)(r.Width / size);

            if (columns == 0)
            {
                return;
            }

            // center the chip grid if we're aligned to the center
            if (obj.ChipAlign == ChipAlignEnum.Center)
            {
                double width = Math.Min(count, columns) * size;
                // Rounds the row count up. For example, 7 chips in 3 columns take 3 rows.
                int rows = (count + columns - 1) / columns;
                double height = rows * size;

                // adjust region
                r.X += (r.Width - width) / 2;
                r.Y += (r.Height - height) / 2;
            }

            // force coordinates
            Point p;
            foreach (ChipControl chip in obj.Chips)
            {
                if (chip == null)
                {
                    continue;
                }

                // Chips with an override get a fixed size of 32 and are centred on the stored
                // fraction of the object's size, so the -16 is half of 32. For example, (0.5, 0.5)
                // on a 200x100 object lands at offset (84, 34). These chips do not take a grid
                // cell.
                if (this.chipCoordinateOverride != null && chipCoordinateOverride.TryGetValue(chip, out p))
                {
                    chip.TargetSize = 32;
                    chip.TargetPosition = new Point(obj.TargetPosition.X + (p.X * obj.ActualWidth) - 16, obj.TargetPosition.Y + (p.Y * obj.ActualHeight) - 16);
                }
                else
                {
                    chip.TargetSize = size;
                    chip.TargetPosition = new Point(r.X + x * size, r.Y + y * size);
                    x++;
                    if (x == columns)
                    {
                        x = 0;
                        y++;
                    }
                }

                // The flags are cleared only when the target differs, so the animation timer moves
                // only the chips that need it.
                chip.IsOnTarget = (chip.TargetPosition == chip.CurrentPosition);
                chip.IsOnSize = (chip.TargetScale == chip.CurrentScale);
            }
        }

        /// <summary>
        /// Gets the appropriate size given a chip count.
        /// </summary>
        /// <param name="total">The total.</param>
        /// <param name="availableWidth">The available width.</param>
        /// <param name="availableHeight">The available height.</param>
        /// <returns></returns>
        private double GetChipSize(int total, double availableWidth, double availableHeight)
        {
            // A single row or a single column of full 50-pixel chips fits, so no shrinking is
            // needed.
            if (((50 * total) <= availableWidth && 50 <= availableHeight) ||
                ((50 <= availableWidth && (50 * total) <= availableHeight)))
            {
                return 50;
            }

            // Fallback search: the start row count is the smaller of two estimates, each taking
            // the larger of a 50-pixel fit and the aspect ratio, so the loop does not begin with
            // rows that are obviously too few.
            int minRows = Math.Max((int)Math.Ceiling(availableWidth / 50), (int)Math.Ceiling(availableWidth / availableHeight));
            int minColumns = Math.Max((int)Math.Ceiling(availableHeight / 50), (int)Math.Ceiling(availableHeight / availableWidth));
            int id = Math.Min(minRows, minColumns);

            // Tries 41 minus the start value row counts at most; each row count i gives a square
            // size of height / i and as many columns as fit across. For example 12 chips in 200x60
            // start at i = 1 (size 60, 3 columns, 3 chips), then i = 2 (size 30, 6 columns, 12
            // chips), so the result is 30.
            for (int i = id; i < 41; i++)
            {
                double size = availableHeight / i;
                int k = (int)(availableWidth / size);

                int n = i * k;
                if (total <= n)
                {
                    return size;
                }
            }

            // Reached only when 40 rows still cannot hold every chip; a size of 1 keeps the
            // caller's column division from being zero.
            return 1;
        }


		/// <summary>
		/// Measures the chips sizes, from a given <see cref="availableSize"/>
		/// </summary>
		/// <returns>The overridden.</returns>
		/// <param name="availableSize">Available size.</param>
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (FrameworkElement element in Children)
            {
                element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            }
            return ScreenSize;
        }

		/// <summary>
		/// Invalidates all chips and triggers re-arrange.
		/// </summary>
        public void Invalidate()
        {
            InvalidateTargets();
            InvalidateArrange();
        }

        /// <summary>
        /// Gets a value which indicates if the timer is animating.
        /// </summary>
        public bool IsAnimating
        {
            get
            {
                return animationTimer.Enabled;
            }
            set
            {
                animationTimer.Enabled = value;
            }
        }

        /// <summary>
        /// Determine how dark the colour is.
        /// </summary>
        /// <param name="c1">Colour.</param>
        private static int ColourDistance(System.Windows.Media.Color c1)
        {
            /* 
             * Returns 0 if the colour is bright, pure white
             * Returns 765 if the colour is dark, pure rgb(0, 0, 0)
             * */

            return 765 - c1.R - c1.B - c1.G;
        }

        /// <summary>
        /// Gets the object that holds the player's chip.
        /// </summary>
        /// <returns>The container.</returns>
        /// <param name="player">Player.</param>
        private ObjectData GetContainer(Player player)
        {
            ChipControl chip = (ChipControl)player.Chip;
            if (chip == null || objects == null)
            {
                return null;
            }

            foreach (ObjectControl obj in this.objects)
            {
                if (obj.Chips != null && obj.Chips.Contains(chip))
                {
                    return obj.ObjectData;
                }
            }

            return null;
        }

        /// <summary>
        /// Raises a chip mouse down event.
        /// </summary>
        /// <param name="chip">The chip.</param>
        /// <param name="position">The position.</param>
        private void OnChipMouseDown(ChipControl chip, Point position)
        {
            if (chip.Player == null)
            {
                return;
            }

            this.gestureStartTicks = DateTime.Now.Ticks;
            this.holdPlayer = chip.Player;
            this.gestureStartPosition = position;
            this.isHoldGestureAborted = false;

            // timing-based hold gesture
            long startTicks = this.gestureStartTicks;
            // Runs once after 300 ms. The captured start ticks let the callback tell whether a
            // newer press has replaced this one, so a stale timer never sends Pressed for a later
            // gesture.
            new ThreadManager(ThreadEnum.DispatchToMain, 300, 1)
            {
                Execute = (object s2, ThreadEventArgs e2) =>
                {
                    // Both checks are needed: movement or release sets the abort flag, and a newer
                    // press changes gestureStartTicks.
                    if (!this.isHoldGestureAborted && this.gestureStartTicks == startTicks)
                    {
                        this.isHoldGestureSent = true;
                        ParentObjectLayer.InvokeChipCommandMouseGesture(this.holdPlayer, GetContainer(holdPlayer), GestureEnum.Hold);
                    }
                }
            }.Start();
        }

		/// <summary>
		/// Method that marks a hold gesture has aborted.
		/// </summary>
		/// <param name="position"></param>
		public void OnChipMouseMove(Point position)
        {
            if (!this.isHoldGestureAborted)
            {
                double delta = (position - this.gestureStartPosition).LengthSquared;
                // The squared distance is compared with chipMargin directly, so the pointer may
                // drift only about 3.2 pixels (the square root of 10) before the hold is
                // abandoned.
                if (delta > chipMargin)
                {
                    this.isHoldGestureAborted = true;
                }
            }
        }

		/// <summary>
		/// Method that raises a chip mouse up event.
		/// </summary>
		/// <param name="chip">The chip.</param>
		/// <param name="position">The position.</param>
		private void OnChipMouseUp(ChipControl chip, Point position)
        {
            // When a Pressed gesture was already sent, the release is reported as Released and
            // never also as a click.
            if (this.isHoldGestureSent)
            {
                ParentObjectLayer.InvokeChipCommandMouseGesture(this.holdPlayer, GetContainer(this.holdPlayer), GestureEnum.Release);
                this.isHoldGestureSent = false;
                return;
            }

            // Setting the abort flag here stops a hold timer that has not fired yet from sending
            // Pressed after the pointer is already up.
            this.isHoldGestureAborted = true;
            int ticks = (int)(DateTime.Now.Ticks - this.gestureStartTicks);
            double delta = (position - this.gestureStartPosition).LengthSquared;

            // A click needs both a release within 300 ms and the same squared-distance limit as
            // the hold; a slower or farther release raises nothing.
            if ((ticks < TimeSpan.TicksPerMillisecond * 300) && delta < chipMargin)
            {
                ParentObjectLayer.InvokeChipCommandMouseGesture(chip.Player, GetContainer(chip.Player), GestureEnum.Tap);
            }
        }

        /// <summary>
        /// Raises a chip mouse enter event.
        /// </summary>
        /// <param name="chip">The chip.</param>
        private void OnChipMouseEnter(ChipControl chip)
        {
            // Entering the chip that is already labelled only extends the expiry and does not
            // rebuild the label.
            if (this.labelledChip == chip)
            {
                this.labelEndTicks = DateTime.Now.Ticks + labelDurationTicks;
                return;
            }

            // don't draw name labels for anonymous players
            if (PlayerHelper.IsAnonymous(chip.Player))
            {
                return;
            }

            this.labelledChip = chip;

            // always remove original label
            if (this.nameLabel != null)
            {
                Children.Remove(this.nameLabel);
            }

            // generate a new label, put it on front
            this.nameLabel = new TextBlock
            {
                Style = FindResource("H1") as Style,
                Foreground = chip.TextBrush,
                Opacity = 0.85,
                Padding = new Thickness(chipMargin, 5, chipMargin, 5),
                Text = PlayerHelper.GetFullName(chip.Player),
                Margin = new Thickness(0),
                TextAlignment = TextAlignment.Left,
                IsHitTestVisible = false,
                TextTrimming = TextTrimming.None,
                Background = chip.FillBrush
            };
            Children.Add(this.nameLabel);

            // re-arrange once the label is loaded so it lines up with the chip
            this.nameLabel.Loaded += (object s, RoutedEventArgs e) =>
            {
                InvalidateArrange();
            };
        }

		/// <summary>
		/// Raises a chip mouse leave event.
		/// </summary>
		/// <param name="chip"></param>
		private void OnChipMouseLeave(ChipControl chip)
        {
            this.labelEndTicks = DateTime.Now.Ticks + labelDurationTicks;
        }

        /// <summary>
        /// Arrange child chips within a given region.
        /// </summary>
        /// <param name="finalSize">Final size.</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // A NaN offset means the panel has not been positioned yet, so children are left
            // unarranged until it has.
            if (double.IsNaN(ObjectPanelOffset.X))
            {
                return ScreenSize;
            }
            foreach (FrameworkElement element in Children)
            {
                if (element is ChipControl)
                {
                    ChipControl chip = (ChipControl)element;
                    // CurrentJump is subtracted from both X and Y, so a jump moves the chip up and
                    // to the left.
                    chip.Arrange(new Rect(chip.CurrentPosition.X + ObjectPanelOffset.X - chip.CurrentJump, chip.CurrentPosition.Y + ObjectPanelOffset.Y - chip.CurrentJump, chip.Width, chip.Height));
                }
                if (element == nameLabel)
                {
                    // The label goes to the right of the chip unless the chip sits within one
                    // label width of the panel's right edge, in which case it is mirrored to the
                    // left so it stays inside the panel.
                    Point p = ((PositionControl)this.labelledChip).CurrentPosition;
                    if (p.X < this.ObjectPanelOffset.X + ObjectPanelSize.Width - nameLabel.ActualWidth)
                    {
                        nameLabel.Arrange(new Rect(nameOffsetX + ((PositionControl)this.labelledChip).CurrentPosition.X + ObjectPanelOffset.X + labelledChip.ActualWidth, nameOffsetY + ((PositionControl)this.labelledChip).CurrentPosition.Y + ObjectPanelOffset.Y + (labelledChip.ActualHeight - nameLabel.ActualHeight) / 2, nameLabel.ActualWidth, nameLabel.ActualHeight));
                    }
                    else
                    {
                        nameLabel.Arrange(new Rect(-nameOffsetX + ((PositionControl)this.labelledChip).CurrentPosition.X + ObjectPanelOffset.X - nameLabel.ActualWidth, nameOffsetY + ((PositionControl)this.labelledChip).CurrentPosition.Y + ObjectPanelOffset.Y + (labelledChip.ActualHeight - nameLabel.ActualHeight) / 2, nameLabel.ActualWidth, nameLabel.ActualHeight));

                    }
                }
            }
            return ScreenSize;
        }

		/// <summary>
		/// Wrapper for arrange animation event.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="e">Event arguments passed from the animation timer event.</param>
	    private void ArrangeAnimationWrapper(object source, ElapsedEventArgs e)
        {
            ArrangeAnimation();
        }

        /// <summary>
        /// Gets a boolean value which is true if the given chip is labelled.
        /// </summary>
        /// <param name="chip">The chip.</param>
        private bool IsChipLabelled(ChipControl chip)
        {
            return (this.labelledChip == chip);
        }

        /// <summary>
        /// Clears the label from the screen.
        /// </summary>
        private void ClearNameLabel()
        {
            this.labelEndTicks = 0;
        }

        ///<summary>
        /// retargets chips for absolute position panel
        /// </summary>
        private void AbsoluteArrangeAnimation()
        {
            // Chips are stacked down each side. The height per chip is the screen height divided
            // by the longer side list, at most 48 and at least 1 list entry. For example, a
            // 600-pixel screen with 20 chips gives 30, a gap of 3, and 27-pixel chips.
            double h = Math.Min(48, ScreenSize.Height / Math.Max(Math.Max(leftSide.Count, rightSide.Count), 1));
            double gap = Math.Max(2, h / chipMargin);
            h -= gap;

            double y, x;

            y = 0;
            foreach (ChipControl chip in this.leftSide)
            {
                chip.TargetSize = h;
                x = 0;
                chip.TargetPosition = new Point(x, y);
                y += chip.TargetSize + gap;

                chip.IsOnTarget = (chip.TargetPosition == chip.CurrentPosition);
                chip.IsOnSize = (chip.TargetScale == chip.CurrentScale);
            }

            y = 0;
            foreach (ChipControl chip in this.rightSide)
            {
                chip.TargetSize = h;
                // Right-side chips are aligned so their right edge touches the right edge of the
                // screen.
                x = ScreenSize.Width - chip.TargetSize;
                chip.TargetPosition = new Point(x, y);
                y += chip.TargetSize + gap;

                chip.IsOnTarget = (chip.TargetPosition == chip.CurrentPosition);
                chip.IsOnSize = (chip.TargetScale == chip.CurrentScale);
            }
        }
		
        /// <summary>
        /// arrange animation for chips ...
        /// </summary>
        private void ArrangeAnimation()
        {
            // In absolute mode the targets are recomputed every tick from the side lists; the
            // movement steps below then act on them as usual.
            if (IsAbsolutePosition)
            {
                AbsoluteArrangeAnimation();
            }

            bool invalidate = false;

            // remove the label once it has expired
            if (this.nameLabel != null && this.labelEndTicks != 0)
            {
                // labelEndTicks is 0 while the pointer is still on the chip, so the label stays up
                // until the pointer leaves; after that it lasts five seconds.
                if (DateTime.Now.Ticks > labelEndTicks)
                {
                    Children.Remove(nameLabel);
                    this.nameLabel = null;
                    this.labelledChip = null;
                    this.labelEndTicks = 0;
                }
            }

            foreach (FrameworkElement element in Children)
            {
                if (element is ChipControl)
                {
                    // Chips gradually move their CurrentPosition towards the TargetPosition
                    ChipControl chip = (ChipControl)element;

                    // move them towards final position
                    if (!chip.IsOnTarget)
                    {
                        double distance = (chip.TargetPosition - chip.CurrentPosition).Length;
                        if (distance < fixedSpeedConstant)
                        {
                            chip.CurrentPosition = chip.TargetPosition;
                            chip.IsOnTarget = true;
                        }
                        else
                        {
                            Vector direction = chip.TargetPosition - chip.CurrentPosition;
                            direction /= distance;
                            direction *= fixedSpeedConstant;

                            // Each step moves a fixed 5 pixels plus 20% of the remaining distance.
                            // For example, at 100 pixels away the chip moves 5 + 20 = 25, then 5 +
                            // 15 = 20 and so on, snapping to the target once it is within 5
                            // pixels.
                            direction += ((chip.TargetPosition - chip.CurrentPosition) * linearSpeedConstant);
                            chip.CurrentPosition += direction;
                        }
                        invalidate = true;
                    }

                    // check size minimized
                    if (!chip.IsOnSize)
                    {
                        double d = chip.TargetScale - chip.CurrentScale;
                        double da = Math.Abs(d);
                        if (da < sizeChangeSpeed)
                        {
                            chip.CurrentScale = chip.TargetScale;
                            chip.IsOnSize = true;
                        }
                        else
                        {
                            // Scale changes by a fixed 0.1 each tick and snaps to the target once
                            // it is within 0.1, so it never overshoots.
                            chip.CurrentScale += Math.Sign(d) * sizeChangeSpeed;
                        }
                        invalidate = true;
                    }

                    // angle do rock
                    if (!chip.IsOnAngle)
                    {
                        // apply the angular velocity
                        chip.Angle += chip.AngleVelocity;

                        // spring to get back to normal
                        chip.AngleVelocity -= angleRestorationForce * Math.Min(Math.Abs(chip.Angle), chipMargin) * Math.Sign(chip.Angle);
                        chip.AngleVelocity *= angleDrag;

                        // fix up boundary wrapping
                        if (chip.Angle > 180)
                        {
                            chip.Angle -= 360;
                        }
                        if (chip.Angle < -180)
                        {
                            chip.Angle += 360;
                        }

                        // stop condition
                        if (Math.Abs(chip.AngleVelocity) < angleVelocityCutoff && Math.Abs(chip.Angle) < angleVelocityCutoff)
                        {
                            chip.AngleVelocity = 0;
                            chip.Angle = 0;
                            chip.IsOnAngle = true;
                        }
                    }

                    // jump do jump
                    if (!chip.IsOnJump)
                    {
                        chip.CurrentJump += chip.JumpVelocity;

                        // special case boundary conditions
                        if (chip.CurrentJump < -4)
                        {
                            // boundary jump
                            chip.CurrentJump = -4;
                            chip.JumpVelocity = Math.Abs(chip.JumpVelocity);
                        }
                        else
                        {
                            // spring to bring us back
                            chip.JumpVelocity -= jumpRestorationForce * chip.CurrentJump;
                        }
                        chip.JumpVelocity *= jumpDrag;

                        // stop condition
                        if (Math.Abs(chip.JumpVelocity) < jumpVelocityCutoff && Math.Abs(chip.CurrentJump) < jumpVelocityCutoff)
                        {
                            chip.JumpVelocity = 0;
                            chip.CurrentJump = 0;
                            chip.IsOnJump = true;
                        }
                        invalidate = true;
                    }
                }
            }

            // Arrange is requested only while some chip is still moving, so chips at rest do not
            // trigger layout 50 times a second.
            if (invalidate)
            {
                InvalidateArrange();
            }
        }
    }
}
