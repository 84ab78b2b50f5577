namespace MILATOR.Wordwall.View.Play
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows;
    using MILATOR.Response.Core;
    using MILATOR.Wordwall.Application;
    using MILATOR.Wordwall.Core.Behaviours.Tool;
    using MILATOR.Wordwall.Core.Games;
    using MILATOR.Wordwall.Core.Menu;
    using MILATOR.Wordwall.Core.ObjectDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Bar;
    using MILATOR.Wordwall.Core.ObjectDatas.Check;
    using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;
    using MILATOR.Wordwall.Core.ObjectDatas.Label;
    using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
    using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
    using MILATOR.Wordwall.Core.ObjectDatas.Place;
    using MILATOR.Wordwall.Core.ObjectDatas.Scale;
    using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using MILATOR.Wordwall.Core.Physics;
    using MILATOR.Wordwall.Core.Sound;
    using MILATOR.Wordwall.Core.View;
    using MILATOR.Wordwall.View.Play.Builders;
    using MILATOR.Wordwall.View.Play.Controls;
    using MILATOR.Wordwall.View.Play.Layers;
    using MILATOR.Wordwall.View.Play.MenuAndDisplay;
    using MILATOR.Wordwall.View.Play.Panels;
    using MILATOR.Wordwall.View.Play.Panels.Object;
    using MILATOR.Wordwall.View.Toolbox.Threading;

    // <summary>
    // Represents a view for all Wordwall games.
    // Creates objects, responds to events and listens to commands from a Wordwall game, and transmits responses.
    // </summary>
    public class WordwallView : IWordwallView, IDisposable
    {
        // <summary>The id of the current sound.</summary>
        private SoundEnum objectEventSoundId;

        // <summary>The source of the current sound.</summary>
        private object objectEventSoundSource;

        // <summary>The last zoom position.</summary>
        private Point zoomChipTargetPosition;

        // <summary>The chip being followed.</summary>
        private ChipControl zoomChip;

        // <summary>The thread used for tracking moving chips.</summary>
        private ThreadManager zoomChipThreadManager;

        // <summary>The last zoom margin.</summary>
        private double zoomChipMargin;

        // <summary>The last camera effect enumeration.</summary>
        private CameraEnum cameraEffect;

        // <summary>The page index last navigated to.</summary>
        private int pageIndex;

        // <summary> Cast object data's view to an ObjectControl view. </summary>
        // <param name="obj">Object data (model) with control (view object) attached.</param>
        // <returns>Corresponding object control (view).</returns>
        private ObjectControl Object(ObjectData obj) => (ObjectControl)obj.Control;

        // <summary> Cast object data's view to a TileControl view. </summary>
        // <param name="obj">Object data (model) with control (view object) attached.</param>
        // <returns>Corresponding object control (view).</returns>
        private TileControl Tile(ObjectData obj) => (TileControl)obj.Control;

        // <summary> Cast object data's view to an PlaceControl view. </summary>
        // <param name="obj">Object data (model) with control (view object) attached.</param>
        // <returns>Corresponding object control (view).</returns>
        private PlaceControl Place(ObjectData obj) => (PlaceControl)obj.Control;

        // <summary> Cast object data's view to an LabelControl view. </summary>
        // <param name="obj">Object data (model) with control (view object) attached.</param>
        // <returns>Corresponding object control (view).</returns>
        private LabelControl Label(ObjectData obj) => (LabelControl)obj.Control;

        // <summary> Cast object data's view to an ImageControl view. </summary>
        // <param name="obj">Object data (model) with control (view object) attached.</param>
        // <returns>Corresponding object control (view).</returns>
        private ImageControl Image(ObjectData obj) => (ImageControl)obj.Control;

        public ISoundManager SoundManager { get; set; }
        public ObjectLayer ObjectLayer { get; set; }
        public PlayWindow PlayWindow { get; set; }
        public LayerManager LayerManager { get; set; }
        public ChipPanel ChipPanel { get; set; }
        public ObjectPanel ObjectPanel { get; set; }
        public PlayTimer PlayTimer { get; set; }
        public ProgressDisplay ProgressDisplay { get; set; }
        public IWordwallGame Game { private get; set; }


        /// <summary> Stop all sounds. </summary>
        public void OnObjectEventStopSounds()
        {
            // A missing sound manager makes stopping a no-op.
            if (this.SoundManager != null)
            {
                this.SoundManager.Stop();
            }
        }

        /// <summary> Play sound soundId with source source. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// Playing a sound without a source plays it centred. Playing a sound from an object or player uses a balance taken from its horizontal position on screen, on the main thread.
        /// </remarks>
        /// <param name="soundId">Sound id.</param>
        /// <param name="source">The linked object's data.</param>
        public void OnObjectEventSound(SoundEnum soundId, object source)
        {
            // Without a sound manager, nothing is recorded or played.
            if (this.SoundManager == null)
            {
                return;
            }

            this.objectEventSoundId = soundId;
            this.objectEventSoundSource = source;

            // With no source the sound plays at full volume, centred. Player sounds play at 0.333
            // volume and object sounds at 1.0, each panned by on-screen position.
            if (this.objectEventSoundSource == null)
            {
                this.SoundManager.Play(this.objectEventSoundId, 1.0f, 0.5f);
            }
            else if (this.objectEventSoundSource is Player)
            {
                // Balance needs the visual tree, so it is worked out on the main thread.
                // SoundManager is checked again there because Dispose may have cleared it.
                Action play = () =>
                {
                    if (this.SoundManager != null)
                    {
                        this.SoundManager.Play(soundId, 0.333f, this.GetObjectBalance((Player)source));
                    }
                };

                ThreadManager.DispatchToMain(play);
            }
            else if (this.objectEventSoundSource is ObjectData)
            {
                Action play = delegate
                {
                    if (this.SoundManager != null)
                    {
                        this.SoundManager.Play(soundId, 1.0f, this.GetObjectBalance((ObjectData)source));
                    }
                };

                ThreadManager.DispatchToMain(play);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and modify the view's object layer's wheel position and velocity parameters. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="wheelPosition">New wheel position.</param>
        /// <param name="wheelVelocity">New wheel velocity.</param>
        public void OnObjectEventWheelMove(double wheelPosition, double wheelVelocity)
        {
            if (this.ObjectLayer != null)
            {
                Action update = delegate
                {
                    if (this.ObjectLayer != null)
                    {
                        this.ObjectLayer.OnObjectEventWheelMove(wheelPosition, wheelVelocity);
                    }
                };
                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and call the ObjectLayer's rebuild wheel event. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        public void OnObjectEventWheelRebuild()
        {
            if (this.ObjectLayer != null)
            {
                Action update = delegate
                {
                    if (this.ObjectLayer != null)
                    {
                        this.ObjectLayer.OnObjectEventWheelRebuild();
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and call the PlayWindow's modify readiness event. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="isStarted">Whether the game has been started.</param>
        /// <param name="isPaused">Whether the game has been paused.</param>
        /// <param name="isToolRunning">Whether a tool is running.</param>
        public void OnGameEventReadyChanged(bool isStarted, bool isPaused, bool isToolRunning)
        {
            if (this.PlayWindow != null)
            {
                Action show = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventReadyChanged(isStarted, isPaused, isToolRunning);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and call the GameManager's rebuild event. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        public void OnGameEventRebuildGame()
        {
            if (this.PlayWindow != null)
            {
                Action rebuild = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        // PlayWindow only gates the rebuild. The rebuild itself goes through the
                        // static GameManager.
                        GameManager.RebuildGame();
                    }
                };

                ThreadManager.DispatchToMain(rebuild);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and add adorner to object. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">Object to decorate.</param>
        public void OnObjectEventAdornerAdd(ObjectData obj)
        {
            if (this.ObjectLayer != null)
            {
                Action update = delegate
                {
                    if (this.ObjectLayer != null)
                    {
                        this.ObjectLayer.ShowAdorner(obj);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and remove adorner from object. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">Object to strip.</param>
        public void OnObjectEventAdornerRemove(ObjectData obj)
        {
            if (this.ObjectLayer != null)
            {
                Action update = delegate
                {
                    if (this.ObjectLayer != null)
                    {
                        // The adorner is removed whatever obj is passed, since RemoveAdorner takes
                        // no object.
                        this.ObjectLayer.RemoveAdorner();
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Check if object exists and has a control interface (property named Control). </summary>
        /// <param name="obj">Object data (model).</param>
        /// <returns>Whether has a control interface.</returns>
        private bool IsControl(ObjectData obj) => obj != null && obj.Control != null;

        /// <summary> Open a dispatch channel to the main thread and trigger drag starting on a tile. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="tile">Tile object data (model).</param>
        public void OnObjectEventTileDragStarting(TileData tile)
        {
            // Eliminated tiles are not sent drag events.
            if (this.IsControl(tile) && !tile.IsEliminated)
            {
                Action toggle = delegate
                {
                    ((PositionControl)this.Tile(tile)).SafeRaiseEvent(TileControl.DragStartingEvent);
                };

                ThreadManager.DispatchToMain(toggle);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and stop dragging tile. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="tile">Tile being dragged.</param>
        public void OnObjectEventTileDragStopped(TileData tile)
        {
            // Eliminated tiles are not sent drag events.
            if (this.IsControl(tile) && !tile.IsEliminated)
            {
                Action update = delegate
                {
                    ((PositionControl)this.Tile(tile)).SafeRaiseEvent(TileControl.DragStoppedEvent);
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary>
        /// Open a dispatch channel to the main thread and triggers a view update across the whole object, but typically only updates interface properties and not the position.
        /// Call a method to update appearance of each object type.
        /// </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">The object to update (object data model).</param>
        public void OnObjectEventUpdate(ObjectData obj)
        {
            // The layer and the control are checked before dispatch. The action checks again
            // because Dispose may clear them in the meantime.
            if (this.IsControl(obj) && this.ObjectLayer != null)
            {
                Action update = delegate
                {
                    if (this.ObjectLayer == null || obj == null)
                    {
                        return;
                    }

                    // Types are tested in order, and the first match wins. An ObjectData of any
                    // other type is ignored.
                    if (obj is TileData)
                    {
                        this.UpdateTile((TileData)obj);
                    }
                    else if (obj is LabelData)
                    {
                        this.UpdateLabel((LabelData)obj);
                    }
                    else if (obj is ConveyorData)
                    {
                        this.UpdateConveyor((ConveyorData)obj);
                    }
                    else if (obj is BarData)
                    {
                        this.UpdateBar((BarData)obj);
                    }
                    else if (obj is ScaleData)
                    {
                        this.UpdateScale((ScaleData)obj);
                    }
                    else if (obj is PlaceData)
                    {
                        this.UpdatePlace((PlaceData)obj);
                    }
                    else if (obj is CheckData)
                    {
                        this.UpdateCheck((CheckData)obj);
                    }
                    else if (obj is SpokeData)
                    {
                        this.UpdateSpoke((SpokeData)obj);
                    }
                    else if (obj is PieData)
                    {
                        this.UpdatePie((PieData)obj);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and modifies sketch view. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">The object to update (object data model).</param>
        /// <param name="line">The line to draw.</param>
        public void OnObjectEventSketchUpdate(ISketchObjectData obj, StrokeLine line)
        {
            ThreadManager.DispatchToMain(delegate
            {
                // obj must be ObjectData. Controls that are neither sketch type ignore the stroke.
                object viewObject = ((ObjectData)obj).Control;

                if (viewObject is SketchPlaceControl)
                {
                    ((SketchPlaceControl)viewObject).Update(line);
                }
                else if (viewObject is SketchTileControl)
                {
                    ((SketchTileControl)viewObject).Update(line);
                }
            });
        }

        /// <summary> Open a dispatch channel to the main thread and invoke the image preloading procedure. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="url">Web address of file to preload.</param>
        public void OnObjectEventPreloadImage(string url)
        {
            // Image preloading always runs on the main thread, whatever the caller.
            ThreadManager.DispatchToMain(() =>
            {
                ImageBuilder.CreateOrPreloadImage(url);
            });
        }

        /// <summary> Open a dispatch channel to the main thread and call the ObjectBuilder's construction method. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="tile">The new tile to create a control for.</param>
        public void OnObjectEventTileCreate(TileData tile)
        {
            ThreadManager.DispatchToMain(() =>
            {
                // Create the object control if it is missing.
                if (tile.Control == null && this.ObjectLayer != null)
                {
                    ObjectBuilder.CreateObjectDuringGame(this, tile);
                }

                // Initialize object.
                if (IsControl(tile))
                {
                    ObjectControl tileControl = Object(tile);
                    tileControl.SafeRaiseEvent(ObjectControl.AppearOnScreenEvent);
                }
            });
        }

        /// <summary> Open a dispatch channel to the main thread and create a disappearing animation out of an object. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">The object to create a disappearing animation for.</param>
        public void OnObjectEventObjectDestroy(ObjectData obj)
        {
            if (this.IsControl(obj))
            {
                Action destroy = delegate
                {
                    ObjectBuilder.DestroyObjectDuringGame(obj);
                };

                ThreadManager.DispatchToMain(destroy);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and instruct the control to come to the front. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">Object data (model). This is the same as the sending control.</param>
        public void OnObjectEventBringToFront(ObjectData obj)
        {
            // Store the object to bring to front.
            ObjectControl bringToFrontControl = this.Object(obj);

            ThreadManager.DispatchToMain(delegate
            {
                // Find the highest z-order and place the control above it.
                if (this.ObjectPanel != null)
                {
                    // Starting at int.MinValue means an empty panel gives the control z-order
                    // MinValue + 1. Otherwise the control ends one above the current top.
                    int maximumZOrder = int.MinValue;

                    foreach (ObjectControl child in this.ObjectPanel.Children)
                    {
                        if (child.ZOrder > maximumZOrder)
                        {
                            maximumZOrder = child.ZOrder;
                        }
                    }

                    bringToFrontControl.ZOrder = maximumZOrder + 1;
                }
            });
        }

        /// <summary> Open a dispatch channel to the main thread and instruct the control to go to the back. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">Object data (model). This is the same as the sending control.</param>
        public void OnObjectEventSendToBack(ObjectData obj)
        {
            // Store the object to send to the back.
            ObjectControl sendToBackControl = this.Object(obj);

            ThreadManager.DispatchToMain(delegate
            {
                // Find the lowest z-order and place the control below it.
                if (this.ObjectPanel != null)
                {
                    // Starting at int.MaxValue means an empty panel gives MaxValue - 1. Otherwise
                    // the control ends one below the current bottom.
                    int minimumZOrder = int.MaxValue;

                    foreach (ObjectControl child in this.ObjectPanel.Children)
                    {
                        if (child.ZOrder < minimumZOrder)
                        {
                            minimumZOrder = child.ZOrder;
                        }
                    }

                    sendToBackControl.ZOrder = minimumZOrder - 1;
                }
            });
        }

        /// <summary> Open a dispatch channel to the main thread and zoom a follow chip in or out. </summary>
        /// <remarks>
        /// Triggered by ChipEvent.
        /// </remarks>
        /// <param name="player">A chip data if zooming in on a chip, null to cancel zoom.</param>
        /// <param name="followMode">Make the camera follow the chip if it moves.</param>
        /// <param name="margin">The chip zoom margin in units.</param>
        /// <param name="animationMode">Play an animation.</param>
        public void OnChipEventZoom(Player player, ChipZoomEnum followMode, double? margin, AnimationEnum animationMode)
        {
            if (this.LayerManager == null || this.ObjectPanel == null || this.ObjectLayer == null)
            {
                return;
            }

            ThreadManager.DispatchToMain(delegate
            {
                if (this.ObjectLayer != null)
                {
                    // Zooming needs real layout sizes. Until then the whole request is replayed
                    // from the LayoutReady event, and it goes back through the dispatcher.
                    if (!this.ObjectLayer.IsLayoutReady)
                    {
                        this.ObjectLayer.LayoutReady += (s, e) => this.OnChipEventZoom(player, followMode, margin, animationMode);
                        return;
                    }
                    // Any earlier chip-follow must stop before a new zoom, or its thread would
                    // keep pulling the camera back to the old chip.
                    this.AbortChipFollowing();

                    if (player == null)
                    {
                        this.ZoomOut(animationMode);
                        return;
                    }

                    // Find the object manager associated with the source chip.
                    ChipControl chip = (ChipControl)player.Chip;

                    if (chip == null)
                    {
                        return;
                    }

                    // Calculate the area in the virtual world that defines the zoom.
                    this.zoomChipMargin = !margin.HasValue ? 100 : ((double)margin.Value * 100);
                    // A null margin means 100 units on each side, and otherwise each margin unit
                    // is 100 units. For example, margin 1.5 with a 50×50 chip at (200,300) gives
                    // the rectangle (50,150) with size 350×350.
                    Rect area = new Rect(chip.TargetPosition.X - this.zoomChipMargin, chip.TargetPosition.Y - this.zoomChipMargin, chip.Width + this.zoomChipMargin * 2d, chip.Height + this.zoomChipMargin * 2d);

                    // Animate the objects between views.
                    this.ZoomToArea(area, margin, animationMode);

                    // Setup following if required.
                    if (followMode == ChipZoomEnum.FollowWhenChipMoves)
                    {
                        // Set parameters for following.
                        this.zoomChipTargetPosition = chip.TargetPosition;
                        this.zoomChip = chip;

                        // Create follow thread and start it.
                        if (this.zoomChipThreadManager == null)
                        {
                            // A follow thread is created only when none exists. AbortChipFollowing
                            // has already cleared any previous one above, so each Follow request
                            // starts a fresh tracker on the new chip.
                            this.zoomChipThreadManager = new ThreadManager(ThreadEnum.DispatchToMain, 100, int.MaxValue);
                            this.zoomChipThreadManager.Execute += delegate
                            {
                                // Catch changes to position of chip and update camera.
                                if (this.zoomChip.TargetPosition != this.zoomChipTargetPosition)
                                {
                                    Rect area2 = new Rect(this.zoomChip.TargetPosition.X - this.zoomChipMargin, this.zoomChip.TargetPosition.Y - this.zoomChipMargin, this.zoomChip.Width + this.zoomChipMargin * 2d, this.zoomChip.Height + this.zoomChipMargin * 2d);
                                    // Follow updates always animate, whatever mode the first zoom
                                    // used, and they pass no completion callback.
                                    this.ZoomToArea(area2, margin, AnimationEnum.Animated, null);
                                    this.zoomChipTargetPosition = this.zoomChip.TargetPosition;
                                }
                            };
                            this.zoomChipThreadManager.Start(System.Threading.ThreadPriority.Normal);
                        }
                    }
                }
            });
        }

        /// <summary> Open a dispatch channel to the main thread and zoom the view in on a game object, at a specific offset, unless it is null, in which case zoom to the panel. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="obj">The object to zoom to (object data model).</param>
        /// <param name="x">The zoom point in units, relative to the object's position.</param>
        /// <param name="y">The zoom point in units, relative to the object's position.</param>
        /// <param name="margin">The view angle in units, relative to the object's size. Typically 1.0.</param>
        /// <param name="onAnimationFinished">Called when zoom has completed.</param>
        public void OnObjectEventZoom(ObjectData obj, double x, double y, double margin, Action onAnimationFinished = null)
        {
            if (this.LayerManager == null || this.ObjectPanel == null || this.ObjectLayer == null)
            {
                return;
            }

            ThreadManager.DispatchToMain(delegate
            {
                if (this.ObjectLayer != null)
                {
                    if (!this.ObjectLayer.IsLayoutReady)
                    {
                        this.ObjectLayer.LayoutReady += (s, e) => this.OnObjectEventZoom(obj, x, y, margin, onAnimationFinished);
                        return;
                    }
                    this.AbortChipFollowing();

                    if (obj != null)
                    {
                        ObjectControl objectControl = obj.Control as ObjectControl;
                        if (objectControl == null)
                        {
                            return;
                        }

                        // x, y and margin are in multiples of the object's actual size, measured
                        // from its target position. For example, a 100×40 object at (10,20) with x
                        // = y = 0.5 and margin 1 gives the rectangle (-40,0) with size 200×80,
                        // which is centred on the object and twice its size.
                        Rect area = new Rect(
                            objectControl.TargetPosition.X + (x - margin) * objectControl.ActualWidth,
                            objectControl.TargetPosition.Y + (y - margin) * objectControl.ActualHeight,
                            2 * margin * objectControl.ActualWidth,
                            2 * margin * objectControl.ActualHeight);

                        // The margin is already built into the rectangle, so a factor of 1 is
                        // passed to avoid enlarging it again.
                        this.ZoomToArea(area, 1, AnimationEnum.Animated, onAnimationFinished);
                    }
                    else
                    {
                        // With no object, x, y and margin are fractions of the whole panel's
                        // actual size. For example, x = y = 0.5 with margin 0.5 covers the full
                        // panel.
                        Rect area = new Rect(
                            (x - margin) * this.ObjectPanel.ActualWidth,
                            (y - margin) * this.ObjectPanel.ActualHeight,
                            2 * margin * this.ObjectPanel.ActualWidth,
                            2 * margin * this.ObjectPanel.ActualHeight);

                        this.ZoomToArea(area, 1, AnimationEnum.Animated, onAnimationFinished);
                    }
                }
            });
        }

        /// <summary> Open a dispatch channel to the main thread and zoom the view in on a series of game objects, unless it is null, in which case zoom out. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// Object provides the ability to focus on multiple objects.
        /// </remarks>
        /// <param name="objects">The objects to zoom to (object data model array).</param>
        /// <param name="margin">The extra view angle in units, typically 1.0.</param>
        /// <param name="animationMode">Animate or jump.</param>
        /// <param name="onAnimateFinished">Called when zoom has completed.</param>
        public void OnObjectEventZoom(IEnumerable<ObjectData> objects, double? margin, AnimationEnum animationMode, Action onAnimateFinished)
        {
            if (this.LayerManager == null || this.ObjectPanel == null || this.ObjectLayer == null)
            {
                return;
            }

            ThreadManager.DispatchToMain(delegate
            {
                if (this.ObjectLayer != null)
                {
                    if (!this.ObjectLayer.IsLayoutReady)
                    {
                        this.ObjectLayer.LayoutReady += (s, e) => this.OnObjectEventZoom(objects, margin, animationMode, onAnimateFinished);
                        return;
                    }
                    this.AbortChipFollowing();

                    if (objects == null)
                    {
                        this.ZoomOut(animationMode);
                        return;
                    }

                    // Calculate total area to view.
                    Rect totalArea = Rect.Empty;

                    foreach (ObjectData obj in objects)
                    {
                        if (obj != null && this.IsControl(obj))
                        {
                            Rect area = this.Object(obj).GetZoomArea();

                            // Zero-sized areas are skipped so they neither stretch the union nor
                            // count as content. If every area is skipped, totalArea stays empty
                            // and ZoomToArea zooms out.
                            if (area.Width > 0 && area.Height > 0)
                            {
                                // The first valid area seeds the union so that Rect.Empty never
                                // takes part in it.
                                if (totalArea.IsEmpty)
                                {
                                    totalArea = area;
                                }
                                else
                                {
                                    totalArea.Union(area);
                                }
                            }
                        }
                    }

                    this.ZoomToArea(totalArea, margin, animationMode, onAnimateFinished);
                }
            });
        }

        /// <summary> If following on, stop it. </summary>
        private void AbortChipFollowing()
        {
            if (this.zoomChipThreadManager != null)
            {
                this.zoomChipThreadManager.Stop();
                this.zoomChipThreadManager = null;
            }
        }

        /// <summary> Zoom back. </summary>
        /// <param name="animationMode"> Jump or animate. </param>
        private void ZoomOut(AnimationEnum animationMode)
        {
            // Animate back to centre.
            if (animationMode == AnimationEnum.Instant)
            {
                this.ObjectLayer.JumpOut();
            }
            else
            {
                this.ObjectLayer.AnimateOut();
            }
        }

        /// <summary> Zoom in on a particular area. </summary>
        /// <param name="totalArea"> Bounded rectangle. </param>
        /// <param name="margin"> Zoom margin. </param>
        /// <param name="animationMode"> Jump or animate. </param>
        /// <param name="onAnimateFinished"> Called after animation. </param>
        private void ZoomToArea(Rect totalArea, double? margin, AnimationEnum animationMode, Action onAnimateFinished = null)
        {
            // If area is empty, zoom back.
            if (totalArea.IsEmpty || totalArea.Width == 0 || totalArea.Height == 0)
            {
                if (animationMode == AnimationEnum.Instant)
                {
                    this.ObjectLayer.JumpOut();
                }
                else
                {
                    this.ObjectLayer.AnimateOut(onAnimateFinished);
                }

                return;
            }

            // Calculate scaling factors for screen width and height.
            double xScale = LayerManager.ScreenSize.Width / totalArea.Width;
            double yScale = LayerManager.ScreenSize.Height / totalArea.Height;

            // Calculate the larger and smaller dimension using scaling factors.
            const double zoomMargin = 1.6;
            // If the width limits the fit (xScale < yScale), the width is converted into an
            // equivalent height through the screen aspect ratio. This way both cases produce one
            // vertical size that drives the zoom.
            bool horizontal = xScale < yScale;
            double marginFactor = margin.HasValue ? margin.Value : zoomMargin;
            double xCentre = totalArea.X + (totalArea.Width / 2);
            double yCentre = totalArea.Y + (totalArea.Height / 2);
            // For example, a 1600×900 screen and a 400×100 area give xScale 4 and yScale 9. That
            // is horizontal, so size is 400 divided by ScreenAspectRatio.
            double size = horizontal ? (totalArea.Width / LayerManager.ScreenAspectRatio) : totalArea.Height;
            // The zoom is the vertical extent to show in panel-scaled units, after adding the
            // margin factor (default 1.6).
            double zoom = (size * marginFactor) * this.ObjectPanel.Scale;

            // Calculate objectLayerOffset.
            // Objects are locked to panel.
            double objectLayerOffsetX = xCentre * this.ObjectPanel.Scale - (this.ObjectLayer.PanelSize.Width / 2d);
            double objectLayerOffsetY = yCentre * this.ObjectPanel.Scale - (this.ObjectLayer.PanelSize.Height / 2d);

            if (this.ObjectLayer.IsHorizontallyUnbounded)
            {
                // A horizontally unbounded layer centres by using the panel height times the
                // screen aspect ratio, not the panel width, and also applies a fixed 180 unit
                // shift.
                objectLayerOffsetX = xCentre * this.ObjectPanel.Scale - 180 - (this.ObjectLayer.PanelSize.Height * LayerManager.ScreenAspectRatio / 2d);
            }

            // This branch throws NotImplementedException, so any caller on a vertically unbounded
            // layer ends up in an exception on the main thread.
            if (this.ObjectLayer.IsVerticallyUnbounded)
            {
                // Vertically unbounded layers are not supported.
                throw new NotImplementedException();
            }

            // Animate the objects between views.
            double layerManagerScale = this.LayerManager.ViewportHeight / zoom;

            if (animationMode == AnimationEnum.Instant)
            {
                this.ObjectLayer.JumpTo(objectLayerOffsetX, objectLayerOffsetY, layerManagerScale);
            }
            else
            {
                this.ObjectLayer.AnimateTo(objectLayerOffsetX, objectLayerOffsetY, layerManagerScale, onAnimateFinished);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and play the tile control buzz animation. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="tile">Tile object to buzz.</param>
        public void OnObjectEventTileBuzz(TileData tile)
        {
            // The cast runs on the calling thread, before dispatch. A tile with no control or the
            // wrong control type fails here, not on the main thread.
            TileControl tileToBuzz = this.Tile(tile);

            ThreadManager.DispatchToMain(delegate
            {
                // Animate the tile to buzz back and forth.
                ((PositionControl)tileToBuzz).SafeRaiseEvent(TileControl.BuzzEvent);
            });
        }

        /// <summary> Set a property of the viewport engine by name to make run-time adjustments. </summary>
        /// <remarks>
        /// Triggered by render command event.
        /// </remarks>
        /// <param name="parameter">Name of parameter to alter in the viewport engine, i.e. "ObjectWidth".</param>
        /// <param name="value">New value to assign parameter.</param>
        public void OnPanelEventAdjustViewportEngine(string parameter, object value)
        {
            if (this.ObjectLayer != null && this.ObjectLayer.ViewportEngine != null)
            {
                Type viewportEngineType = typeof(ViewportEngine);
                PropertyInfo propertyInfo = viewportEngineType.GetProperty(parameter);

                // Property names are resolved by reflection at run time on the calling thread. An
                // unknown name makes GetProperty return null, and a value of the wrong type makes
                // SetValue throw.
                propertyInfo.SetValue(this.ObjectLayer.ViewportEngine, value, null);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and transform the image in some fashion. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// </remarks>
        /// <param name="cameraEffect">A transformation effect to apply to the objects.</param>
        public void OnPanelEventCamera(CameraEnum cameraEffect)
        {
            if (this.LayerManager != null)
            {
                this.cameraEffect = cameraEffect;
                Action update = delegate
                {
                    if (this.LayerManager != null)
                    {
                        this.LayerManager.OnPanelEventCamera(this.cameraEffect);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        // <summary> Open a dispatch channel to the main thread and switch the view's object panel to a different one with a particular animation type. </summary>
        // <remarks>
        // Triggered by command event.
        // </remarks>
        // <param name="panel">The panel to transition to (panel data).</param>
        // <param name="animation">A transition style.</param>
        public void OnPanelEventSwitch(IObjectPanel panel, AnimationEnum animation)
        {
            if (this.ObjectLayer != null)
            {
                Action update = delegate
                {
                    if (this.ObjectLayer != null)
                    {
                        // The view's ObjectPanel is re-read from the layer after switching,
                        // keeping both references on the same panel for later panel events.
                        this.ObjectLayer.SwitchPanel((ObjectPanel)panel, animation);
                        this.ObjectPanel = this.ObjectLayer.ObjectPanel;
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and move the objects in the current panel onto the screen. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// If the layout is not ready yet, waits for it before showing the objects.
        /// </remarks>
        /// <param name="animationMode">Panel animation mode.</param>
        /// <param name="includeTiles">Include tiles.</param>
        /// <param name="includeNonTiles">Include non-tiles.</param>
        /// <param name="soundMode">Play sound.</param>
        public void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            if (this.ObjectPanel != null)
            {
                Action animateIn = delegate
                {
                    if (this.ObjectPanel != null)
                    {
                        // If the layout is already ready, the objects appear at once. Otherwise a
                        // polling tracker waits.
                        if (this.ObjectLayer.IsLayoutReady)
                        {
                            this.ObjectPanel.OnPanelEventAppear(animationMode, includeTiles, includeNonTiles, soundMode);
                            return;
                        }

                        // Wait for layer to be ready.
                        var tm = new ThreadManager(ThreadEnum.DispatchToMain, 100, int.MaxValue);
                        // Each tick checks layout readiness, shows the objects once, and then
                        // stops its own tracker.
                        tm.Execute += delegate
                        {
                            if (this.ObjectLayer.IsLayoutReady)
                            {
                                this.ObjectPanel.OnPanelEventAppear(animationMode, includeTiles, includeNonTiles, soundMode);
                                tm.Stop();
                            }
                        };
                        tm.Start(System.Threading.ThreadPriority.Normal);
                    }
                };

                ThreadManager.DispatchToMain(animateIn);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and animate a rearrangement of all the objects on the current panel. </summary>
        /// <remarks>
        /// Triggered by ObjectEvent.
        /// </remarks>
        /// <param name="animationMode">Animation type.</param>
        public void OnPanelEventArrange(AnimationEnum animationMode)
        {
            if (this.ObjectPanel != null)
            {
                Action update = delegate
                {
                    if (this.ObjectPanel != null)
                    {
                        this.ObjectPanel.OnPanelEventArrange(animationMode);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        // <summary> Open a dispatch channel to the main thread, wait, and attempt to arrange a dropped object on the panel. </summary>
        // <remarks>
        // Triggered by ObjectEvent.
        // Returns result.
        // </remarks>
        // <param name="obj">The object being dropped (object data model).</param>
        // <returns>Whether the object was arranged.</returns>
        public bool OnPanelEventTryArrange(ObjectData obj)
        {
            if (this.ObjectPanel != null && this.IsControl(obj))
            {
                bool ok = false;

                // This blocks the caller until the main thread has tried the arrangement, so ok
                // holds the real result when it is returned.
                ThreadManager.DispatchToMainAndWait(delegate
                {
                    // ObjectPanel is not re-checked inside the action. The outer check only covers
                    // the moment before dispatch.
                    ok = this.ObjectPanel.OnPanelEventTryArrange(this.Object(obj));
                });

                return ok;
            }

            return false;
        }

        /// <summary> Open a dispatch channel to the main thread and flip the panel. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// </remarks>
        /// <param name="animationMode"> Panel animation mode. </param>
        /// <param name="soundMode"> Play sound. </param>
        public void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            if (this.ObjectPanel != null)
            {
                Action update = delegate
                {
                    if (this.ObjectPanel != null)
                    {
                        this.ObjectPanel.OnPanelEventFlip(animationMode, soundMode);
                    }
                };
                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and instruct the view to switch a panel to another page number. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// </remarks>
        /// <param name="pageIndex">A page index.</param>
        /// <param name="defaultObjectPanel">The default object panel.</param>
        /// <param name="forceRefresh">Forces a page refresh.</param>
        public void OnPanelEventPage(int pageIndex, IObjectPanel defaultObjectPanel, bool forceRefresh = false)
        {
            // The page change proceeds if either panel exists. Inside, only the object layer
            // decides whether paging happens.
            if (this.ObjectPanel != null || this.ChipPanel != null)
            {
                Action animateOut = delegate
                {
                    // The panel is only re-paged when the page index changes or a refresh is
                    // forced. The toolbar pages are refreshed on every call.
                    if (forceRefresh || this.pageIndex != pageIndex)
                    {
                        if (this.ObjectLayer != null)
                        {
                            // If a default panel is given and it is not the current one, the view
                            // switches to it first (jumping, without animation). ObjectPanel is
                            // re-read from the layer so it points at the switched panel.
                            if (defaultObjectPanel != this.ObjectPanel && defaultObjectPanel != null)
                            {
                                this.ObjectLayer.SwitchPanel((ObjectPanel)defaultObjectPanel, AnimationEnum.Instant);
                                this.ObjectPanel = this.ObjectLayer.ObjectPanel;
                            }

                            if (this.ObjectPanel != null)
                            {
                                this.ObjectPanel.OnPanelEventPage(pageIndex);
                            }

                            // The index is only recorded when a layer exists. Without one, the
                            // same request is retried on the next call.
                            this.pageIndex = pageIndex;
                        }
                    }

                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.UpdateToolbarPages();
                    }
                };
                // This waits for the main thread, so the page and toolbar are updated by the time
                // the caller continues.
                ThreadManager.DispatchToMainAndWait(animateOut);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and run a rapid intro timer to fade in the objects on the object layer. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// </remarks>
        public void OnThemeCommandRapidIntroBegin()
        {
            if (this.LayerManager != null)
            {
                Action update = delegate
                {
                    if (this.LayerManager != null)
                    {
                        this.LayerManager.OnThemeCommandRapidIntroBegin();
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and run a timer to fade in the objects on the object layer. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// </remarks>
        public void OnThemeCommandIntroBegin()
        {
            if (this.LayerManager != null)
            {
                Action update = delegate
                {
                    if (this.LayerManager != null)
                    {
                        this.LayerManager.OnThemeCommandIntroBegin();
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and set a theme index for colour randomization. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// </remarks>
        /// <param name="index">Theme index.</param>
        public void OnThemeCommandRandom(int index)
        {
            if (this.LayerManager != null)
            {
                Action update = delegate
                {
                    if (this.LayerManager != null)
                    {
                        this.LayerManager.OnThemeCommandRandom(index);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and end all theme effects. </summary>
        /// <remarks>
        /// Triggered by command event.
        /// </remarks>
        public void OnThemeCommandEndAll()
        {
            if (this.LayerManager != null)
            {
                Action update = delegate
                {
                    if (this.LayerManager != null)
                    {
                        this.LayerManager.OnThemeCommandEndAll();
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and pass the game over to the object layer. </summary>
        /// <param name="reason">Reason for game over.</param>
        public void OnThemeCommandGameOver(Webgames.Shared.GameStatusEnum reason)
        {
            if (this.ObjectLayer != null)
            {
                Action update = delegate
                {
                    if (this.ObjectLayer != null)
                    {
                        this.ObjectLayer.OnThemeCommandGameOver(reason);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and display a menu on the screen, which lets the player select an option. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="style">Type of menu.</param>
        /// <param name="title">The title to display at the top of the menu.</param>
        /// <param name="commands">A list of menu options.</param>
        public void OnGameEventShowMenu(MenuStyleEnum style, string title, List<IMenuCommand> commands)
        {
            if (this.PlayWindow != null)
            {
                Action show = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventShowMenu(style, title, commands);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and display a toolbar. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="commands">The commands associated with the toolbar icons.</param>
        public void OnGameEventShowToolbar(List<IMenuCommand> commands)
        {
            if (this.PlayWindow != null)
            {
                Action show = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventShowToolbar(commands);
                    }
                };
                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and display the tile toolbar. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="isDraggable">Whether the tools are draggable off the toolbar onto the screen.</param>
        /// <param name="isDismissable">Whether the tools can be dismissed from the screen after use.</param>
        public void OnGameEventShowTileToolbar(bool isDraggable, bool isDismissable)
        {
            if (this.PlayWindow != null)
            {
                Action show = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventShowTileToolbar(isDraggable, isDismissable);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }
        public void OnGameEventAddToTileToolbar(TileData tile)
        {
            if (this.PlayWindow != null)
            {
                Action show = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventAddToTileToolbar(tile);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and remove a tile from the tile toolbar. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        public void OnGameEventRemoveFromTileToolbar(TileData tile)
        {
            if (this.PlayWindow != null)
            {
                Action show = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventRemoveFromTileToolbar(tile);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and refresh the toolbar in use. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        public void OnGameEventUpdateTools()
        {
            // This always dispatches, and PlayWindow is only checked on the main thread.
            ThreadManager.DispatchToMain(delegate
            {
                if (this.PlayWindow != null)
                {
                    this.PlayWindow.UpdateToolbarPages();
                }
            });
        }

        /// <summary> Open a dispatch channel to the main thread and set the keyboard icon state. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="state">A keyboard position to show.</param>
        public void OnGameEventKeyboardIcon(KeyboardIconEnum state)
        {
            if (this.PlayWindow != null)
            {
                Action show = () =>
                {
                    // PlayWindow is not re-checked inside the action, unlike the other window
                    // events.
                    this.PlayWindow.OnGameEventKeyboardIcon(state);
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and launch the leaderboard. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="results">Results from the game.</param>
        public void OnGameEventLeaderboard(LeaderboardResults results)
        {
            if (this.PlayWindow != null)
            {
                Action show = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventLeaderboard(results);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and display a progress update message on the screen. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="message">Message to display.</param>
        /// <param name="mode">Type of message required.</param>
        public void OnGameEventDisplayProgress(string message, DisplayProgressEnum mode)
        {
            if (this.ProgressDisplay != null)
            {
                Action show = delegate
                {
                    if (this.ProgressDisplay != null)
                    {
                        this.ProgressDisplay.OnGameEventDisplayProgress(message, mode);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and display a timer on the screen. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="totalSeconds">Timer seconds to display.</param>
        public void OnGameEventTimerChanged(int totalSeconds)
        {
            if (this.PlayTimer != null)
            {
                Action show = () =>
                {
                    if (this.PlayTimer != null)
                    {
                        this.PlayTimer.OnGameEventTimerChanged(totalSeconds);
                    }
                };

                ThreadManager.DispatchToMain(show);
            }
        }

        /// <summary> Find all of the tiles "near" the one specified. </summary>
        /// <param name="tile">The tile to find matches for.</param>
        /// <param name="method">Find the nearest tiles using Equal Weight Voroni or Separated.</param>
        /// <returns> A list of tiles. </returns>
        public List<TileData> FindAdjacentTiles(TileData tile, PickerNearestMethodEnum method)
        {
            var otherTiles = new List<TileControl>();

            // The tile itself and eliminated tiles are left out, so neither method can return
            // them. This runs on the calling thread and reads live controls.
            foreach (TileControl otherTile in this.ObjectLayer.ObjectPanel.Tiles)
            {
                if (otherTile != tile.Control && !otherTile.IsEliminated)
                {
                    otherTiles.Add(otherTile);
                }
            }

            List<TileControl> nearestTiles = null;

            switch (method)
            {
                case PickerNearestMethodEnum.Adjacent:
                    nearestTiles = this.FindNearestTilesUsingAdjacent((TileControl)tile.Control, otherTiles);
                    break;

                case PickerNearestMethodEnum.Separated:
                    nearestTiles = this.FindNearestTilesUsingSeparated((TileControl)tile.Control, otherTiles);
                    break;

                default:
                    // Only the two listed methods are handled. Any other value throws.
                    throw new NotImplementedException();
            }

            var tiles = new List<TileData>();

            foreach (TileControl nearestTile in nearestTiles)
            {
                // Results are mapped back from controls to their tile data in the order the method
                // returned them.
                tiles.Add(nearestTile.ObjectData.AsTile);
            }

            return tiles;
        }

        /// <summary> Gets the balance for a specified object on a scale from 0 to 1. </summary>
        /// <param name="obj">The object to calculate a balance for.</param>
        /// <returns>A number between 0 and 1, centered.</returns>
        private float GetObjectBalance(ObjectData obj)
        {
            // Anything without an on-screen control in the play window is centred at 0.5.
            if (obj == null || obj.Control == null || WordwallApp.ThePlayWindow == null)
            {
                return 0.5f;
            }

            // Get objectpos.
            ObjectControl objectControl = obj.Control as ObjectControl;
            if (objectControl == null || !WordwallApp.ThePlayWindow.IsAncestorOf(objectControl))
            {
                return 0.5f;
            }

            // The balance comes from the control's top-left corner in play window coordinates.
            Point objectPos = objectControl.TransformToAncestor(WordwallApp.ThePlayWindow).Transform(new Point(0.0, 0.0));

            // Calculate balance.
            if (objectPos.X < 0.0)
            {
                return 0.0f;
            }

            if (objectPos.X > LayerManager.ScreenSize.Width)
            {
                return 1.0f;
            }

            // This maps horizontal position linearly onto 0 to 1. For example, x = 400 on a
            // 1600-wide screen gives 0.25, and left or right of the screen clamps to 0 or 1.
            double balanceX = objectPos.X / LayerManager.ScreenSize.Width;
            return (float)balanceX;
        }

        /// <summary> Gets the balance for a specified object on a scale from 0 to 1. </summary>
        /// <param name="obj">The object to calculate a balance for; may be player.</param>
        /// <returns>A number between 0 and 1, centered.</returns>
        private float GetObjectBalance(Player obj)
        {
            if (WordwallApp.ThePlayWindow == null || obj == null)
            {
                return 0.5f;
            }

            // Get objectpos.
            ChipControl objectControl = obj.Chip as ChipControl;
            if (objectControl == null || !WordwallApp.ThePlayWindow.IsAncestorOf(objectControl))
            {
                return 0.5f;
            }
            // The same calculation as for objects, using the player's chip control. A player
            // without a chip on screen is centred.
            Point objectPos = objectControl.TransformToAncestor(WordwallApp.ThePlayWindow).Transform(new Point(0.0f, 0.0f));

            // Calculate balance.
            if (objectPos.X < 0.0)
            {
                return 0.0f;
            }

            if (objectPos.X > LayerManager.ScreenSize.Width)
            {
                return 1.0f;
            }

            double balanceX = objectPos.X / LayerManager.ScreenSize.Width;
            return (float)balanceX;
        }

        /// <summary> Gets the squared distance between two tiles. </summary>
        /// <param name="t1">The first tile.</param>
        /// <param name="t2">The second tile.</param>
        /// <returns>The tiles as distance in 2d space, squared.</returns>
        private double GetTileDistanceSquared(TileControl t1, TileControl t2)
        {
            return (t1.TargetPosition - t2.TargetPosition).LengthSquared;
        }

        /// <summary> Get the bearing between two tiles in radians. </summary>
        /// <param name="t1">The first tile.</param>
        /// <param name="t2">The second tile.</param>
        /// <returns> A double. </returns>
        private double GetTileBearing(TileControl t1, TileControl t2)
        {
            Vector vTo = t1.TargetPosition - t2.TargetPosition;
            // Atan2 takes X first here, so the bearing is measured from the positive Y axis, not
            // the X axis. vTo points from t2 towards t1. With screen Y growing downwards, a
            // bearing of 0 means t1 is directly below t2.
            return Math.Atan2(vTo.X, vTo.Y);
        }

        /// <summary> Get the quadrant the tile is in based on the bearing. </summary>
        /// <param name="t1">The first tile.</param>
        /// <param name="t2">The second tile.</param>
        /// <returns> The quadrant, 0 to 3. </returns>
        private int GetTileCompassPoint(TileControl t1, TileControl t2)
        {
            // 4 quadrant points - the other tile occupies one of these quadrants.
            double newTileBearing = this.GetTileBearing(t1, t2);

            // Quadrant 0 is the open range -π/4 to π/4, so t2 lies above t1. Quadrant 1 is π/4
            // (inclusive) to 3π/4, so t2 lies to the left. Quadrant 3 is -3π/4 to -π/4, both open,
            // so t2 lies to the right. Everything else falls through to 2, meaning below. An exact
            // bearing of -π/4 therefore lands in 2, not 3.
            if (newTileBearing < (Math.PI / 4.0) && newTileBearing > -(Math.PI / 4.0))
            {
                return 0;
            }

            if (newTileBearing >= (Math.PI / 4.0) && newTileBearing < (3.0 * (Math.PI / 4.0)))
            {
                return 1;
            }

            if (newTileBearing < -(Math.PI / 4.0) && newTileBearing > -(3.0 * (Math.PI / 4.0)))
            {
                return 3;
            }

            return 2;
        }

        /// <summary> Find the nearest tiles using adjacent. </summary>
        /// <param name="tile"> The tile. </param>
        /// <param name="otherTiles"> The other tiles. </param>
        /// <returns> The found nearest tiles using adjacent. </returns>
        private List<TileControl> FindNearestTilesUsingAdjacent(TileControl tile, List<TileControl> otherTiles)
        {
            if (otherTiles.Count == 0)
            {
                return new List<TileControl>();
            }

            // The seed comes from the first tile, which the loop then visits again. This only
            // matters for the starting value, not the result.
            double minimumDistance = this.GetTileDistanceSquared(otherTiles[0], tile);

            foreach (TileControl otherTile in otherTiles)
            {
                double newDistance = this.GetTileDistanceSquared(otherTile, tile);

                if (newDistance < minimumDistance)
                {
                    minimumDistance = newDistance;
                }
            }

            // The threshold is scaled on the squared distance, so it allows about 1.22 times the
            // nearest linear distance. For example, nearest squared 100 (distance 10) gives a
            // limit of 150, so tiles up to about 12.2 units away count. Ties with the nearest tile
            // always pass because the comparison is strict against the enlarged value.
            minimumDistance *= 1.5;

            List<TileControl> nearestTiles = otherTiles.FindAll(t => this.GetTileDistanceSquared(t, tile) < minimumDistance);
            return nearestTiles;
        }

        /// <summary> Find the nearest tiles using separated. </summary>
        /// <param name="tile"> The tile. </param>
        /// <param name="otherTiles"> The other tiles. </param>
        /// <returns> The found nearest tiles using separated. </returns>
        private List<TileControl> FindNearestTilesUsingSeparated(TileControl tile, List<TileControl> otherTiles)
        {
            // Keeps one closest tile per quadrant, so at most four tiles come back. Quadrants with
            // no tile stay null and are dropped below.
            var minimumDistances = new[] { double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue };
            var closestTiles = new TileControl[4];

            foreach (TileControl t in otherTiles)
            {
                // The argument order matters. Passing (tile, t) makes the quadrant describe where
                // t sits relative to tile.
                int compass = this.GetTileCompassPoint(tile, t);
                double dist = this.GetTileDistanceSquared(t, tile);

                if (dist < minimumDistances[compass])
                {
                    minimumDistances[compass] = dist;
                    closestTiles[compass] = t;
                }
            }

            var nearestTiles = new List<TileControl>();

            foreach (TileControl t in closestTiles)
            {
                if (t != null)
                {
                    nearestTiles.Add(t);
                }
            }

            return nearestTiles;
        }

        /// <summary> Sort tiles by position. </summary>
        /// <param name="tiles">The tiles.</param>
        public void SortTilesByPosition(ref List<TileData> tiles)
        {
            // Every tile must have a TileControl attached, or the cast in CompareTilePosition
            // fails during the sort.
            tiles.Sort((TileData t1, TileData t2) => this.CompareTilePosition(t1, t2));
        }

        /// <summary> Compare the positions of two tiles. </summary>
        /// <param name="t1">The first tile.</param>
        /// <param name="t2">The second tile.</param>
        /// <returns> Integer representing how much of an offset there is between two tiles, or 0 if none. </returns>
        private int CompareTilePosition(TileData t1, TileData t2)
        {
            var c1 = (TileControl)t1.Control;
            var c2 = (TileControl)t2.Control;

            // Positions are bucketed in steps of 10 units, so tiles whose Y differs by less than 5
            // sort as one row, then left to right by X. For example, a Y difference of 4 rounds to
            // 0 and falls back to X, while a difference of 23 returns 2. List.Sort only uses the
            // sign, so the magnitude is irrelevant.
            int differenceY = (int)Math.Round((c1.TargetPosition.Y - c2.TargetPosition.Y) / 10);

            if (differenceY == 0)
            {
                return (int)Math.Round((c1.TargetPosition.X - c2.TargetPosition.X) / 10);
            }
            else
            {
                return differenceY;
            }
        }

        /// <summary> Open a dispatch channel to the main thread and instruct the game manager to exit the currently running game. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        public void OnGameEventConfirmExit()
        {
            ThreadManager.DispatchToMain(delegate
            {
                // Exiting goes through the static GameManager on the main thread, whatever thread
                // asked.
                GameManager.Stop();
            });
        }

        /// <summary>
        /// Perform any cleanup necessary upon exit.
        /// </summary>
        public void Dispose()
        {
            // Theme effects are ended before the layer manager is disposed and cleared. That call
            // only queues work, which re-checks LayerManager when it runs.
            this.OnThemeCommandEndAll();
            this.AbortChipFollowing();

            if (this.LayerManager != null)
            {
                // Layer manager and chip panel are disposed. The other members are only dropped as
                // references.
                this.LayerManager.Dispose();
            }

            if (this.ChipPanel != null)
            {
                this.ChipPanel.Dispose();
            }

            // Images
            this.ChipPanel = null;

            // Objects and references.
            this.Game = null;
            this.ObjectLayer = null;
            this.LayerManager = null;
            this.ProgressDisplay = null;
            this.ObjectPanel = null;
            this.PlayTimer = null;
        }

        /// <summary> Open a dispatch channel to the main thread and creates a player ("chip"). </summary>
        /// <remarks>
        /// Triggered by ChipEvent.
        /// </remarks>
        /// <param name="player">The player to render.</param>
        public void OnChipEventCreate(Player player)
        {
            if (this.ChipPanel != null)
            {
                Action create = delegate
                {
                    // ChipPanel is not re-checked inside the action.
                    this.ChipPanel.OnChipEventCreate(player);
                };
                // This waits so the chip exists before the caller sends moves or animations that
                // rely on player.Chip.
                ThreadManager.DispatchToMainAndWait(create);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and animates the chip. </summary>
        /// <remarks>
        /// Triggered by ChipEvent.
        /// </remarks>
        /// <param name="player">The player to animate (chip data).</param>
        /// <param name="mode">The desired animation action to take.</param>
        public void OnChipEventAnimate(Player player, ChipAnimateEnum mode)
        {
            if (this.ChipPanel != null)
            {
                Action animate = delegate
                {
                    if (this.ChipPanel != null)
                    {
                        this.ChipPanel.OnChipEventAnimate(player, mode);
                    }
                };
                // This also waits, so an animation has started on the main thread before the
                // game's next chip command.
                ThreadManager.DispatchToMainAndWait(animate);
            }
        }

        ///  <summary> Open a dispatch channel to the main thread and move the chip to a target object. </summary>
        ///  <remarks>
        ///  Triggered by ChipEvent.
        ///  </remarks>
        ///  <param name="player"> The player to move (chip data).</param>
        ///  <param name="objectTo"> The object to move to (object data model).</param>
        public void OnChipEventMove(Player player, ObjectData objectTo)
        {
            if (this.ChipPanel != null)
            {
                Action move = delegate
                {
                    if (this.ChipPanel != null)
                    {
                        this.ChipPanel.OnChipEventMove(player, objectTo);
                    }
                };
                ThreadManager.DispatchToMain(move);
            }
        }

        ///  <summary> Open a dispatch channel to the main thread and move the chip to a target point. </summary>
        ///  <remarks>
        ///  Triggered by ChipEvent.
        ///  </remarks>
        ///  <param name="player"> The player to move (chip data).</param>
        ///  <param name="objectTo"> The object to move to (object data model).</param>
        ///  <param name="x"> The x position to move the chip to.</param>
        ///  <param name="y"> The y position to move the chip to.</param>
        public void OnChipEventMove(Player player, ObjectData objectTo, double x, double y)
        {
            if (this.ChipPanel != null)
            {
                Action move = delegate
                {
                    if (this.ChipPanel != null)
                    {
                        this.ChipPanel.OnChipEventMove(player, objectTo, x, y);
                    }
                };
                ThreadManager.DispatchToMain(move);
            }
        }

        /// <summary> Instruct the Wordpads to rebuild. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        public void OnGameEventRebuildInterface()
        {
            // This is not dispatched, so it runs on whatever thread raised the event.
            WordpadManager.StartWordpads(true);
        }

        /// <summary> Open a dispatch channel to the main thread and notify the window that the sketch settings have changed. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="isEraserMode">A boolean indicating mode.</param>
        /// <param name="widthIndex">An integer corresponding to a width.</param>
        /// <param name="colourIndex">An integer, the new colour index.</param>
        public void OnGameEventSketchChange(bool isEraserMode, int widthIndex, int colourIndex)
        {
            if (this.PlayWindow != null)
            {
                Action update = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventSketchChange(isEraserMode, widthIndex, colourIndex);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Open a dispatch channel to the main thread and set sketch mode visibility. </summary>
        /// <remarks>
        /// Triggered by GameEvent.
        /// </remarks>
        /// <param name="isVisible">A boolean indicating its visibility condition.</param>
        public void OnGameEventSketchVisibility(bool isVisible)
        {
            if (this.PlayWindow != null)
            {
                Action update = delegate
                {
                    if (this.PlayWindow != null)
                    {
                        this.PlayWindow.OnGameEventSketchVisibility(isVisible);
                    }
                };

                ThreadManager.DispatchToMain(update);
            }
        }

        /// <summary> Update label on main thread. </summary>
        /// <param name="obj"> The object. </param>
        private void UpdateLabel(LabelData obj)
        {
            LabelControl labelControl = (LabelControl)obj.Control;

            if (labelControl == null)
            {
                return;
            }

            this.HighlightObject(obj);
            this.ObscureObject(obj);

            // Compare blank states of the old and new text.
            string newText = obj.Text;
            bool newLabelIsBlank = string.IsNullOrWhiteSpace(newText);
            bool labelIsBlank = string.IsNullOrWhiteSpace(labelControl.TextContent);

            // Label text moves between three states. Text changing to other text is reset in
            // place. Blank changing to text sets the text and plays the appear animation. Text
            // changing to blank empties the label and plays the disappear animation.
            if (labelControl.TextContent != newText)
            {
                // Change text content.
                if (!newLabelIsBlank && !labelIsBlank)
                {
                    // Update text only.
                    labelControl.TextContent = newText;
                    labelControl.ResetText();
                }
                else if (labelIsBlank)
                {
                    // Set text and show.
                    labelControl.TextContent = newText;
                    labelControl.ResetText();

                    this.Label(obj).SafeRaiseEvent(ObjectControl.AppearOnScreenEvent);
                }
                else if (newLabelIsBlank)
                {
                    labelControl.TextContent = string.Empty;
                    this.Label(obj).SafeRaiseEvent(ObjectControl.DisappearOffScreenEvent);
                }
            }
        }

        /// <summary> Update tile on main thread. </summary>
        /// <param name="obj"> The Tile Data. </param>
        private void UpdateTile(TileData obj)
        {
            TileControl tileControl = (TileControl)obj.Control;

            if (tileControl == null)
            {
                return;
            }

            // FlipTile runs before EliminateTile so that FaceShown on the control is up to date
            // when a resurrected tile picks its instant flip side.
            this.FlipTile(obj);
            this.ObscureObject(obj);
            this.EliminateTile(obj);
            this.HighlightObject(obj);

            // Change cursor if needed.
            if (tileControl.CursorPosition != obj.CursorPosition)
            {
                tileControl.CursorPosition = obj.CursorPosition;

                if (tileControl.FaceShown == FaceEnum.Front)
                {
                    tileControl.ResetFront();
                }
                else
                {
                    tileControl.ResetBack();
                }
            }

            // Change text content.
            if (tileControl.PrimaryTextContent != obj.PrimaryText)
            {
                tileControl.PrimaryTextContent = obj.PrimaryText;
                tileControl.ResetFront();

                // Rectangle tiles are remeasured with unbounded size so they can grow or shrink to
                // fit the new primary text.
                if (obj.Shape == TileShapeEnum.ContentDefined)
                    ((ObjectControl)tileControl).ForceMeasure(double.PositiveInfinity, true, double.PositiveInfinity, true);
            }

            if (tileControl.PrimaryTopText != obj.PrimaryTopText)
            {
                tileControl.PrimaryTopText = obj.PrimaryTopText;
                tileControl.ResetFront();
            }

            if (tileControl.PrimaryBottomText != obj.PrimaryBottomText)
            {
                tileControl.PrimaryBottomText = obj.PrimaryBottomText;
                tileControl.ResetFront();
            }

            if (tileControl.PrimaryGlyph != obj.PrimaryGlyph)
            {
                tileControl.PrimaryGlyph = obj.PrimaryGlyph;
                tileControl.ResetFront();
            }

            if (tileControl.SecondaryTextContent != obj.SecondaryText)
            {
                tileControl.SecondaryTextContent = obj.SecondaryText;
                tileControl.ResetBack();
            }

            if (tileControl.SecondaryTopText != obj.SecondaryTopText)
            {
                tileControl.SecondaryTopText = obj.SecondaryTopText;
                tileControl.ResetBack();
            }

            if (tileControl.SecondaryBottomText != obj.SecondaryBottomText)
            {
                tileControl.SecondaryBottomText = obj.SecondaryBottomText;
                tileControl.ResetBack();
            }

            if (tileControl.SecondaryGlyph != obj.SecondaryGlyph)
            {
                tileControl.SecondaryGlyph = obj.SecondaryGlyph;
                tileControl.ResetBack();
            }

            ImageBuilder.InstantiateFeedImage(obj);

            // A null palette index on the data never clears the control's palette. Only a new,
            // non-null index is applied.
            if (tileControl.PaletteIndex != obj.PaletteIndex)
            {
                if (obj.PaletteIndex.HasValue)
                {
                    tileControl.PaletteIndex = obj.PaletteIndex;
                    tileControl.ResetPalette();
                }
            }

            // Sketch tiles copy their pen width, colour and eraser settings from the data, which
            // must implement ISketchObjectData.
            if (tileControl is SketchTileControl)
            {
                SketchTileControl sketchTileControl = (SketchTileControl)tileControl;
                sketchTileControl.WidthIndex = ((ISketchObjectData)obj).WidthIndex;
                sketchTileControl.ColourIndex = ((ISketchObjectData)obj).ColourIndex;
                sketchTileControl.IsEraserMode = ((ISketchObjectData)obj).IsEraserMode;
            }
        }

        /// <summary> Update spoke on main thread. </summary>
        /// <param name="obj"> The spoke data. </param>
        private void UpdateSpoke(SpokeData obj)
        {
            SpokeControl spokeControl = (SpokeControl)obj.Control;

            if (spokeControl == null)
            {
                return;
            }

            // When either endpoint object changes, the spoke is rewired and hidden.
            // obj.StartObject and obj.EndObject must both be non-null here.
            if (spokeControl.StartObject != obj.StartObject.Control || spokeControl.EndObject != obj.EndObject.Control)
            {
                spokeControl.StartObject = obj.StartObject.Control as ObjectControl;
                spokeControl.EndObject = obj.EndObject.Control as ObjectControl;
                spokeControl.Visibility = Visibility.Hidden;
            }

            this.ObscureObject(obj);
        }

        /// <summary> Update conveyor on main thread. </summary>
        /// <param name="obj"> The Conveyor Data. </param>
        private void UpdateConveyor(ConveyorData obj)
        {
            // This only casts the control. No conveyor state is copied from the data.
            ConveyorControl bar = (ConveyorControl)obj.Control;
        }

        /// <summary> Update bar on main thread. </summary>
        /// <param name="obj"> The Bar Data. </param>
        private void UpdateBar(BarData obj)
        {
            BarControl barControl = (BarControl)obj.Control;

            if (barControl == null)
            {
                return;
            }

            this.HighlightObject(obj);
            this.ObscureObject(obj);

            // The model value is cast to double for the control.
            barControl.Value = (double)obj.Value;
            barControl.Max = obj.Max;

            // Change image content.
            var pictogramControl = obj.Control as PictogramControl;
            if (pictogramControl != null)
            {
                pictogramControl.RenderImage();
            }
        }

        /// <summary> Update pie on main thread. </summary>
        /// <param name="obj"> The Pie Data. </param>
        private void UpdatePie(PieData obj)
        {
            PieControl pieControl = (PieControl)obj.Control;

            if (pieControl == null)
            {
                return;
            }

            this.HighlightObject(obj);
            this.ObscureObject(obj);
            // Segments are rebuilt after highlight and obscure states are applied.
            pieControl.UpdateSegmentGeometry();
        }

        /// <summary> Update check on main thread. </summary>
        /// <param name="obj"> The Check Data. </param>
        private void UpdateCheck(CheckData obj)
        {
            CheckControl checkControl = (CheckControl)obj.Control;

            if (checkControl == null)
            {
                return;
            }

            this.HighlightObject(obj);
            this.ObscureObject(obj);

            // The checked state, count and maximum are copied straight from the data without
            // limits.
            checkControl.IsChecked = obj.IsChecked;
            checkControl.Count = obj.Count;
            checkControl.MaxCount = obj.MaxCount;
        }

        /// <summary> Update scale on main thread. </summary>
        /// <param name="obj"> The Scale Data. </param>
        private void UpdateScale(ScaleData obj)
        {
            ScaleControl scaleControl = (ScaleControl)obj.Control;

            if (scaleControl == null)
            {
                return;
            }

            this.HighlightObject(obj);

            scaleControl.Min = obj.Min;
            scaleControl.Max = obj.Max;
            scaleControl.Redraw();
        }

        /// <summary> Update place on main thread. </summary>
        /// <param name="obj"> The Place Data. </param>
        private void UpdatePlace(PlaceData obj)
        {
            PlaceControl placeControl = (PlaceControl)obj.Control;

            if (placeControl == null)
            {
                return;
            }

            // Places update highlight only. Sketch places copy their pen settings from the data,
            // which must implement ISketchObjectData.
            this.HighlightObject(obj);

            if (placeControl is SketchPlaceControl)
            {
                SketchPlaceControl sketchPlaceControl = (SketchPlaceControl)placeControl;
                sketchPlaceControl.WidthIndex = ((ISketchObjectData)obj).WidthIndex;
                sketchPlaceControl.ColourIndex = ((ISketchObjectData)obj).ColourIndex;
                sketchPlaceControl.IsEraserMode = ((ISketchObjectData)obj).IsEraserMode;
            }
        }

        /// <summary> Highlight an object. </summary>
        /// <param name="obj"> The object. </param>
        private void HighlightObject(ObjectData obj)
        {
            if (this.IsControl(obj) && this.ObjectLayer != null)
            {
                // Don't update an eliminated tile's highlight status.
                if (obj is TileData && obj.AsTile.IsEliminated)
                {
                    return;
                }

                if (obj.IsHighlighted != this.Object(obj).IsHighlighted)
                {
                    // The control flag is set at once and only the event is queued. A second
                    // update before the queued event runs therefore sees no change and does not
                    // raise it twice.
                    this.Object(obj).IsHighlighted = obj.IsHighlighted;
                    ObjectControl objectToHighlight = this.Object(obj);
                    ThreadManager.DispatchToMain(delegate
                    {
                        objectToHighlight.SafeRaiseEvent(objectToHighlight.IsHighlighted ? ObjectControl.HighlightOnEvent : ObjectControl.HighlightOffEvent);
                    });

                    // Dehighlight any other tiles.
                    if (obj.IsHighlighted)
                    {
                        foreach (TileControl otherTile in this.ObjectLayer.ObjectPanel.Tiles)
                        {
                            if (objectToHighlight != otherTile && otherTile.IsHighlighted)
                            {
                                ObjectControl objectToDehighlight = otherTile;
                                otherTile.IsHighlighted = false;
                                otherTile.ObjectData.IsHighlighted = false;
                                ThreadManager.DispatchToMain(delegate
                                {
                                    // The event is chosen when it runs, reading the control's flag
                                    // at that moment.
                                    objectToDehighlight.SafeRaiseEvent(objectToDehighlight.IsHighlighted ? ObjectControl.HighlightOnEvent : ObjectControl.HighlightOffEvent);
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary> Eliminate tile. </summary>
        /// <param name="tile"> The Tile Data. </param>
        private void EliminateTile(TileData tile)
        {
            // The control's flag is changed immediately, and the animation is queued behind the
            // current update.
            if (tile.IsEliminated != this.Tile(tile).IsEliminated)
            {
                this.Tile(tile).IsEliminated = tile.IsEliminated;
                ThreadManager.DispatchToMain(delegate
                {
                    if (tile.IsEliminated)
                    {
                        ((PositionControl)this.Tile(tile)).SafeRaiseEvent(TileControl.EliminateEvent);
                    }
                    else
                    {
                        // Ensure tile flip state is reset when resurrected.
                        ((PositionControl)this.Tile(tile)).SafeRaiseEvent(tile.FaceShown == FaceEnum.Front ? TileControl.InstantFlipToFrontEvent : TileControl.InstantFlipToBackEvent);
                        ((PositionControl)this.Tile(tile)).SafeRaiseEvent(ObjectControl.AppearOnScreenEvent);
                    }
                });
            }
        }

        /// <summary> Flip tile. </summary>
        /// <param name="tile"> The Tile Data. </param>
        private void FlipTile(TileData tile)
        {
            if (tile.FaceShown != this.Tile(tile).FaceShown)
            {
                // The control face is synced first, and the queued event picks the flip direction
                // from the data's face at run time.
                this.Tile(tile).FaceShown = tile.FaceShown;

                ThreadManager.DispatchToMain(delegate
                {
                    ((PositionControl)this.Tile(tile)).SafeRaiseEvent(tile.FaceShown == FaceEnum.Front ? TileControl.FlipToFrontEvent : TileControl.FlipToBackEvent);
                });
            }
        }

        /// <summary> Obscure the specified object. </summary>
        /// <param name="obj">Object.</param>
        private void ObscureObject(ObjectData obj)
        {
            if (this.IsControl(obj) && this.ObjectLayer != null)
            {
                // Don't update an eliminated tile's obscured status.
                if (obj is TileData && obj.AsTile.IsEliminated)
                {
                    return;
                }

                if (obj.IsObscured != this.Object(obj).IsObscured)
                {
                    // The control flag is updated synchronously so repeated updates raise at most
                    // one obscure event per change.
                    this.Object(obj).IsObscured = obj.IsObscured;
                    ObjectControl objectToObscure = this.Object(obj);
                    ThreadManager.DispatchToMain(delegate
                    {
                        objectToObscure.SafeRaiseEvent(objectToObscure.IsObscured ? ObjectControl.ObscureOnEvent : ObjectControl.ObscureOffEvent);
                    });
                }
            }
        }
    }
}
