/*
 * Hosts the play area's object panels, plus optional drag and adorner panels, and turns mouse and
 * touch input into gesture, drag, wheel-spin and background-pan commands for the game. Input from
 * object controls, from the layer itself and from the parent layer manager all funnels into
 * OnInputDown, OnInputMove and OnInputUp. These keep one GestureRecord per device id and branch on
 * GestureMode. Drag state (dragged tile, start points, owning device) is shared across the down,
 * move and up paths. Layout fits the object panel to the screen and feeds the resulting bounds to
 * a ViewportEngine, whose position changes drive the layer manager's X, Y and Scale;
 * AttachToParent creates that engine, so it must run before any viewport method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.Physics;
using System.Windows.Input;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Panels;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.View.Play.Gesture;
using MILATOR.Wordwall.View.Play.Panels.Object;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.View.Toolbox.Maths;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Toolbox.Maths;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.View.Play.Physics;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.View.Play.Layers
{
    /// <summary>
    /// Contains all of the interactive objects.
    /// </summary>
    public class ObjectLayer : ParallaxLayer, IDisposable
    {
        /// <summary>
        /// Fixed key for the mouse in gestureRecords, so mouse presses share the same per-device
        /// bookkeeping as touch contacts; every mouse handler uses this id rather than a real
        /// device id.
        /// </summary>
        private const Int32 mouseDeviceId = Int32.MaxValue;
        /// <summary>
        /// Distance in object-panel units that a pressed tile must move before a drag begins; the
        /// test is strictly greater, so a move of (3,4), length 5, still does not start a drag.
        /// </summary>
        private const Double dragMoveThreshold = 5.0;
        /// <summary>
        /// Reference bearing for the wheel: pointer angles become 270 minus the bearing from the
        /// panel centre, and OnObjectEventWheelMove starts its segment layout from this same value.
        /// </summary>
        private const Double arrowAngle = 270.0;

        private List<ObjectPanel> objectPanels;
        /// <summary>
        /// Holds the in-progress gesture for each pressed device. StartGesture adds or replaces an
        /// entry, and StopGesture or AbortGesture removes it; an empty dictionary means every
        /// contact has lifted.
        /// </summary>
        private Dictionary<Int32, GestureRecord> gestureRecords = new Dictionary<Int32, GestureRecord>();
        /// <summary>
        /// Set when a MultiTap is recognised and cleared once no gesture records remain, so taps
        /// from the other fingers of that multi-tap are discarded in between.
        /// </summary>
        private Boolean multiTapInProgress;

        #region Constructor

        /// <summary>
        /// Every panel in objectPanels becomes a child, but only the default one is shown; the
        /// others stay in the tree hidden so SwitchPanel can reveal them. The drag and adorner
        /// panels, when requested, are added after the object panels.
        /// </summary>
        public ObjectLayer(
            List<ObjectPanel> objectPanels,
            ObjectPanel defaultObjectPanel,
            Boolean addDragLayer,
            Boolean addAdornerLayer)
        {
            this.GestureMode = InputModeEnum.Normal;
            base.Depth = 1d;
            this.ObjectPanel = defaultObjectPanel;
            this.objectPanels = objectPanels;

            foreach (ObjectPanel objectPanel in objectPanels)
            {
                // Panels are compared by reference, so only the exact default instance is made
                // visible.
                objectPanel.Visibility = (objectPanel == defaultObjectPanel) ? Visibility.Visible : Visibility.Hidden;
                this.Children.Add(objectPanel);
            }

            if (addDragLayer)
            {
                this.DragPanel = new DragPanel();
                this.Children.Add(this.DragPanel);
            }

            if (addAdornerLayer)
            {
                this.AdornerPanel = new AdornerPanel();
                // Only the default panel receives this adorner panel reference; SwitchPanel does
                // not reassign it to the new panel.
                this.ObjectPanel.AdornerPanel = this.AdornerPanel;
                this.Children.Add(this.AdornerPanel);
            }

            // These handlers pass the layer itself as sender, so "sender as ObjectControl" yields
            // null and the input is treated as a press or move on the background.
            this.MouseMove += (sender, e) => OnMouseMove(e);
            this.MouseDown += (sender, e) => OnMouseButtonDown(this, e);
            this.MouseUp += (sender, e) => OnMouseButtonUp(this, e);
            this.TouchDown += (sender, e) => OnTouchDown(this, e);
            this.TouchUp += (sender, e) => OnTouchUp(this, e);
            this.TouchMove += (sender, e) => OnTouchMove(this, e);
            this.IsManipulationEnabled = true;
        }

        /// <summary>
        /// Hooks the layer manager's input too, again with a non-ObjectControl sender, so presses
        /// anywhere on the manager count as background input. It then creates the viewport engine
        /// that every animate, jump and pan call depends on.
        /// </summary>
        public void AttachToParent(LayerManager parent)
        {
            this.LayerManager = parent;
            parent.IsManipulationEnabled = true;
            parent.MouseDown += (sender, e) => OnMouseButtonDown(parent, e);
            parent.MouseUp += (sender, e) => OnMouseButtonUp(parent, e);
            parent.TouchDown += (sender, e) => OnTouchDown(parent, e);
            parent.TouchUp += (sender, e) => OnTouchUp(parent, e);
            parent.TouchMove += (sender, e) => OnTouchMove(parent, e);
            parent.MouseMove += (sender, e) => OnMouseMove(parent, e);

            this.InitializeViewportEngine();
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Dispose method calls Dispose method on child objects.
        /// It shouldn't cause problems to call it multiple times.
        /// </summary>
        public void Dispose()
        {
            // Only the chip panel and the currently shown object panel are disposed; the null
            // checks let this run before either exists.
            if (this.ChipPanel != null)
                this.ChipPanel.Dispose();
            if (this.ObjectPanel != null)
                this.ObjectPanel.Dispose();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the game play view that this layer currently belongs to.
        /// </summary>
        public IWordwallView View { get; set; }

        /// <summary>
        /// Backing field for Game; the getter is private, so only this class reads the game. Most
        /// input handlers call it without a null check, so it must be set before input arrives.
        /// </summary>
        private IWordwallGame _game;
        /// <summary>
        /// Gets the game that this layer currently belongs to.
        /// </summary>
        public IWordwallGame Game
        {
            private get { return _game; }
            set { _game = value; }
        }

        /// <summary>
        /// Gets the parent layer manager.
        /// </summary>
        public LayerManager LayerManager { get; private set; }

        /// <summary>
        /// Gets the AdornerPanel of this ObjectLayer.
        /// </summary>
        public AdornerPanel AdornerPanel { get; private set; }

        /// <summary>
        /// At most one chip panel is attached at a time and it is kept in sync with Children by the
        /// setter below.
        /// </summary>
        private ChipPanel chipPanel = null;
        /// <summary>
        /// Gets the ChipPanel of this ObjectLayer.
        /// </summary>
        public ChipPanel ChipPanel 
        {
            get
            {
                return chipPanel;
            }
            set
            {
                // Assigning null detaches the current chip panel from Children and is harmless
                // when none is attached.
                if (value == null)
                {
                    if (chipPanel != null)
                        this.Children.Remove(chipPanel);

                    chipPanel = null;
                    return;
                }

                // Replacing a chip panel directly throws; it has to be cleared with null before a
                // new one is assigned.
                if (chipPanel != null)
                    throw new InvalidOperationException();
                
                chipPanel = value;
                this.Children.Add(value);
            }
        }

        /// <summary>
        /// Gets the ObjectPanel of this objectLayer.
        /// </summary>
        public ObjectPanel ObjectPanel { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Switches to a new ObjectPanel with animation
        /// </summary>
        /// <param name="toPanel">The ObjectPanel to switch to</param>
        /// <param name="animation">The animation to use</param>
        public void SwitchPanel(ObjectPanel toPanel, AnimationEnum animation)
        {
            // no animation?
            if (animation == AnimationEnum.Instant)
            {
                // The instant path only swaps which panel is visible and leaves every object in
                // its old panel. Resetting IsLayoutReady makes the next arrange raise LayoutReady
                // again.
                ObjectPanel.Visibility = Visibility.Hidden;
                ObjectPanel = toPanel;
                ObjectPanel.Visibility = Visibility.Visible;
                IsLayoutReady = false;
                return;
            }

            // store current panel
            var fromPanel = this.ObjectPanel;
            // Captured so CalculatePanelSizeOffsetAndScale can blend from the old panel size to
            // the new one while the transition runs.
            this.panelChangeInitialSize = fromPanel.DesiredSize; // EVEN IF IT HAS NO CHILDREN

            // move objects across
            var children = new List<ObjectControl>(fromPanel.Objects);
            // The target panel is shown before the objects move so they appear in it straight
            // away.
            toPanel.Visibility = Visibility.Visible;
            // The loop runs over a copied list because RemoveObject changes fromPanel's own
            // collection. Objects move through the panels' methods rather than this layer's
            // RemoveObject and AddObject, so their input handlers stay attached.
            foreach (ObjectControl child in children)
            {
                // move across
                fromPanel.RemoveObject(child, true);
                toPanel.AddObject(child);
                // Objects may have been hidden in the old panel, so each one is forced visible
                // after the move.
                child.Visibility = Visibility.Visible;

                // move off screen instantly
                // note: this will be overridden again later by another animation
                if(!(child is TileControl))
                    child.SafeRaiseEvent(PositionControl.InstantDisappearOffScreenEvent);
            }
            toPanel.Visibility = Visibility.Visible;
            // The old panel is hidden but stays a child, so a later switch back can reuse it.
            fromPanel.Visibility = Visibility.Hidden;

            // prepare layout with new panel
            this.ObjectPanel = toPanel;
            this.IsLayoutReady = false;

            // end automatic board layout
            this.isPanelChanging = true;
            // A factor of 0 means the layout still uses the old panel size; the ticks below raise
            // it towards 1, the full new size.
            this.panelChangeFactor = 0;

            // The ticks run on the main dispatcher, so layout invalidation in the Execute handler
            // happens on the UI thread.
            ThreadManager tsMoveWithNewPanel = new ThreadManager(ThreadEnum.DispatchToMain, 20, 25);
            // Each tick sets the factor to 0.04 times the tick index, so index 10 gives 0.4: a
            // width of 0.6 × old + 0.4 × new. Index 25 would reach the full new size. Remeasuring
            // each tick makes CalculatePanelSizeOffsetAndScale apply the blend.
            tsMoveWithNewPanel.Execute += (s, e) =>
            {
                // work out proportions to use for panel (also gets them moving OFF SCREEN again)
                this.panelChangeFactor = 0.04 * e.Index;
                InvalidateMeasure();
                InvalidateArrange();
            };
            // Clearing isPanelChanging returns layout to the new panel's plain desired size. Only
            // non-tile objects get the appear animation, matching the earlier off-screen jump. The
            // View must be set, because the zoom call here dereferences it.
            tsMoveWithNewPanel.Completed += (s, e) =>
            {
                // reset
                this.isPanelChanging = false;

                // trigger entry animations
                foreach (ObjectControl child in children)
                    if (!(child is TileControl))
                        child.SafeRaiseEvent(PositionControl.AppearOnScreenEvent);

                // redo layout
                this.InvalidateMeasure(); 
                this.InvalidateArrange();
                
                // trigger zoom to animate context again
                this.View.OnObjectEventZoom(null, null, AnimationEnum.Animated, null);
            };
            // Start returns straight away; the switch finishes only when Completed runs.
            tsMoveWithNewPanel.Start();
        }

        /// <summary>
        /// Removes every handler that AttachObjectEvents could have added, whichever ones were
        /// used; removing a delegate that was never added to a .NET event does nothing.
        /// </summary>
        private void DetachObjectEvents(ObjectControl obj)
        {
            obj.MouseDown -= OnMouseButtonDown;
            obj.MouseUp -= OnMouseButtonUp;
            obj.MouseMove -= OnMouseMove;
            obj.MouseEnter -= OnMouseEnter;
            obj.MouseLeave -= OnMouseLeave;
            obj.TouchDown -= OnTouchDown;
            obj.TouchUp -= OnTouchUp;
            obj.TouchMove -= OnTouchMove;
        }

        /// <summary>
        /// includeOver wires hover highlighting, and includeButtons wires press, release and move
        /// plus manipulation. AddObject picks the combination from the control type.
        /// </summary>
        private void AttachObjectEvents(ObjectControl obj, Boolean includeOver, Boolean includeButtons)
        {
            if (includeOver)
            {
                obj.MouseEnter += OnMouseEnter;
                obj.MouseLeave += OnMouseLeave;
            }

            if (includeButtons)
            {
                obj.IsManipulationEnabled = true;
                obj.MouseDown += OnMouseButtonDown;
                obj.MouseUp += OnMouseButtonUp;
                obj.MouseMove += OnMouseMove;
                obj.TouchDown += OnTouchDown;
                obj.TouchUp += OnTouchUp;
                obj.TouchMove += OnTouchMove;
            }
        }

        /// <summary>
        /// Handlers are detached only from ObjectControl children of the current panel before it is
        /// emptied; other object panels are left alone.
        /// </summary>
        public void ClearObjects()
        {
            foreach (UIElement child in this.ObjectPanel.Children)
                if (child is ObjectControl)
                    DetachObjectEvents(child as ObjectControl);

            this.IsLayoutReady = false;
            this.ObjectPanel.ClearObjects();
        }

        /// <summary>
        /// If the control is the tile under the pointer in drag mode, the game first gets a drop
        /// with null targets. The tile is then returned to the object panel, so the panel's
        /// RemoveObject finds it among its children. draggedTile is set on press, so this also
        /// happens when the pointer never moved far enough to start dragging.
        /// </summary>
        public void RemoveObject(ObjectControl obj)
        {
            DetachObjectEvents(obj);

            // release event
            if (obj == draggedTile)
            {
                Game.OnObjectCommandTileDragDrop(draggedTile.ObjectData.AsTile, draggedTile.ActualWidth, draggedTile.ActualHeight, null);
                RemoveFromDragLayer();
            }

            // remove tile
            this.ObjectPanel.RemoveObject(obj, false);
        }

        /// <summary>
        /// The checks are ordered, so a subclass matches its first listed base type; tiles of any
        /// kind get hover and button input. Chip bays get no handlers, and draggable conveyors or
        /// unlisted types get none either, but all of them are still added to the panel.
        /// </summary>
        public void AddObject(ObjectControl obj)
        {
            if (obj is TileControl)
                AttachObjectEvents(obj, true, true);
            else if (obj is ImageControl)
                AttachObjectEvents(obj, false, true);
            else if (obj is PlaceControl)
                AttachObjectEvents(obj, false, true);
            else if (obj is ChipBayControl)
                AttachObjectEvents(obj, false, false); // receives events from the ChipControls inside it
            else if (obj is LabelControl)
                AttachObjectEvents(obj, false, true);
            else if (obj is BarControl)
                AttachObjectEvents(obj, true, true);
            else if (obj is PieControl)
                AttachObjectEvents(obj, true, true);
            else if (obj is CheckControl)
                AttachObjectEvents(obj, true, true);
            else if (obj is ConveyorControl && !((ConveyorControl)obj).IsDraggable)
                AttachObjectEvents(obj, false, true);

            // Adding an object invalidates the finished layout, so the next successful arrange
            // raises LayoutReady again.
            this.IsLayoutReady = false;
            this.ObjectPanel.AddObject(obj);
        }

        #endregion

        #region Touch and mouse input

        /// <summary>
        /// Touch on an object gives that control; touch on the layer or the layer manager gives
        /// null, which means background. The root-relative point is needed for background panning,
        /// and the panel-relative point for objects and drags.
        /// </summary>
        private void OnTouchDown(object sender, TouchEventArgs e)
        {
            var tile = sender as ObjectControl;
            var absolutePosition = e.TouchDevice.GetTouchPoint(null).Position;
            var relativePosition = e.TouchDevice.GetTouchPoint(this.ObjectPanel).Position;

            OnInputDown(e.TouchDevice.Id, tile, relativePosition, absolutePosition);

            (sender as UIElement).CaptureTouch(e.TouchDevice);
            // Marking the event handled stops it bubbling to the layer and layer manager handlers,
            // which would otherwise treat the same press a second time as a background press.
            e.Handled = true;
        }

        /// <summary>
        /// Releasing the touch capture pairs with the capture taken in OnTouchDown; OnInputUp
        /// releases only mouse capture on the object.
        /// </summary>
        private void OnTouchUp(object sender, TouchEventArgs e)
        {
            var tile = sender as ObjectControl;
            OnInputUp(e.TouchDevice.Id, tile);

            (sender as UIElement).ReleaseTouchCapture(e.TouchDevice);
            e.Handled = true;
        }

        /// <summary>
        /// Moves are reported only for devices with an active record and are attributed to the
        /// control recorded at press, not to whatever is under the finger now. OnInputMove takes
        /// the root-relative point before the panel-relative one, the reverse of OnInputDown's
        /// argument order.
        /// </summary>
        private void OnTouchMove(object sender, TouchEventArgs e)
        {
            GestureRecord record;
            if (gestureRecords.TryGetValue(e.TouchDevice.Id, out record))
            {
                var absolutePosition = e.TouchDevice.GetTouchPoint(null).Position;
                var relativePosition = e.TouchDevice.GetTouchPoint(this.ObjectPanel).Position;
                OnInputMove(e.TouchDevice.Id, record.Control, absolutePosition, relativePosition);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Hover is tracked only for the mouse; touch never raises these highlight commands.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            var tile = sender as ObjectControl;
            OnInputEnter(mouseDeviceId, tile);
            e.Handled = true;
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            var tile = sender as ObjectControl;
            OnInputLeave(mouseDeviceId, tile);
            e.Handled = true;
        }
        
        /// <summary>
        /// A right-button press sends Hold at once and returns without a gesture record, mouse
        /// capture or handled flag. Other presses follow the same path as touch down.
        /// </summary>
        private void OnMouseButtonDown(object sender, MouseEventArgs e)
        {
            var tile = sender as ObjectControl;

            if (e.RightButton == MouseButtonState.Pressed)
            {
                OnInputHold(mouseDeviceId, tile);
                return;
            }

            // Positions are read before OnInputDown because it branches on which coordinate space
            // the current mode needs.
            var absolutePosition = e.MouseDevice.GetPosition(null);
            var relativePosition = e.MouseDevice.GetPosition(this.ObjectPanel);

            OnInputDown(mouseDeviceId, tile, relativePosition, absolutePosition);

            (sender as UIElement).CaptureMouse();
            e.Handled = true;
        }

        /// <summary>
        /// A right-button release also lands here; with no mouse record, StopGesture reports
        /// NotApplicable, and in Normal mode that result is still sent to the game.
        /// </summary>
        private void OnMouseButtonUp(object sender, MouseEventArgs e)
        {
            var tile = sender as ObjectControl;
            OnInputUp(mouseDeviceId, tile);

            (sender as UIElement).ReleaseMouseCapture();
            e.Handled = true;
        }

        /// <summary>
        /// Moves count only while the left button is held and a mouse record exists; the event is
        /// not marked handled, so the layer and the manager see it too.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                GestureRecord record;
                if (gestureRecords.TryGetValue(mouseDeviceId, out record))
                {
                    var absolutePosition = e.MouseDevice.GetPosition(null);
                    var relativePosition = e.MouseDevice.GetPosition(this.ObjectPanel);
                    OnInputMove(mouseDeviceId, record.Control, absolutePosition, relativePosition);
                }
            }
        }

        #endregion
        #region Gesture recognition

        /// <summary>
        /// A new record replaces any earlier one for the same device. When the record raises
        /// HoldCompleted, Hold is sent and IsHoldSent is set, so StopGesture later follows it with
        /// a Release.
        /// </summary>
        private void StartGesture(Int32 deviceId, ObjectControl obj, Point startPosition)
        {
            var record = new GestureRecord(deviceId, obj, startPosition);
            record.HoldCompleted += (s, e) => {
                var gestureRecord = (GestureRecord)s;
                OnInputHold(gestureRecord.DeviceId, gestureRecord.Control);
                gestureRecord.IsHoldSent = true;
            };
            gestureRecords[deviceId] = record;
        }

        /// <summary>
        /// Returns NotApplicable when the device has no record, for example after an abort or a
        /// second release. The record is removed before recognition, so GetGesture receives only
        /// the contacts still down. The result's centre is normalised to the primary object's size.
        /// </summary>
        private GestureInfo StopGesture(int deviceId, bool isMultitouch, ObjectControl primaryObject)
        {
            var gesture = new GestureInfo();

            // get record, or bail early because it's already been done
            GestureRecord record;
            if (!gestureRecords.TryGetValue(deviceId, out record))
            {
                gesture.Type = GestureEnum.NotApplicable;
                return gesture;
            }

            // we're done with this record now
            gestureRecords.Remove(deviceId);

            // clean up hold
            if (record.IsHoldSent)
            {
                // A released hold always produces a Release command, whatever gesture is
                // recognised below.
                this.Game.OnObjectCommandGestureInput(SafeObjectData(record.Control), new GestureInfo(GestureEnum.Release));
            }

            // get rotation of spider tile, if applicable
            double? spiderTileAngle = default(Nullable<double>);
            // The spider tile's angle is computed from its cartesian position on demand, only if
            // that has not already been done.
            if (primaryObject is SpiderTileControl)
            {
                var spiderTile = (SpiderTileControl)primaryObject;
                if (!spiderTile.IsPolarCalculated)
                    spiderTile.CurrentCartesianToPolar();
                spiderTileAngle = spiderTile.CurrentAngle;
            }

            // recognise gesture
            var type = record.GetGesture(isMultitouch, gestureRecords, spiderTileAngle);
            // The multi-tap object list is copied from the record whatever type is recognised.
            gesture.MultiTapObjects = record.MultiTapObjects;

            // keep state of multitap
            if (type == GestureEnum.MultiTap)
                this.multiTapInProgress = true;

            // remove any normal taps if multitap is in play
            if (this.multiTapInProgress && type == GestureEnum.Tap)
                type = GestureEnum.NotApplicable; // set to Down because it gets turned to drag later anyway
            // Example with three fingers: the first release gives MultiTap and sets the flag, the
            // next two releases would be Taps and become NotApplicable, and the last release
            // empties the dictionary and clears the flag.
            if (this.gestureRecords.Count == 0)
                this.multiTapInProgress = false;

            // SRP - decide clockwise or not.  We can't do it per object, because maybe there are multiple
            // SRP direction rings on the table (e.g. English latin squares).
            if (primaryObject is SpiderTileControl)
            {
                // A rotate gesture sets the forced direction; any other gesture sets null, which
                // clears a direction forced by an earlier rotate.
                bool? forceCw;
                switch (type) {
                    case GestureEnum.RotateAntiClockwise:
                        forceCw = false;
                        break;
                    case GestureEnum.RotateClockwise:
                        forceCw = true;
                        break;
            
                    default:
                        forceCw = null;
                        break;
                }
                
                // Every entry in Tiles is cast to SpiderTileControl, so this branch needs the
                // panel to hold only spider tiles whenever the primary object is one.
                var isLinear = SpiderTileControl.IsLinearSystem(((SpiderTileControl)primaryObject), this.ObjectPanel.Tiles);
                if (isLinear)
                {
                    // ok, so this is an atypical situation, because there's no polar SRP but there is a discrete SRP
                    // We have to interpret the tiles as distance 0 from the central piece
                    foreach (SpiderTileControl child in this.ObjectPanel.Tiles)
                        child.ForceClockwise = forceCw;
                }
                else
                {
                    // In the polar case only tiles that IsPolarSiblings pairs with the primary get
                    // the new direction; every other tile is reset to null.
                    foreach (SpiderTileControl child in this.ObjectPanel.Tiles)
                        child.ForceClockwise = SpiderTileControl.IsPolarSiblings((SpiderTileControl)primaryObject, child) ? forceCw : default(bool?);
                }
            }

            // convert central position into plugin's co-ordinates
            if (primaryObject != null && primaryObject.ActualWidth > 0d && primaryObject.ActualHeight > 0d)
            {
                // Example: a record centre of 125 on a control at X 100 that is 50 wide gives
                // CenterX 0.5, the control's middle. The zero-size guard avoids dividing by zero
                // before the control has been laid out.
                gesture.CenterX = (record.CenterX - primaryObject.CurrentPosition.X) / primaryObject.ActualWidth;
                gesture.CenterY = (record.CenterY - primaryObject.CurrentPosition.Y) / primaryObject.ActualHeight;
            }

            gesture.Type = type;
            return gesture;
        }

        /// <summary>
        /// OnInputDown calls this first, so a new press never inherits an earlier record on the
        /// same device; IsHoldAborted is set on the dropped record before it is discarded.
        /// </summary>
        private void AbortGesture(Int32 deviceId)
        {
            GestureRecord record;
            if (gestureRecords.TryGetValue(deviceId, out record))
            {
                record.IsHoldAborted = true;
                gestureRecords.Remove(deviceId);
            }
        }

        #endregion

        #region Drag and press

        /// <summary>
        /// Eliminated tiles never highlight, and HighlightOn is sent only when the control is not
        /// already highlighted. The control is never null here, because these handlers are attached
        /// only to object controls.
        /// </summary>
        private void OnInputEnter(Int32 deviceId, ObjectControl obj)
        {
            if (obj is TileControl && ((TileControl)obj).IsEliminated)
                return;

            if (!obj.IsHighlighted)
            {
                this.Game.OnObjectCommandGestureInput(obj.ObjectData, new GestureInfo(GestureEnum.HighlightOn));
            }
        }

        /// <summary>
        /// There is no eliminated check here, so a highlighted tile that becomes eliminated can
        /// still be un-highlighted.
        /// </summary>
        private void OnInputLeave(Int32 deviceId, ObjectControl obj)
        {
            if (obj.IsHighlighted)
            {
                this.Game.OnObjectCommandGestureInput(obj.ObjectData, new GestureInfo(GestureEnum.HighlightOff));
            }
        }

        /// <summary>
        /// obj is null for a right-click on the background, and SafeObjectData then passes null to
        /// the game. The counter command is sent before the gesture.
        /// </summary>
        private void OnInputHold(Int32 deviceId, ObjectControl obj)
        {
            this.Game.OnGameCommandCounter();
            this.Game.OnObjectCommandGestureInput(SafeObjectData(obj), new GestureInfo(GestureEnum.Hold));
        }

        /// <summary>
        /// Background moves pan in every mode. In Normal and Multi modes tiles record root-relative
        /// points and other objects record panel-relative ones, the same split OnInputDown uses, so
        /// each record's points stay in one coordinate space.
        /// </summary>
        private void OnInputMove(Int32 deviceId, ObjectControl obj, Point absolutePosition, Point relativePosition)
        {
            if (obj == null) // background
            {
                OnInputMove_Background(deviceId, absolutePosition);
                return;
            }

            switch (GestureMode)
            {
                case InputModeEnum.Multi:
                case InputModeEnum.Normal:
                    OnInputMove_Normal(deviceId, (obj is TileControl) ? absolutePosition : relativePosition);
                    break;

                case InputModeEnum.Drag:
                    OnInputMove_Drag(deviceId, relativePosition);
                    break;

                case InputModeEnum.Spin:
                    OnInputMove_Spin(deviceId, relativePosition);
                    break;
            }
        }

        /// <summary>
        /// Despite the parameter name, this receives whichever coordinate space the caller picked
        /// and appends it to the device's record.
        /// </summary>
        private void OnInputMove_Normal(Int32 deviceId, Point absolutePosition)
        {
            GestureRecord gestureRecord = null;
            this.gestureRecords.TryGetValue(deviceId, out gestureRecord);
            if (gestureRecord != null)
                gestureRecord.Points.Add(absolutePosition);
        }

        /// <summary>
        /// Spin mode records the point for gesture recognition and then reports the new wheel angle
        /// and radius to the game.
        /// </summary>
        private void OnInputMove_Spin(Int32 deviceId, Point relativePosition)
        {
            OnInputMove_Normal(deviceId, relativePosition);
            OnWheelSpinMove(relativePosition);
        }

        /// <summary>
        /// Every device records its points, but only the device that pressed a tile in drag mode
        /// can move it. Example: a press at (100,100) followed by a move to (104,104), length about
        /// 5.66, starts the drag.
        /// </summary>
        private void OnInputMove_Drag(Int32 deviceId, Point relativePosition)
        {
            OnInputMove_Normal(deviceId, relativePosition);

            if (deviceId == dragDeviceId)
            {
                if (isDragging)
                {
                    // already thinking about drag-move, 
                    OnMouseDragMove(relativePosition);
                } 
                else if (draggedTile != null)
                {
                    // a move of greater than five pixels starts moving
                    if ((relativePosition - dropStartMousePosition).Length > dragMoveThreshold)
                        OnMouseDragStart();
                }
            }
        }

        /// <summary>
        /// Target position = (press point − current point) / Scale + layer position at press. With
        /// a press at (400,300), a move to (350,300), Scale 2 and start X 10, X becomes 35. Once
        /// the squared distance passes 10, about 3.2 units, the release no longer counts as a
        /// background tap.
        /// </summary>
        private void OnInputMove_Background(Int32 deviceId, Point absolutePosition)
        {
            if (IsBackgroundDraggable)
            {
                var mouseMove = ((dragBackgroundMouseDown - absolutePosition) / this.Scale) + dragBackgroundTouchDown;
                if (!dragBackgroundHasMoved)
                {
                    double sqrLenDist = (dragBackgroundMouseDown - absolutePosition).LengthSquared;
                    if (sqrLenDist > 10.0f)
                    {
                        dragBackgroundHasMoved = true;
                    }
                }
                // The engine is given the new target position on every move; TouchUp in
                // OnInputUp_Background ends the pan.
                viewportEngine.TouchDown(mouseMove.X, mouseMove.Y);
            }
        }

        /// <summary>
        /// 0 means no device owns a drag. OnInputDown_Drag claims it, and OnInputUp_Drag resets it
        /// when the owner releases, or when any device releases while no drag is moving.
        /// </summary>
        private Int32 dragDeviceId = 0; // only used in clients with simultaneous mouse events using multiple devices

        /// <summary>
        /// Every press first discards any stale record for the device. For a background press the
        /// panel-relative point is kept for tap centring, while the root-relative point drives
        /// panning and the gesture record. Drag and Spin modes always use panel-relative points.
        /// </summary>
        private void OnInputDown(Int32 deviceId, ObjectControl obj, Point relativePosition, Point absolutePosition)
        {
            AbortGesture(deviceId);

            if (obj == null) // background
            {
                backgroundRelativePosition = relativePosition;
                OnInputDown_Background(deviceId, absolutePosition);
                StartGesture(deviceId, obj, absolutePosition);
                return;
            }

            switch (GestureMode)
            {
                case InputModeEnum.Multi:
                case InputModeEnum.Normal:
                    if (obj is TileControl)
                    {
                        OnInputDown_Normal(deviceId, obj, absolutePosition);
                        StartGesture(deviceId, obj, absolutePosition);
                    }
                    else
                    {
                        OnInputDown_Normal(deviceId, obj, relativePosition);
                        StartGesture(deviceId, obj, relativePosition);
                    }
                    break;

                case InputModeEnum.Drag:
                    OnInputDown_Drag(deviceId, obj, relativePosition);
                    StartGesture(deviceId, obj, relativePosition);
                    break;

                case InputModeEnum.Spin:
                    OnInputDown_Spin(deviceId, obj, relativePosition);
                    StartGesture(deviceId, obj, relativePosition);
                    break;
            }
        }

        private void OnInputDown_Normal(Int32 deviceId, ObjectControl obj, Point absolutePosition)
        {
        }

        /// <summary>
        /// Only tiles start a wheel spin; a press on another object in spin mode just starts a
        /// gesture record.
        /// </summary>
        private void OnInputDown_Spin(Int32 deviceId, ObjectControl obj, Point relativePosition)
        {
            if (obj is TileControl)
                OnWheelSpinDown(obj as TileControl, relativePosition);
        }

        /// <summary>
        /// The first device to press a tile owns the drag; a second finger pressing while a device
        /// owns it only gets a gesture record.
        /// </summary>
        private void OnInputDown_Drag(Int32 deviceId, ObjectControl obj, Point relativePosition)
        {
            if (obj is TileControl && dragDeviceId == 0)
            {
                dragDeviceId = deviceId;
                OnMouseDragDown(obj as TileControl, relativePosition);
            }
        }

        /// <summary>
        /// Start time and start point are recorded even when panning is off, so background taps are
        /// detected either way. The layer start position and fresh viewport bounds are needed only
        /// for panning.
        /// </summary>
        private void OnInputDown_Background(Int32 deviceId, Point absolutePosition)
        {
            dragBackgroundStartTicks = DateTime.Now.Ticks;
            dragBackgroundMouseDown = absolutePosition;
            dragBackgroundHasMoved = false;
            if (IsBackgroundDraggable)
            {
                dragBackgroundMouseDown = absolutePosition;
                dragBackgroundTouchDown = new Point(this.LayerManager.X, this.LayerManager.Y);
                UpdateViewportEngine();
            }
        }

        /// <summary>
        /// For the background the recognised gesture is discarded and only the tap or pan logic
        /// runs. For objects the mode handler runs and then mouse capture is released on the
        /// object; touch capture is released by OnTouchUp.
        /// </summary>
        private void OnInputUp(Int32 deviceId, ObjectControl obj)
        {
            if (obj == null) // background
            {
                StopGesture(deviceId, GestureMode == InputModeEnum.Multi, null);
                OnInputUp_Background();
                return;
            }

            switch (GestureMode)
            {
                case InputModeEnum.Multi:
                case InputModeEnum.Normal:
                    OnInputUp_Normal(deviceId, obj);
                    break;

                case InputModeEnum.Drag:
                    OnInputUp_Drag(deviceId, obj);
                    break;

                case InputModeEnum.Spin:
                    OnInputUp_Spin(deviceId, obj);
                    break;
            }

            obj.ReleaseMouseCapture();
        }

        /// <summary>
        /// Every release in Normal or Multi mode sends a counter command and the recognised
        /// gesture, including NotApplicable.
        /// </summary>
        private void OnInputUp_Normal(Int32 deviceId, ObjectControl obj)
        {
            var gesture = StopGesture(deviceId, GestureMode == InputModeEnum.Multi, obj);

            this.Game.OnGameCommandCounter();
            this.Game.OnObjectCommandGestureInput(SafeObjectData(obj), gesture);
        }

        /// <summary>
        /// Only taps reach the game as gestures. OnWheelSpinUp is sent on every object release in
        /// spin mode, even when the press was not on a tile.
        /// </summary>
        private void OnInputUp_Spin(Int32 deviceId, ObjectControl obj)
        {
            var gesture = StopGesture(deviceId, false, obj);
            if (gesture.Type == GestureEnum.Tap)
            {
                this.Game.OnGameCommandCounter();
                this.Game.OnObjectCommandGestureInput(SafeObjectData(obj), gesture);
            }
            OnWheelSpinUp();
        }

        /// <summary>
        /// While a tile is being dragged, a release by any other device returns before StopGesture,
        /// so that device's record stays until its next press aborts it. Without movement, only a
        /// Tap or Hold reaches the game, and the pressed tile is forgotten.
        /// </summary>
        private void OnInputUp_Drag(Int32 deviceId, ObjectControl obj)
        {
            // if we're dragging, ignore whatever happens with the other fingers, or it all goes screwy
            if (isDragging && deviceId != dragDeviceId)
                return;

            var gesture = StopGesture(deviceId, false, obj);

            // drag/drop the tile
            if (isDragging)
            {
                OnMouseDragUp();
            }
            // or if it wasn't a drag-tap, do a thing
            else
            {
                if (gesture.Type == GestureEnum.Tap || gesture.Type == GestureEnum.Hold)
                {
                    this.Game.OnGameCommandCounter();
                    this.Game.OnObjectCommandGestureInput(SafeObjectData(obj), gesture);
                }
                draggedTile = null;
            }

            // discontinue drag
            dragDeviceId = 0;
        }

        /// <summary>
        /// A tap needs no movement past the pan threshold and a release within 2,500,000 ticks. Its
        /// centre is normalised to the panel: a press at (200,150) on an 800×600 panel gives (0.25,
        /// 0.25). The game receives a null object for background taps.
        /// </summary>
        private void OnInputUp_Background()
        {
            if (!dragBackgroundHasMoved)
            {
                if (DateTime.Now.Ticks - dragBackgroundStartTicks < 2500000) // 0.25 seconds
                {
                    var gesture = new GestureInfo {Type = GestureEnum.Tap};
                    if (this.ObjectPanel.ActualWidth > 0)
                    {
                        gesture.CenterX = backgroundRelativePosition.X / this.ObjectPanel.ActualWidth;
                        gesture.CenterY = backgroundRelativePosition.Y / this.ObjectPanel.ActualHeight;
                    }
                    Game.OnObjectCommandGestureInput(null, gesture);
                }
            }

            // The pan ends only when panning is enabled and the engine exists.
            if (IsBackgroundDraggable)
            {
                if (viewportEngine != null)
                    viewportEngine.TouchUp();
            }
        }

        /// <summary>
        /// Unlike the input handlers, this checks Game for null and does nothing when it is unset.
        /// </summary>
        public void InvokeChipCommandMouseGesture(Player player, ObjectData container, GestureEnum gesture)
        {
            if (this.Game != null)
            {
                this.Game.OnChipCommandMouseGesture(player, container, gesture);
            }
        }

        /// <summary>
        /// The layer manager is told about game over only after the out-animation reaches its
        /// position, by hooking PositionReached before starting AnimateOut.
        /// </summary>
        public void OnThemeCommandGameOver(GameStatusEnum reason)
        {
            viewportEngine.PositionReached += delegate {
                if (this.LayerManager != null)
                    this.LayerManager.OnThemeCommandGameOver(reason);
            };
            this.AnimateOut();
        }

        #endregion

        #region Viewport handling

        /// <summary>
        /// Gets the viewport engine.
        /// </summary>
        public ViewportEngine ViewportEngine
        {
            get { return viewportEngine; }
        }

        /// <summary>
        /// Causes all game play objects to animate off the screen.
        /// </summary>
        public void AnimateOut(Action onAnimateFinished = null)
        {
            // The engine clears its PositionReached handlers once they have run, so each handler
            // runs for one arrival only.
            viewportEngine.PositionReached += delegate {
                if (onAnimateFinished != null)
                    onAnimateFinished();
            };
            // The minimum zoom is refreshed from the layer manager before every animation, so the
            // engine always uses its current minimum scale.
            viewportEngine.MinimumZoom = this.LayerManager.MinScale;
            viewportEngine.AnimateOut();
        }

        /// <summary>
        /// Causes objects to close a gap between 
        /// the last animation sequence and the next.
        /// </summary>
        public void JumpOut()
        {
            // JumpOut uses the same minimum-zoom refresh as AnimateOut but starts no completion
            // callback.
            viewportEngine.MinimumZoom = this.LayerManager.MinScale;
            viewportEngine.JumpOut();
        }

        /// <summary>
        /// Causes objects to animate to a new location.
        /// </summary>
        /// <param name="x">The top-left position zoom centre</param>
        /// <param name="y">The top-left position zoom centre</param>
        /// <param name="zoom">The zoom to reach</param>
        public void AnimateTo(Double x, Double y, Double zoom, Action onAnimateFinished = null)
        {
            // The callback runs when the engine next reaches a position; when none is passed, the
            // handler does nothing.
            viewportEngine.PositionReached += delegate {
                if (onAnimateFinished != null)
                    onAnimateFinished();
            };
            viewportEngine.MinimumZoom = this.LayerManager.MinScale;
            viewportEngine.AnimateTo(x, y, zoom);
        }

        /// <summary>
        /// Causes objects to suddenly appear at a new location.
        /// </summary>
        /// <param name="x">The x location of the top-left corner of the screen.</param>
        /// <param name="y">The y location of the top-left corner of the screen.</param>
        /// <param name="zoom">The zoom level to show.</param>
        public void JumpTo(Double x, Double y, Double zoom)
        {
            // No completion callback is attached to a jump.
            viewportEngine.MinimumZoom = this.LayerManager.MinScale;
            viewportEngine.JumpTo(x, y, zoom);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is a physics engine")]
        private void InitializeViewportEngine()
        {
            // The sync object wraps this element's dispatcher for the engine. Tuning values are
            // fixed here, and PositionChanged copies the engine's position and zoom into the layer
            // manager whenever one is attached.
            viewportEngine = new ViewportEngine();
            viewportEngine.SyncObject = new DispatcherWinFormsCompatAdapter(this.Dispatcher);
            viewportEngine.MinimumSpeed = 0.01;
            viewportEngine.MaximumSpeed = 10;
            viewportEngine.TouchFriction = 5;
            viewportEngine.FirstOrderDrag = 0.05;
            viewportEngine.ConstantDrag = 0.05;
            viewportEngine.AnimateSpeed = 0.15;
            viewportEngine.AnimateAcceleration = 0.02;
            viewportEngine.AnimateDampening = 0.85;
            viewportEngine.AnimateMinimumSpeed = 0.001;
            viewportEngine.PositionChanged += (s, e) =>
            {
                if (this.LayerManager != null)
                {
                    this.LayerManager.X = viewportEngine.PositionX;
                    this.LayerManager.Y = viewportEngine.PositionY;
                    this.LayerManager.Scale = viewportEngine.Zoom;
                }
            };
        }

        /// <summary>
        /// Constant which notes the fudge factor for unbounded layouts.
        /// It's only applied when zoomed out, and it needs to be a constant
        /// to keep all the positioning as accurate as possible.
        /// </summary>
        public const Double UnboundedFudgeFactor = 180.0;

        private const Double viewportZoomMargin = 120.0; // how far outside the estimated panel size the viewport is allowed to zoom before snapping back

        /// <summary>
        /// Sets pan limits from how far the padded panel overflows the content viewport. Example:
        /// panel width 1000 + margin 120 − viewport 800 = 320, so a centred layout allows X from
        /// −160 to 160, and horizontally unbounded allows 0 to 320. An axis that fits gets 0 and
        /// cannot pan. Horizontal is checked first, so it wins if both flags are set.
        /// </summary>
        private void UpdateViewportEngine()
        {
            if (viewportEngine == null || LayerManager == null)
                return;

            viewportEngine.MinimumZoom = LayerManager.MinScale;
            if (IsHorizontallyUnbounded)
            {
                // change maximum/minimum parameters only
                var maxX = Math.Max(0, this.PanelSize.Width + viewportZoomMargin - LayerManager.ContentViewportWidth);
                var maxY = Math.Max(0, this.PanelSize.Height + viewportZoomMargin - LayerManager.ContentViewportHeight) / 2.0;
                viewportEngine.MaximumPositionX = maxX;
                viewportEngine.MaximumPositionY = maxY;
                viewportEngine.MinimumPositionX = 0;
                viewportEngine.MinimumPositionY = -maxY;
            }
            else if (IsVerticallyUnbounded)
            {
                // change maximum/minimum parameters only
                var maxX = Math.Max(0, this.PanelSize.Width + viewportZoomMargin - LayerManager.ContentViewportWidth) / 2.0;
                var maxY = Math.Max(0, this.PanelSize.Height + viewportZoomMargin - LayerManager.ContentViewportHeight);
                viewportEngine.MaximumPositionX = maxX;
                viewportEngine.MaximumPositionY = maxY;
                viewportEngine.MinimumPositionX = -maxX;
                viewportEngine.MinimumPositionY = 0;
            }
            else 
            {
                var maxX = Math.Max(0, this.PanelSize.Width + viewportZoomMargin - LayerManager.ContentViewportWidth) / 2.0;
                var maxY = Math.Max(0, this.PanelSize.Height + viewportZoomMargin - LayerManager.ContentViewportHeight) / 2.0;
                viewportEngine.MaximumPositionX = maxX;
                viewportEngine.MaximumPositionY = maxY;
                viewportEngine.MinimumPositionX = -maxX;
                viewportEngine.MinimumPositionY = -maxY;
            }
        }

        #endregion

        #region Mouse dragging

        /// <summary>
        /// Each target's X and Y are the dragged tile's centre minus the candidate's
        /// CurrentPosition. A tile at (100,50) sized 40×20 over a candidate at (110,55) gives
        /// (10,5). When FindDropOvers returns null, the list is empty.
        /// </summary>
        private List<DragTarget> FindDragTargets()
        {
            // gather tiles underneath and work out the drag positions (for AWE hex)
            var dropOvers = this.ObjectPanel.FindDropOvers(draggedTile);
            var targets = new List<DragTarget>();
            if (dropOvers != null)
            {
                foreach (var dropOver in dropOvers)
                {
                    var dx = (draggedTile.CurrentPosition.X + (draggedTile.ActualWidth / 2)) - dropOver.CurrentPosition.X;
                    var dy = (draggedTile.CurrentPosition.Y + (draggedTile.ActualHeight / 2)) - dropOver.CurrentPosition.Y;
                    targets.Add(new DragTarget()
                    {
                        Object = dropOver.ObjectData,
                        Width = dropOver.ActualWidth,
                        Height = dropOver.ActualHeight,
                        X = dx,
                        Y = dy
                    });
                }
            }
            return targets;
        }

        /// <summary>
        /// The tile follows the pointer from where the drag began: new position = start tile
        /// position + (cursor − start cursor). The size is read before the game callback because
        /// the game may resize the tile during it. This needs both the drag and adorner panels to
        /// exist.
        /// </summary>
        private void OnMouseDragMove(Point cursorPosition)
        {
            if (this.draggedTile == null)
                throw new ArgumentNullException();

            Vector shift = cursorPosition - dropStartMousePosition;
            draggedTile.CurrentPosition = dropStartTilePosition + shift;

            // tell game it's moved
            var oldWidth = draggedTile.Width;
            var oldHeight = draggedTile.Height;
            Game.OnObjectCommandTileDragMove(draggedTile.ObjectData.AsTile, draggedTile.ActualWidth, draggedTile.ActualHeight, FindDragTargets());

            // certain games (i.e. AWE hex) resize the tiles as you drag them, so correct the relative position
            if (!Double.IsNaN(oldWidth) && !Double.IsNaN(oldHeight))
            {
                // Width and Height are NaN until set explicitly, so size correction only applies
                // to tiles with explicit sizes. Example: width 40 → 60 shifts the start cursor by
                // 10, so the next move offsets the tile by that much.
                if (oldWidth != draggedTile.Width || oldHeight != draggedTile.Height)
                {
                    // edge of tile, need to correct by half of size diff
                    Double xa = (draggedTile.Width - oldWidth) / 2;
                    Double ya = (draggedTile.Height - oldHeight) / 2;
                    dropStartMousePosition.X += xa;
                    dropStartMousePosition.Y += ya;
                }
            }

            // arrange all panels in drag mode
            DragPanel.InvalidateArrange();
            AdornerPanel.InvalidateArrange();
        }

        /// <summary>
        /// For a spider tile, the siblings are reordered by angle around their parent before the
        /// drop is sent. The reference direction is parent-to-grandparent, or +X when the parent
        /// has no parent. Add-shaped tiles sort last through MaxValue, and only changed positions
        /// are reported: angles 0.5, 2.0 and MaxValue become positions 0, 1 and 2.
        /// </summary>
        private void OnMouseDragUp()
        {
            if (this.draggedTile == null)
                return;

            // need parent into dropstart below, can't do after
            if (draggedTile is SpiderTileControl)
            {
                var childData = (SpiderTileData)draggedTile.ObjectData;
                if (childData.Parent != null)
                {
                    var parent = (SpiderTileControl)childData.Parent.Control;
                    var grandParent = childData.Parent.Parent == null ? null : (SpiderTileControl)childData.Parent.Parent.Control;
                    var parentLine = childData.Parent.Parent == null ? new Vector(1, 0) : new Vector(grandParent.CurrentCenterX - parent.CurrentCenterX, grandParent.CurrentCenterY - parent.CurrentCenterY);

                    // work out relative angle of each child and place in order
                    var relativeAngles = new List<Tuple<SpiderTileData, Double>>();
                    foreach (SpiderTileData tileData in childData.Parent.Children)
                    {
                        var child = (SpiderTileControl)tileData.Control;
                        var childLine = new Vector(child.CurrentCenterX - parent.CurrentCenterX, child.CurrentCenterY - parent.CurrentCenterY);
                        var relativeAngle = tileData.CircularTileType == CircularTileShapeEnum.Add ? Double.MaxValue : GetRelativeAngle(childLine, parentLine);
                        relativeAngles.Add(new Tuple<SpiderTileData, Double>(tileData, relativeAngle));
                    }
                    // The sort is ascending, so the smallest relative angle from the reference
                    // direction takes position 0.
                    relativeAngles.Sort(new Comparison<Tuple<SpiderTileData, Double>>((t1, t2) => t1.Item2.CompareTo(t2.Item2)));

                    // tell game to reposition them
                    var position = 0;
                    foreach (var tuple in relativeAngles)
                    {
                        if (position != tuple.Item1.Position)
                            Game.OnObjectCommandSpiderTileDrag(tuple.Item1, position);
                        position++;
                    }
                }
            }

            // tell game it has landed
            Game.OnObjectCommandTileDragDrop(draggedTile.ObjectData.AsTile, draggedTile.ActualWidth, draggedTile.ActualHeight, FindDragTargets());

            // removed from drag layer when game told to drop it
            // this way it can animate from drag position to destination sensibly
            this.RemoveFromDragLayer();
        }

        /// <summary>
        /// Only the press is recorded here; the tile stays in the object panel until
        /// OnMouseDragStart moves it to the drag panel. Mouse capture is taken on the tile even for
        /// touch input.
        /// </summary>
        private void OnMouseDragDown(TileControl tile, Point cursorPosition)
        {
            draggedTile = tile;
            dropStartMousePosition = cursorPosition;
            dropStartTilePosition = tile.CurrentPosition;
            tile.CaptureMouse();
        }

        /// <summary>
        /// Something has caused the mouse drag to start - probably
        /// that the user has moved their mouse or touch enough.
        /// </summary>
        private void OnMouseDragStart()
        {
            // The game may name different tile data as the drag source, or return null to refuse
            // the drag. After a refusal isDragging stays false, so each further move past the
            // threshold asks again. When the source differs, the matching control is placed at the
            // old tile's centre: a start of (100,50) with a 40×20 tile gives (120,60). With no
            // match, the old tile is kept.
            var oldDraggedTile = draggedTile;
            var sourceTileData = Game.OnObjectCommandTileDragStart(draggedTile.ObjectData.AsTile);
            if (sourceTileData != null)
            {
                if (draggedTile.ObjectData != sourceTileData)
                {
                    // find new tile control that corresponds to tile data supplied, might actually return the same tile
                    foreach (var tile in this.ObjectPanel.Tiles)
                        if (tile.ObjectData == sourceTileData)
                        {
                            draggedTile = tile;
                            break;
                        }

                    // drag source tile will always pick up at the large size, even from small
                    dropStartTilePosition = draggedTile.CurrentPosition = new Point(dropStartTilePosition.X + (oldDraggedTile.ActualWidth / 2), dropStartTilePosition.Y + (oldDraggedTile.ActualHeight / 2));
                }

                // make active layer
                Game.OnGameCommandCounter();
                AddToDragLayer();
            }
        }

        /// <summary>
        /// Gets the drag panel.
        /// </summary>
        public DragPanel DragPanel { get; private set; }

        /// <summary>
        /// Gets or sets the method of input for the game controls.
        /// In Floating/Normal/Dragging mode, single and multi-tap events are recognised.
        /// In Floating mode, single and multi-tap involving both mouse and touch are recognised.
        /// In Dragging mode, tiles can be dragged on the screen.
        /// In WheelSpin mode, tiles can form part of a rotational interface.
        /// </summary>
        public InputModeEnum GestureMode { get; set; }

        /// <summary>
        /// Tile selected for dragging
        /// </summary>
        private TileControl draggedTile;
        /// <summary>
        /// Position of the tile when drag/drop started
        /// </summary>
        private Point dropStartTilePosition;
        /// <summary>
        /// Position of the mouse when tile drag/drop started
        /// </summary>
        private Point dropStartMousePosition;
        /// <summary>
        /// The index that the dragged tile started in the ObjectPanel _before_ it was put in the DragPanel.
        /// <seealso cref="RemoveFromDragLayer"/>
        /// </summary>
        private Int32 dragPanelIndex;
        /// <summary>
        /// Tells whether we're drag-moving or just doing a tap if we don't move in time.
        /// </summary>
        private Boolean isDragging;

        /// <summary>
        /// Whether the background is draggable
        /// </summary>
        public Boolean IsBackgroundDraggable { get; set; }

        /// <summary>
        /// A tile already in the drag panel is returned to the object panel first; draggedTile is
        /// saved and restored around that because RemoveFromDragLayer clears it. The original child
        /// index is stored so the tile goes back to the same place. If the tile is no longer a
        /// child, isDragging stays false.
        /// </summary>
        private void AddToDragLayer()
        {
            // idempotent
            if (this.isDragging)
                return;

            if (draggedTile == null)
                throw new InvalidOperationException();

            if (DragPanel.Children.Count != 0)
            {
                var tempTile = draggedTile;

                // ignore this check if using multitouch
                RemoveFromDragLayer();
                draggedTile = tempTile;
            }
            if (DragPanel.Children.Count != 0)
                throw new InvalidOperationException();

            this.dragPanelIndex = ObjectPanel.Children.IndexOf(draggedTile);
            if (dragPanelIndex == -1)
                return; // might have already been removed (i.e. localgame)

            draggedTile.IsDragging = true;
            ObjectPanel.Children.RemoveAt(dragPanelIndex);
            DragPanel.Children.Add(draggedTile);

            this.isDragging = true;
        }

        /// <summary>
        /// Needs draggedTile to be set in both branches, because each dereferences it. The empty
        /// case covers a press that never became a drag and only resets state. Otherwise the drag
        /// panel's tile must be the dragged tile; it goes back to its remembered index and the
        /// panel re-runs its arrange animation.
        /// </summary>
        private void RemoveFromDragLayer()
        {
            // idempotent
            if (DragPanel.Children.Count == 0)
            {
                draggedTile.IsDragging = false;
                this.isDragging = false;
                this.draggedTile = null;
                return;
            }

            var removeTile = DragPanel.Children[0] as TileControl;
            if (removeTile != draggedTile)
                throw new InvalidOperationException("tile on drag panel is not that expected");

            draggedTile.IsDragging = false;
            this.isDragging = false;
            this.draggedTile = null;
            DragPanel.Children.Remove(removeTile);
            ObjectPanel.Children.Insert(dragPanelIndex, removeTile);

            // this will reset the width and height back to proper values
            ObjectPanel.ArrangeAnimation();
        }

        #endregion Mouse dragging

        #region Wheel spin

        /// <summary>
        /// Angle is measured from the object panel's centre and coerced after subtracting the
        /// bearing from 270. Radius is in units of the first tile's height: 150 units away with
        /// tiles 50 high gives 3. First throws when the panel has no tiles, and a zero-height tile
        /// gives radius 0.
        /// </summary>
        private void CalculateAngleAndRadius(Point cursorPosition, out Double angle, out Double radius)
        {
            var centre = new Point(ObjectPanel.ActualWidth / 2, ObjectPanel.ActualHeight / 2);
            angle = DoubleExtensions.AngleCoerce(arrowAngle - PointExtensions.Bearing(centre, cursorPosition));

            // radius is measured in tile heights
            var firstTile = ObjectPanel.Tiles.First();
            if (firstTile.ActualHeight != 0)
            {
                radius = (centre - cursorPosition).Length / firstTile.ActualHeight;
                return;
            }
            radius = 0;
        }

        /// <summary>
        /// The counter command comes first, then the down position; mouse capture on the tile keeps
        /// the spin moves coming after the pointer leaves it.
        /// </summary>
        private void OnWheelSpinDown(TileControl tile, Point cursorPosition)
        {
            Game.OnGameCommandCounter();
            Double angle, radius;
            CalculateAngleAndRadius(cursorPosition, out angle, out radius);
            Game.OnObjectCommandWheelDragDown(angle, radius);
            tile.CaptureMouse();
        }

        private void OnWheelSpinUp()
        {
            Game.OnObjectCommandWheelDragUp();
        }

        private void OnWheelSpinMove(Point cursorPosition)
        {
            Double angle, radius;
            CalculateAngleAndRadius(cursorPosition, out angle, out radius);
            Game.OnObjectCommandWheelDragMove(angle, radius);
        }

        /// <summary>
        /// Shares the wheel out evenly between the remaining tiles.
        /// </summary>
        public void OnObjectEventWheelRebuild()
        {
            // Needs at least two remaining tiles. Each gets an equal sweep, starting at the angle
            // of the lowest-position tile and in position order, and positions are renumbered from
            // 0. Four tiles starting at 30 get 90° each, at 30, 120, 210 and 300.
            var firstTile = GetFirstNonEliminatedTile();
            if (firstTile == null)
                return;

            var remainingTiles = ObjectPanel.Tiles.Where(t => !t.IsEliminated).ToList();
            var count = remainingTiles.Count;
            if (count < 2)
                return;

            var sweepAngle = 360.0 / count;
            var angle = firstTile.Angle;
            DoubleExtensions.AngleCoerce(angle);

            // The cast needs every remaining tile to be a segment tile.
            var segments = remainingTiles.OrderBy(t => ((SegmentTileData)t.ObjectData).Position).Cast<SegmentTileControl>().ToList();
            for (var i = 0; i < count; i++)
            {
                var segment = segments[i];
                segment.SweepAngle = sweepAngle;
                segment.Angle = angle;
                ((SegmentTileData)segment.ObjectData).Position = i;
                angle += sweepAngle;
                DoubleExtensions.AngleCoerce(angle);
                segment.ResetFront();
            }

            // The layout is applied without animation, so the rebuilt segments appear at their new
            // angles at once.
            ObjectPanel.ArrangeWithoutAnimation();
        }

        /// <summary>
        /// Rotates the remaining tiles to the wheel position.
        /// </summary>
        public void OnObjectEventWheelMove(Double wheelPosition, Double wheelVelocity)
        {
            // Segments are laid out from 270 − wheelPosition + half the first remaining sweep, in
            // Tiles order, each advanced by its own sweep and coerced. Example: wheel 0 and sweep
            // 90 give 315 for the first segment. Eliminated segments keep their angles, and the
            // foreach cast needs every tile to be a segment tile.
            var firstTile = GetFirstNonEliminatedTile();
            if (firstTile == null)
                return;

            wheelPosition = arrowAngle - wheelPosition + firstTile.SweepAngle / 2;
            foreach (SegmentTileControl segment in ObjectPanel.Tiles)
            {
                if (!segment.IsEliminated)
                {
                    wheelPosition = DoubleExtensions.AngleCoerce(wheelPosition);
                    segment.Angle = wheelPosition;
                    segment.WheelVelocity = wheelVelocity;
                    wheelPosition += segment.SweepAngle;
                }
            }
        }

        /// <summary>
        /// Returns the remaining tile with the lowest position, or null when every tile is
        /// eliminated; the wheel methods return early in that case.
        /// </summary>
        private SegmentTileControl GetFirstNonEliminatedTile()
        {
            return ObjectPanel.Tiles
                .Where(t => !t.IsEliminated)
                .OrderBy(t => ((SegmentTileData)t.ObjectData).Position)
                .Cast<SegmentTileControl>()
                .FirstOrDefault();
        }

        /// <summary>
        /// Set by CalculatePanelSizeOffsetAndScale and applied to every child panel in
        /// ArrangeOverride; it keeps its last value when a calculation bails out.
        /// </summary>
        private double scaleFactor;
        /// <summary>
        /// Blend weight between the old and new panel sizes; it is read only while isPanelChanging
        /// is true.
        /// </summary>
        private double panelChangeFactor;
        private bool isPanelChanging;
        private Size panelChangeInitialSize;

        /// <summary>
        /// Gets whether the IsHorizontallyUnbounded property has been set.
        /// </summary>
        public Boolean IsHorizontallyUnbounded { get; set; }

        /// <summary>
        /// Gets whether the IsVerticallyUnbounded property has been set.
        /// </summary>
        public Boolean IsVerticallyUnbounded { get; set; }

        /// <summary>
        /// Gets the padded size of the object panel.
        /// </summary>
        public Size PanelSize { get; private set; }

        /// <summary>
        /// Gets the padded top-left position of the object panel.
        /// </summary>
        public Point PanelOffset { get; private set; }

        /// <summary>
        /// Panel-relative point of the last background press, used to centre a background tap.
        /// </summary>
        private Point backgroundRelativePosition;
        private ViewportEngine viewportEngine;
        /// <summary>
        /// True once a background press moves past the tap threshold; reset on each background
        /// press.
        /// </summary>
        private bool dragBackgroundHasMoved;
        /// <summary>
        /// DateTime ticks at the background press, compared on release to tell a tap from a hold.
        /// </summary>
        private long dragBackgroundStartTicks;
        /// <summary>
        /// Root-relative point of the background press, the base for pan offsets and the tap
        /// threshold.
        /// </summary>
        private Point dragBackgroundMouseDown;
        /// <summary>
        /// Layer manager position at the press, to which pan offsets are added.
        /// </summary>
        private Point dragBackgroundTouchDown;

        /// <summary>
        /// Returns false, leaving the previous scale, size and offset in place, when the panel has
        /// no desired size. The usable area has the screen height times the aspect ratio as its
        /// width, is centred, and loses the margin on each side. Example: a 1600×900 screen, aspect
        /// 4/3 and margin 50 give 1100×800 with X offset 200; a 2200×800 panel scales by 0.5 to
        /// 1100×400 at offset (250,250).
        /// </summary>
        private Boolean CalculatePanelSizeOffsetAndScale()
        {
            // store size temporarily, and check if zero (bail early if so)
            var objectPanelDesiredWidth = this.ObjectPanel.DesiredSize.Width;
            var objectPanelDesiredHeight = this.ObjectPanel.DesiredSize.Height;
            if (objectPanelDesiredWidth == 0 || objectPanelDesiredHeight == 0)
                return false;

            // if increasing or decreasing the rotate zoom, use a factor between the old size and new one
            if (isPanelChanging)
            {
                var factor = 1 - this.panelChangeFactor;
                objectPanelDesiredWidth = (this.panelChangeInitialSize.Width * factor) + (this.panelChangeFactor * this.ObjectPanel.DesiredSize.Width);
                objectPanelDesiredHeight = (this.panelChangeInitialSize.Height * factor) + (this.panelChangeFactor * this.ObjectPanel.DesiredSize.Height);
            }

            // first of all find screen size (as proper big spot) by removing the spare margin
            double margin = this.ObjectPanel.ScreenMargin;
            Size screenSize = this.DesiredSize;
            var centralPanelWidth = screenSize.Height * this.ObjectPanel.ScreenAspectRatio;
            var centralPanelOffsetX = (screenSize.Width - centralPanelWidth) / 2;
            screenSize.Width = centralPanelWidth;
            screenSize.Width -= margin * 2;
            screenSize.Height -= margin * 2;

            // calculate scale
            var xscale = screenSize.Width / objectPanelDesiredWidth;
            var yscale = screenSize.Height / objectPanelDesiredHeight;
            scaleFactor = 1;
            // The smaller ratio wins so the panel fits both ways; with zoom limiting on, the panel
            // is only shrunk, never enlarged beyond scale 1.
            if (xscale < yscale)
            {
                if (xscale < 1 || !this.ObjectPanel.IsZoomLimited)
                    scaleFactor = xscale;
            }
            else
            {
                if (yscale < 1 || !this.ObjectPanel.IsZoomLimited)
                    scaleFactor = yscale;
            }

            // now calculate the panel size and offset by the remaining space
            PanelSize = new Size(objectPanelDesiredWidth * this.scaleFactor, objectPanelDesiredHeight * this.scaleFactor);
            PanelOffset = new Point(margin + (screenSize.Width - PanelSize.Width) / 2 + centralPanelOffsetX, margin + (screenSize.Height - PanelSize.Height) / 2);

            // if horizontally unbounded, then we're going to bodge it by sticking objects to the left hand side (1000px margin hypothetically for right stuff)
            // and setting the scale factor to full size, and moving everything up off-screen as necessary
            if (IsHorizontallyUnbounded)
            {
                // Unbounded horizontal layout keeps the panel at full size, pins it 180 units from
                // the left and centres it vertically; panning then reaches the rest.
                PanelSize = new Size(objectPanelDesiredWidth, objectPanelDesiredHeight);
                PanelOffset = new Point(UnboundedFudgeFactor, (screenSize.Height - objectPanelDesiredHeight) / 2);
                this.scaleFactor = 1;
            }

            if (IsVerticallyUnbounded)
            {
                // Vertically unbounded layout is not handled and throws on every layout pass while
                // the flag is set.
                throw new NotSupportedException();
            }

            return true;
        }

        /// <summary>
        /// The foreach cast needs every child to be a ScalePanel. The chip panel gets the object
        /// area in unscaled units and spans the whole screen; every other panel is placed at
        /// PanelOffset with the current object panel's desired size. LayoutReady fires once and is
        /// cleared, and viewport bounds are refreshed only after a successful calculation.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var calculatedOk = CalculatePanelSizeOffsetAndScale();
            foreach (ScalePanel panel in this.Children)
            {
                // scale panel
                panel.Scale = this.scaleFactor;

                // arrange scoreboard
                if (panel is ChipPanel)
                {
                    var chipPanel = (ChipPanel)panel;
                    chipPanel.ObjectPanelOffset = new Point(this.PanelOffset.X / this.scaleFactor, this.PanelOffset.Y / this.scaleFactor);
                    chipPanel.ObjectPanelSize = new Size(this.PanelSize.Width / this.scaleFactor, this.PanelSize.Height / this.scaleFactor);
                    chipPanel.ScreenSize = arrangeSize;
                    chipPanel.Arrange(new Rect(0, 0, arrangeSize.Width, arrangeSize.Height));
                    chipPanel.Invalidate();
                }
                else
                {
                    if (panel is ObjectPanel)
                        ((ObjectPanel)panel).UpdateScaling();
                    panel.Arrange(new Rect(this.PanelOffset, this.ObjectPanel.DesiredSize));
                }
            }

            if (!calculatedOk)
                return arrangeSize;

            IsLayoutReady = true;
            if (LayoutReady != null)
            {
                LayoutReady(this, EventArgs.Empty);
                LayoutReady = null;
            }

            UpdateViewportEngine();

            return arrangeSize;
        }

        /// <summary>
        /// Set on each successful arrange and reset by AddObject, RemoveObject, ClearObjects and
        /// SwitchPanel.
        /// </summary>
        public Boolean IsLayoutReady { get; set; }
        /// <summary>
        /// One-shot: cleared right after it fires, so a subscriber added afterwards waits for the
        /// next successful arrange following a reset.
        /// </summary>
        public EventHandler LayoutReady;

        #endregion

        #region AdornerPanel handling

        /// <summary>
        /// Does nothing without an adorner panel or when the object panel returns no adorners for
        /// the tile; each adorner is styled before being added.
        /// </summary>
        public void ShowAdorner(ObjectData tile)
        {
            if (this.AdornerPanel != null)
            {
                var adorners = ObjectPanel.GetAdornerControls(tile);
                if (adorners != null)
                {
                    foreach(var adorner in adorners)
                        ObjectBuilder.ApplyStyle(adorner);
                    AdornerPanel.AddAdorner(adorners);
                }
            }
        }

        /// <summary>
        /// Safe to call with no adorner panel; it then does nothing.
        /// </summary>
        public void RemoveAdorner()
        {
            if (this.AdornerPanel != null)
                AdornerPanel.RemoveAdorner();
        }

        #endregion

        #region Helper

        /// <summary>
        /// Returns null for a null control instead of dereferencing it.
        /// </summary>
        private TileData SafeTileData(ObjectControl obj)
        {
            if (obj == null)
                return null;
            return obj.ObjectData.AsTile;
        }

        /// <summary>
        /// Used wherever the control can be null, such as background holds, so the game receives a
        /// null object.
        /// </summary>
        private ObjectData SafeObjectData(ObjectControl obj)
        {
            if (obj == null)
                return null;
            return obj.ObjectData;
        }

        /// <summary>
        /// Counter-clockwise angle between the direction of the position of the child tile, and the direction of the position of the parent tile.
        /// </summary>
        private Double GetRelativeAngle(Vector childShift, Vector parentShift)
        {
            // The atan2 difference lies between −2π and 2π, so one addition of 2π brings it into
            // the range 0 to 2π. Example: child −π/2 and parent π/2 give −π, which becomes π.
            var absoluteChildAngle = Math.Atan2(childShift.Y, childShift.X);
            var absoluteParentAngle = Math.Atan2(parentShift.Y, parentShift.X);
            var relativeAngle = absoluteChildAngle - absoluteParentAngle;
            while (relativeAngle < 0)
                relativeAngle += 2 * Math.PI;
            return relativeAngle;
        }

        #endregion

        #region Testing

        /// <summary>
        /// Runs a full measure, arrange and layout pass at a given size without a window, then asks
        /// the object panel to do the same.
        /// </summary>
        public void ForceLayoutMeasurement(Double layoutWidth, Double layoutHeight)
        {
            this.Measure(new Size(layoutWidth, layoutHeight));
            this.Arrange(new Rect(0,0,layoutWidth,layoutHeight));
            this.UpdateLayout();

            ObjectPanel.ForceLayoutMeasurement(layoutWidth, layoutHeight);
        }

        #endregion
    }
}
