/*
 * Records freehand strokes from mouse and touch on a WPF canvas, and erases by cutting stored
 * strokes inside a square around the pointer. Mouse and touch handlers both feed shared down, move
 * and up methods keyed by a device id, so each device can hold one stroke in progress. Instantiate
 * builds visuals from SketchData.Strokes, and Update replays a received stroke point by point on a
 * timer. Both fill finishedStrokes, the list that EraseWithin searches. Game is asked before
 * drawing or erasing starts and is told when a press ends. A press held still for HoldDuration
 * turns from drawing into erasing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Object;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Core.Games;
using System.Windows.Documents;
using System.Windows.Threading;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Webgames.Shared.Helper;

namespace MILATOR.Wordwall.View.Play.Controls
{
    public class SketchCanvas : Canvas
    {
        /// <summary>
        /// Carries the device id, press point and new stroke into the hold timer callback, which
        /// uses them to check that the stroke is still active and to place the eraser.
        /// </summary>
        private class EraserStartData
        {
            public SketchPath Stroke { get; set; }
            public int Id { get; set; }
            public Point Point { get; set; }
        }

        /// <summary>
        /// Delay in milliseconds handed to the hold timer: a press kept in place this long becomes
        /// an eraser.
        /// </summary>
        private const int HoldDuration = 500;
        /// <summary>
        /// Compared with LengthSquared, so the unit is squared pixels: a drift of more than about
        /// 3.16 pixels (the square root of 10) from the press point cancels the hold.
        /// </summary>
        private const double HoldDriftThreshold = 10;
        /// <summary>
        /// Device ids used as keys: strokes built by Instantiate and by splits in EraseWithin,
        /// strokes replayed by Update, and the mouse. Touch presses use their TouchDevice id.
        /// </summary>
        private const int instantiatedDeviceId = int.MinValue;
        private const int updateDeviceId = int.MinValue + 1;
        private const int mouseDeviceId = int.MaxValue;

        /// <summary>
        /// Half the side of the square eraser, so the eraser box is 32 by 32 pixels and centred on
        /// the pointer.
        /// </summary>
        private const double eraserRadius = 16;

        /// <summary>
        /// Per device, set true when the press lifts or drifts past the threshold; the hold timer
        /// does nothing while this is true.
        /// </summary>
        private Dictionary<int, bool> isHoldAborted = new Dictionary<int, bool>();
        private Dictionary<int, Point> holdDownPosition = new Dictionary<int, Point>();

        /// <summary>
        /// A single flag shared by all devices: the answer Game gave to the most recent press
        /// governs the moves and lifts of every device.
        /// </summary>
        private bool isSketchAllowed;
        /// <summary>
        /// Strokes being drawn, one per device id. An entry leaves this map when FinishStroke
        /// stores it, or when StartEraser turns the press into an eraser and drops the partial
        /// stroke.
        /// </summary>
        private Dictionary<int, SketchPath> activeStrokes = new Dictionary<int, SketchPath>();
        /// <summary>
        /// Every stroke visual that the eraser may cut: loaded strokes, finished local strokes,
        /// finished replays and split-off pieces.
        /// </summary>
        private List<SketchPath> finishedStrokes = new List<SketchPath>();

        /// <summary>
        /// Starts true so that the first layout with a real width builds the strokes; after that,
        /// only Redraw sets it again.
        /// </summary>
        private bool isInstantiationRequired = true;
        /// <summary>
        /// Queue of received strokes being replayed; only the head entry advances. Access is under
        /// a lock on this list.
        /// </summary>
        private List<UpdateStroke> updates = new List<UpdateStroke>();

        /// <summary>
        /// The eraser outline for each device. IsErasing only checks whether a key is present, so
        /// this map also records which devices are in erase mode.
        /// </summary>
        private Dictionary<int, Rectangle> eraserBoxes = new Dictionary<int, Rectangle>();

        public SketchCanvas()
        {
            IsManipulationEnabled = true;
            Cursor = Cursors.Cross;

            TouchDown += (s, e) => OnCanvasTouchDown(e);
            TouchUp += (s, e) => OnCanvasTouchUp(e);
            TouchMove += (s, e) => OnCanvasTouchMove(e);

            MouseLeftButtonDown += (s, e) => OnCanvasMouseDown(e);
            MouseLeftButtonUp += (s, e) => OnCanvasMouseUp(e);
            MouseMove += (s, e) => OnCanvasMouseMove(e);

            // Publishes the canvas size to SketchPath. After the first build, Instantiate returns
            // early, so a resize updates only these sizes and does not rebuild the strokes.
            SizeChanged += (s, e) =>
            {
                SketchPath.ActualWidth = ActualWidth;
                SketchPath.ActualHeight = ActualHeight;

                if (SketchData != null)
                {
                    Instantiate();
                }
            };
        }


        private int widthIndex;
        /// <summary>
        /// Index is the next point of Input to append to Output, and Delay is the number of
        /// milliseconds between appended points.
        /// </summary>
        private class UpdateStroke
        {
            public StrokeLine Input { get; set; }
            public SketchPath Output { get; set; }
            public int Index { get; set; }
            public int Delay { get; set; }
        }

        public ISketchObjectData SketchData { get; set; }
        public IWordwallGame Game { get; set; }

        public string AppliedTheme { get; set; }

        /// <summary>
        /// Sets the flag first, because Instantiate does nothing once a build has run.
        /// </summary>
        public void Redraw()
        {
            isInstantiationRequired = true;
            Instantiate();
        }

        public void Instantiate()
        {
            // Waits until layout has given the canvas a width. SizeChanged calls this again once a
            // width exists.
            if (ActualWidth == 0 || isInstantiationRequired == false)
            {
                return;
            }

            isInstantiationRequired = false;

            // Read again at each build so that the lock state of SketchData is reflected in the
            // cursor.
            Cursor = SketchData.IsSketchLocked ? (Cursor)null : Cursors.Cross;

            // The palette is parsed only while it is null, so a later change to AppliedTheme has
            // no effect until Palette is cleared.
            if (Palette == null)
            {
                var strings = ThemeHelper.GetSketchPalette(AppliedTheme);
                Palette = new Color[strings.Length];

                for (var i = 0; i < strings.Length; i++)
                {
                    // Each theme entry is read as RRGGBB after removing "#", with alpha fixed at
                    // 255. For example, "#FF8000" becomes R=255, G=128, B=0.
                    var hex = strings[i].Replace("#", "");

                    Palette[i] = new Color()
                    {
                        A = 255,
                        R = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber),
                        G = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber),
                        B = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber),
                    };
                }
            }

            // Default line widths, chosen through WidthIndex 0 to 3.
            if (Widths == null)
            {
                Widths = new[]
                {
                    1.0,
                    2.5,
                    5.0,
                    12.5,
                };
            }

            // Set on the type itself, so every SketchPath draws from the same palette and widths.
            SketchPath.Palette = Palette;
            SketchPath.Widths = Widths;

            // All visuals are rebuilt from SketchData.Strokes, and this also removes any eraser
            // boxes on screen.
            Children.Clear();
            finishedStrokes.Clear();

            if (SketchData.Strokes != null)
            {
                foreach (var stroke in SketchData.Strokes)
                {
                    // Strokes with a single point stay in SketchData but get no visual, so the
                    // eraser never reaches them.
                    if (stroke.Points.Count > 1)
                    {
                        var path = new SketchPath(instantiatedDeviceId, stroke);

                        finishedStrokes.Add(path);

                        // A locked sketch cannot be erased, so its geometry will not change again
                        // and can be frozen.
                        if (SketchData.IsSketchLocked && path.Path.RenderedGeometry.CanFreeze)
                        {
                            path.Path.RenderedGeometry.Freeze();
                        }

                        Children.Add(path.Path);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a received stroke gradually. Lines with fewer than two points are ignored.
        /// </summary>
        public void Update(StrokeLine line)
        {
            if (line.Points.Count < 2)
            {
                return;
            }

            lock (updates)
            {
                // The visual starts at the first point, so replay begins at Index 1.
                var point = new SketchPath(updateDeviceId, line.ColourIndex, line.WidthIndex, line.Points[0].X, line.Points[0].Y);

                Children.Add(point.Path);

                // Delay is min(20, 3000 / count) ms with integer division. A stroke of 100 points
                // gets 20 ms per point, 300 points gets 10 ms, and 1000 points gets 3 ms. Long
                // strokes therefore take roughly three seconds to replay.
                updates.Add(new UpdateStroke() { Input = line, Output = point, Index = 1, Delay = Math.Min(20, 3000 / line.Points.Count) });

                // The timer starts only when the queue goes from empty to one entry; later entries
                // wait for the running timer to reach them.
                if (updates.Count == 1)
                {
                    var tm = new ThreadManager(ThreadEnum.DispatchToMain, updates[0].Delay, mouseDeviceId);

                    tm.Execute += (s, e) => ProcessUpdates((ThreadManager)s);
                    tm.Start();
                }
            }
        }

        /// <summary>
        /// On each tick, one more point is appended to the head stroke, or the completed head moves
        /// to finishedStrokes and leaves the queue. The timer stops once the queue is empty.
        /// </summary>
        private void ProcessUpdates(ThreadManager tm)
        {
            lock (updates)
            {
                var stroke = updates[0];

                if (stroke.Index == stroke.Input.Points.Count)
                {
                    // The replayed stroke becomes erasable here, but it is not added to
                    // SketchData.Strokes.
                    finishedStrokes.Add(stroke.Output);
                    updates.RemoveAt(0);

                    if (updates.Count == 0)
                    {
                        tm.Stop();
                    }
                }
                else
                {
                    tm.Delay = stroke.Delay;
                    var updatePoint = stroke.Input.Points[stroke.Index++];

                    stroke.Output.Add(updatePoint.X, updatePoint.Y);
                }
            }
        }

        public void OnCanvasMouseDown(MouseEventArgs e)
        {
            if (OnCanvasSketchDown(mouseDeviceId, e.GetPosition(this)))
            {
                // Capturing the mouse keeps moves and the button release arriving here even when
                // the pointer leaves the canvas.
                CaptureMouse();
                e.Handled = true;
            }
        }

        public void OnCanvasTouchDown(TouchEventArgs e)
        {
            if (OnCanvasSketchDown(e.TouchDevice.Id, e.GetTouchPoint(this).Position))
            {
                CaptureTouch(e.TouchDevice);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns true when the press is taken on as a stroke or an eraser, which lets the caller
        /// capture the device and mark the event handled. Game is asked with false for drawing, and
        /// asked again with true before any erasing.
        /// </summary>
        public bool OnCanvasSketchDown(int deviceId, Point position)
        {
            if (Game == null || SketchData.IsSketchLocked)
            {
                return false;
            }

            isSketchAllowed = Game.OnObjectCommandSketchStart(SketchData, false);

            if (isSketchAllowed == false)
            {
                return false;
            }

            // It is assumed that in normal operation a device ID calling down will not already be active.
            // However, if one of the editor only buttons was pressed within this render tree the call
            // down would not have been propogated.  But the button would send back a call up.
            // As such a call up should only be seen as active if a count down has already been received

            // Eraser watcher needs stopping in the event mode is swapped between two down contacts...
            // For Example: Simple swap between sketching and erasing on a single contact
            StopEraser(deviceId);

            SketchPath activeStroke;

            // A device that still has an active stroke missed its lift. The old stroke is stored
            // and this press is refused.
            if (activeStrokes.TryGetValue(deviceId, out activeStroke))
            {
                FinishStroke(activeStroke);
                return false;
            }

            if (IsEraserMode == true)
            {
                if (Game.OnObjectCommandSketchStart(SketchData, true))
                {
                    StartEraser(deviceId, position);

                    // A press at (100, 50) erases Rect(84, 34, 32, 32), the eraser square centred
                    // on the press.
                    var diff = eraserRadius * 2;

                    EraseWithin(new Rect(position.X - eraserRadius, position.Y - eraserRadius, diff, diff));

                    return true;
                }
                else
                {
                    return false;
                }
            }

            var path = new SketchPath(deviceId, ColourIndex, WidthIndex, position);

            Children.Add(path.Path);

            // The map key is the stroke's own DeviceId, which equals deviceId here.
            activeStrokes[path.DeviceId] = path;

            isHoldAborted[path.DeviceId] = false;

            // The timer callback reads isHoldAborted and the device's active stroke, so lifting or
            // drifting before HoldDuration keeps the press as a drawing stroke, even when the
            // device presses again.
            var timer = new ThreadManager(ThreadEnum.DispatchToMain, HoldDuration, 1);

            // The timer gets its own copy of the press data because the device's map entries may
            // be replaced by a later press before the timer fires.
            timer.Object = new EraserStartData() { Id = deviceId, Point = position, Stroke = path };
            holdDownPosition[path.DeviceId] = position;
            timer.Execute += (s, e) =>
            {
                var data = (EraserStartData)e.Object;

                bool test;

                // If the device has no flag, the check is skipped and the eraser starts.
                if (isHoldAborted.TryGetValue(data.Stroke.DeviceId, out test) == true)
                {
                    if (test == true || activeStrokes.ContainsValue(data.Stroke) == false)
                    {
                        return;
                    }
                }

                if (Game.OnObjectCommandSketchStart(SketchData, true))
                {
                    // StartEraser removes the partial stroke from activeStrokes and from the
                    // canvas, so a held press leaves no ink behind.
                    StartEraser(data.Id, data.Point);

                    var diff = eraserRadius * 2;

                    EraseWithin(new Rect(data.Point.X - eraserRadius, data.Point.Y - eraserRadius, diff, diff));
                }
            };
            timer.Start();

            return true;
        }

        public void OnCanvasTouchUp(TouchEventArgs e)
        {
            if (OnCanvasSketchUp(e.TouchDevice.Id))
            {
                e.Handled = true;
            }
        }

        public void OnCanvasMouseUp(MouseEventArgs e)
        {
            ReleaseMouseCapture();

            if (OnCanvasSketchUp(mouseDeviceId))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns true when Game was told that a press ended. A locked sketch returns early and
        /// leaves the device's state untouched.
        /// </summary>
        public bool OnCanvasSketchUp(int deviceId)
        {
            if (SketchData.IsSketchLocked)
            {
                return false;
            }

            // Set first so that a hold timer still pending for this device does nothing.
            isHoldAborted[deviceId] = true;

            if (isSketchAllowed && Game != null)
            {
                SketchPath activeStroke;

                if (activeStrokes.TryGetValue(deviceId, out activeStroke))
                {
                    FinishStroke(activeStroke);
                }

                // IsErasing is read before StopEraser removes the box, so Game learns whether this
                // lift ended an erase.
                Game.OnObjectCommandSketchFinish(SketchData, IsErasing(deviceId));

                StopEraser(deviceId);

                return true;
            }

            StopEraser(deviceId);

            return false;
        }

        public void OnCanvasMouseMove(MouseEventArgs e)
        {
            // With the button up, the cursor follows the current lock state, which can change
            // between builds.
            if (e.LeftButton == MouseButtonState.Released)
            {
                var cursor = SketchData.IsSketchLocked ? (Cursor)null : Cursors.Cross;

                if (this.Cursor != cursor)
                {
                    this.Cursor = cursor;
                }
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (OnCanvasSketchMove(mouseDeviceId, e.GetPosition(this)))
                {
                    e.Handled = true;
                }
            }
        }

        public void OnCanvasTouchMove(TouchEventArgs e)
        {
            var etp = e.GetTouchPoint(this);

            if (OnCanvasSketchMove(e.TouchDevice.Id, etp.Position))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns true while the device is drawing a stroke. Erase moves return false even when
        /// they cut strokes.
        /// </summary>
        public bool OnCanvasSketchMove(int deviceId, Point position)
        {
            if (SketchData.IsSketchLocked)
            {
                return false;
            }

            if (isSketchAllowed && Game != null)
            {
                if (IsErasing(deviceId))
                {
                    // The eraser cuts only after moving more than one pixel, which avoids repeat
                    // cuts at the same spot.
                    if (MoveEraser(deviceId, position))
                    {
                        var diff = eraserRadius * 2;

                        EraseWithin(new Rect(position.X - eraserRadius, position.Y - eraserRadius, diff, diff));
                    }
                }
                else
                {
                    bool test;
                    if (isHoldAborted.TryGetValue(deviceId, out test) == true)
                    {
                        // The drift test runs only while a hold is still pending. holdDownPosition
                        // is set together with isHoldAborted in OnCanvasSketchDown, so the lookup
                        // finds a key.
                        if (test == false)
                        {
                            if ((holdDownPosition[deviceId] - position).LengthSquared > HoldDriftThreshold)
                            {
                                isHoldAborted[deviceId] = true;
                            }
                        }
                    }

                    SketchPath stroke;

                    if (activeStrokes.TryGetValue(deviceId, out stroke))
                    {
                        if (position != stroke.LastPoint)
                        {
                            var vector = position - stroke.LastPoint;

                            // Points within one pixel of the last one are skipped. For example, a
                            // move from (10, 10) to (10.8, 10.5) has a squared length of 0.89 and
                            // adds nothing.
                            if (vector.LengthSquared > 1)
                            {
                                stroke.Add(position);
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the stroke from drawing to finished and stores its line in SketchData, so it
        /// persists and can be erased.
        /// </summary>
        private void FinishStroke(SketchPath stroke)
        {
            activeStrokes.Remove(stroke.DeviceId);

            SketchData.Strokes.Add(stroke.StrokeLine);

            finishedStrokes.Add(stroke);
        }

        public bool IsEraserMode { get; set; }

        /// <summary>
        /// Any old box for the device is replaced, so each device has at most one eraser.
        /// </summary>
        private void StartEraser(int deviceId, Point point)
        {
            StopEraser(deviceId);

            var rect = new Rectangle()
            {
                Width = eraserRadius * 2,
                Height = eraserRadius * 2,
                Fill = null,
                Stroke = new SolidColorBrush(Palette[0]),
                StrokeThickness = 1,
                IsHitTestVisible = false,
            };

            Children.Add(rect);

            eraserBoxes[deviceId] = rect;

            rect.SetValue(Canvas.LeftProperty, point.X - eraserRadius);
            rect.SetValue(Canvas.TopProperty, point.Y - eraserRadius);

            SketchPath stroke;
            if (activeStrokes.TryGetValue(deviceId, out stroke) == true)
            {
                activeStrokes.Remove(deviceId);

                Children.Remove(stroke.Path);
            }
        }

        /// <summary>
        /// Returns true only when the box actually moved, which is what triggers a cut.
        /// </summary>
        private bool MoveEraser(int deviceId, Point point)
        {
            Rectangle rect;

            if (eraserBoxes.TryGetValue(deviceId, out rect))
            {
                // The centre is recovered from the box's Left and Top plus the radius.
                var ePoint = new Point((double)rect.GetValue(Canvas.LeftProperty) + eraserRadius, (double)rect.GetValue(Canvas.TopProperty) + eraserRadius);

                if ((point - ePoint).LengthSquared > 1)
                {
                    // Removing and adding the box again puts it last among the children, so it
                    // draws above strokes added since it appeared.
                    Children.Remove(rect);
                    Children.Add(rect);
                    rect.SetValue(Canvas.LeftProperty, point.X - eraserRadius);
                    rect.SetValue(Canvas.TopProperty, point.Y - eraserRadius);
                    return true;
                }
            }

            return false;
        }

        private void StopEraser(int deviceId)
        {
            Rectangle rect;

            if (eraserBoxes.TryGetValue(deviceId, out rect))
            {
                Children.Remove(rect);
                eraserBoxes.Remove(deviceId);
            }
        }

        private bool IsErasing(int deviceId)
        {
            return eraserBoxes.ContainsKey(deviceId);
        }

        /// <summary>
        /// Stroke points are compared with the box in fractions of the canvas size. On an 800 by
        /// 400 canvas, Rect(84, 34, 32, 32) becomes (0.105, 0.085, 0.04, 0.08).
        /// </summary>
        private void EraseWithin(Rect bounds)
        {
            bounds.X /= ActualWidth;
            bounds.Width /= ActualWidth;
            bounds.Y /= ActualHeight;
            bounds.Height /= ActualHeight;

            // Go through all strokes, looking for intersections

            for (var index = 0; index < finishedStrokes.Count; index++)
            {
                var stroke = finishedStrokes[index];
                var strokeLine = stroke.StrokeLine;

                for (var a = 0; a < strokeLine.Points.Count; a++)
                {
                    // Recomputed on each pass because points are removed inside the loop.
                    var last = strokeLine.Points.Count - 1;
                    var point = strokeLine.Points[a];

                    if (bounds.Contains(point.X, point.Y))
                    {
                        #region HandleIntersection

                        // If the stroke has been intersected at the beginning or ending...

                        if (a == 0 || a == last)
                        {
                            // We just remove the first or last node of the stroke.

                            strokeLine.Points.RemoveAt(a);
                            // When the first point is removed, stepping back rechecks the new
                            // first point, so a run of points inside the box is peeled off one by
                            // one. When the last point is removed, the loop then ends.
                            a--;

                            // And if the stroke is now empty, the stroke line itself needs removal from the file.

                            if (strokeLine.Points.Count == 0)
                            {
                                SketchData.Strokes.Remove(strokeLine);
                                Children.Remove(stroke.Path);
                                // Stepping index back keeps the outer loop from skipping the
                                // stroke that moves into this slot.
                                finishedStrokes.RemoveAt(index--);
                                break;
                            }
                            else
                            {
                                stroke.IsRebuildRequired = true;
                            }
                        }
                        else
                        {
                            // Otherwise the stroke is split into one or two stroke lines depending on how many points
                            // have been used in the new stroke.

                            var newStroke = new StrokeLine();

                            // The piece after the hit point becomes a new stroke, and the hit
                            // point itself is dropped. For example, with 5 points hit at index 2,
                            // points 3 and 4 form the new stroke and points 0 and 1 remain.
                            for (var nextPoint = a + 1; nextPoint < strokeLine.Points.Count; nextPoint++)
                            {
                                newStroke.Points.Add(strokeLine.Points[nextPoint]);
                            }

                            newStroke.ColourIndex = strokeLine.ColourIndex;
                            newStroke.WidthIndex = strokeLine.WidthIndex;

                            // A piece with one point is discarded rather than stored. A kept piece
                            // is appended to finishedStrokes, so the outer loop also checks it
                            // against the box.
                            if (newStroke.Points.Count > 1)
                            {
                                var sp = new SketchPath(instantiatedDeviceId, newStroke);

                                finishedStrokes.Add(sp);
                                SketchData.Strokes.Add(newStroke);

                                Children.Add(sp.Path);
                            }

                            // After this cut, the stroke has exactly a points left, so the inner
                            // loop ends.
                            strokeLine.Points.RemoveRange(a, strokeLine.Points.Count - a);

                            stroke.IsRebuildRequired = true;
                        }

                        #endregion
                    }
                }
            }

            // Once all stroke intersections have been discovered and where required stroke lines have
            // been removed or stitched back together as a single drawing element in the WPF tree.

            // Go through all strokes rebuilding the drawing elements to reflect the new stroke lines.

            foreach (var stroke in finishedStrokes)
            {
                if (stroke.IsRebuildRequired == true)
                {
                    stroke.Rebuild();
                }
            }
        }

        /// <summary>
        /// Can be set before the first build to replace the theme palette and the default widths;
        /// otherwise Instantiate fills them.
        /// </summary>
        public double[] Widths { get; set; }
        public Color[] Palette { get; set; }

        /// <summary>
        /// Indexes into Palette and Widths that are used for new local strokes.
        /// </summary>
        public int ColourIndex { get; set; }

        public int WidthIndex
        {
            get
            {
                return widthIndex;
            }
            set
            {
                widthIndex = value;
            }
        }
    }
}
