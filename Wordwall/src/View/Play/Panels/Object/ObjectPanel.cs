/*
 * Hosts the play-area objects of a game as a WPF panel, keeping every object control in its
 * Children, in a list per control type, in a combined list and in the tile engine's object list,
 * with AddObject and RemoveObject keeping these in step. A measure pass waits until every styled
 * child has its template, derives a tile size from the first usable tile, and, whenever
 * isLayoutInitialized has been cleared, runs the subclass's InitializeLayout, widens the panel for
 * chip bays and calls TargetControls to give each control a target. Arrange places each control at
 * its CurrentPosition, and the tile engine's InvalidationRequired event asks for a new arrange.
 * Appear, flip and disappear effects split tiles and spokes into groups ranked by position or a
 * delegate and play one group per timer tick on the UI thread. Split layouts try several column
 * counts and keep the one whose aspect ratio, chip margins included, is nearest the screen's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.View.Toolbox.UI;
using MILATOR.Wordwall.View.Play.Physics;
using MILATOR.Wordwall.View.Toolbox;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    /// <summary>
    /// Provides functionality to handle and animate objects in panels.
    /// </summary>
    public abstract class ObjectPanel : ScalePanel, IObjectPanel, IDisposable
    {
        /// <summary>
        /// Highest column count the parameterless TrySplitLayouts tries.
        /// </summary>
        private const int maximumAutoSplits = 10;
        /// <summary>
        /// Extra space added to the chip panel width to get chipPanelOffset; a width of 70 gives an
        /// offset of 120.
        /// </summary>
        private const double chipPanelGutter = 50;

        /// <summary>
        /// One list per control type. AddObject tests each type separately, so a control that is an
        /// instance of several of these types goes into each matching list. The objects list holds
        /// every added control.
        /// </summary>
        protected List<LabelControl> labels;
        protected List<TileControl> tiles;
        protected List<PlaceControl> places;
        protected List<ImageControl> images;
        protected List<ConveyorControl> conveyors;
        protected List<StaticControl> statics;
        protected List<ScaleControl> scales;
        protected List<BarControl> bars;
        protected List<PieControl> pies;
        protected List<CheckControl> checks;
        protected List<SpokeControl> spokes;
        protected List<ChipBayControl> chipbays;
        protected List<ObjectControl> objects;
        /// <summary>
        /// Size reported by both MeasureOverride and ArrangeOverride. InitializeChipAreaLayout adds
        /// twice chipPanelOffset to its width after InitializeLayout runs.
        /// </summary>
        protected Size panelSize;
        /// <summary>
        /// Size.Empty means not yet measured. MeasureOverride sets it from the first tile that
        /// gives a valid size, and OnPanelEventPage empties it so the next page measures it afresh.
        /// </summary>
        protected Size tileSize = Size.Empty;
        /// <summary>
        /// While false, the next MeasureOverride reruns InitializeLayout, the chip area layout,
        /// TargetControls and every object's Initialize. Invalidate, AddObject and RemoveObject
        /// clear it.
        /// </summary>
        protected bool isLayoutInitialized;
        /// <summary>
        /// Groups built by SequenceTileAction, one group per timer tick. Each call replaces the
        /// list, and the tick callback reads this field, which is why it checks the tick index
        /// against the current count.
        /// </summary>
        private List<List<ObjectControl>> sequenceTileLists = new List<List<ObjectControl>>();
        private PlaySoundEnum sequencePlaySounds;
        private bool isStartCompleteSent;
        /// <summary>
        /// splitLayouts is the column count TrySplitLayouts chose; splitTilesPerColumn is the
        /// number of tiles per column for the split being laid out, read by GetSplitX and
        /// GetSplitY.
        /// </summary>
        protected int splitLayouts;
        protected int splitTilesPerColumn;
        /// <summary>
        /// Set only for the duration of TrySplitLayouts(params), so TrySplitLayout can call the
        /// delegate for each split.
        /// </summary>
        private Func<bool>[] trySplitLayoutMethods;
        /// <summary>
        /// Tally state of InvalidateWhenAllChildrenLoaded: whether a tally is running, how many
        /// children have reported loaded, and how many it waits for.
        /// </summary>
        private bool tallyChildLoadedInProgress;
        private int loadedChildren;
        private int totalChildrenToLoad;
        protected TileEngine tileEngine;
        /// <summary>
        /// Width reserved on each side for a chip bay plus the gutter; zero when there are no bays,
        /// no ChipPanel, or the chip panel is absolutely positioned.
        /// </summary>
        protected double chipPanelOffset;
        private double chipPanelWidth;

        /// <summary>
        /// The type lists are created before the virtual CreateTileEngine runs. The engine is
        /// started with an adapter over this panel's Dispatcher, and each InvalidationRequired it
        /// raises triggers a new arrange of this panel and of the adorner panel when one is set.
        /// </summary>
        protected ObjectPanel()
        {
            tiles = new List<TileControl>();
            labels = new List<LabelControl>();
            places = new List<PlaceControl>();
            images = new List<ImageControl>();
            conveyors = new List<ConveyorControl>();
            statics = new List<StaticControl>();
            bars = new List<BarControl>();
            pies = new List<PieControl>();
            checks = new List<CheckControl>();
            chipbays = new List<ChipBayControl>();
            spokes = new List<SpokeControl>();
            scales = new List<ScaleControl>();
            objects = new List<ObjectControl>();

            // tileEngine
            CreateTileEngine();
            tileEngine.Start(new DispatcherWinFormsCompatAdapter(Dispatcher));
            tileEngine.InvalidationRequired += (s, e) =>
            {
                InvalidateArrange();

                if (AdornerPanel != null)
                    AdornerPanel.InvalidateArrange();
            };
        }

        #region Events

        public abstract void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode);

        /// <summary>
        /// Shows objects; tiles and non-tiles can be included or left out separately.
        /// OnPanelEventPage calls it with Instant and Silent after building a new page.
        /// </summary>
        public abstract void OnPanelEventAppear(MILATOR.Wordwall.Core.View.AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode);

        /// <summary>
        /// Runs from MeasureOverride whenever isLayoutInitialized is false and from
        /// ForceLayoutMeasurement, each time followed by InitializeChipAreaLayout, which widens
        /// panelSize; any width set here is therefore the width without chip margins.
        /// </summary>
        protected abstract void InitializeLayout();

        #endregion

        #region Helper methods & properties

        /// <summary>
        /// The GetData helpers cast the control's ObjectData to the requested data type; a
        /// mismatched type throws InvalidCastException.
        /// </summary>
        protected MILATOR.Wordwall.Core.ObjectDatas.Place.ChipBayData GetData(ChipBayControl obj)
        {
            return (MILATOR.Wordwall.Core.ObjectDatas.Place.ChipBayData)obj.ObjectData;
        }

        protected T GetData<T>(TileControl obj) where T : MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData
        {
            return (T)obj.ObjectData;
        }

        protected T GetData<T>(PlaceControl obj) where T : MILATOR.Wordwall.Core.ObjectDatas.Place.PlaceData
        {
            return (T)obj.ObjectData;
        }

        protected T GetData<T>(LabelControl obj) where T : MILATOR.Wordwall.Core.ObjectDatas.Label.LabelData
        {
            return (T)obj.ObjectData;
        }

        protected T GetData<T>(PieControl obj) where T : PieData
        {
            return (T)obj.ObjectData;
        }

        /// <summary>
        /// Pushes the panel's Scale onto every conveyor; no other control type receives it here.
        /// </summary>
        public void UpdateScaling()
        {
            if (conveyors != null)
            {
                foreach (ConveyorControl conveyor in conveyors)
                {
                    conveyor.Scale = Scale;
                }
            }
        }

        #endregion Helper methods & properties

        #region Public interfaces

        public IWordwallGame Game { get; set; }

        public IWordwallView View { protected get; set; }

        public ISoundManager SoundManager { get; set; }

        public IEnumerable<LabelControl> Labels { get { return labels; } }

        public IEnumerable<TileControl> Tiles { get { return tiles; } }

        public IEnumerable<PlaceControl> Places { get { return places; } }

        public IEnumerable<ImageControl> Images { get { return images; } }

        public IEnumerable<ConveyorControl> Conveyors { get { return conveyors; } }

        public IEnumerable<StaticControl> Statics { get { return statics; } }

        public IEnumerable<ScaleControl> Scales { get { return scales; } }

        public IEnumerable<BarControl> Bars { get { return bars; } }

        public IEnumerable<PieControl> Pies { get { return pies; } }

        public IEnumerable<CheckControl> Checks { get { return checks; } }

        public IEnumerable<SpokeControl> Spokes { get { return spokes; } }

        public IEnumerable<ChipBayControl> ChipBays { get { return chipbays; } }

        public IEnumerable<ObjectControl> Objects { get { return objects; } }

        /// <summary>
        /// Valid means non-empty with a finite width; the height is not tested beyond emptiness.
        /// </summary>
        protected bool IsTileSizeValid
        {
            get
            {
                return !tileSize.IsEmpty && !double.IsNaN(tileSize.Width) &&
                       !double.IsPositiveInfinity(tileSize.Width) && !double.IsNegativeInfinity(tileSize.Width);
            }
        }

        #endregion Public interfaces

        #region TargetControl / OnPanelEvent functionality

        /// <summary>
        /// Width over height that TrySplitLayouts aims for. ForceLayoutMeasurement sets it from the
        /// layout size.
        /// </summary>
        public double ScreenAspectRatio { get; set; }

        public PositionPanel AdornerPanel { get; set; }

        public ChipPanel ChipPanel { get; set; }

        /// <summary>
        /// Base pass that hands out targets type by type, places first and statics last. Each base
        /// TargetControl hides the control; subclasses override them to position controls. The
        /// guard stops it running before InitializeLayout has set the sizes the overrides read,
        /// which would otherwise give NaN positions.
        /// </summary>
        protected virtual void TargetControls()
        {
            // Return if layout methods haven't been called yet to avoid NaNs
            if (!isLayoutInitialized)
                return;

            foreach (PlaceControl obj in places)
                TargetControl(obj);

            foreach (TileControl obj in tiles)
                TargetControl(obj);

            foreach (LabelControl obj in labels)
                TargetControl(obj);

            foreach (ChipBayControl obj in chipbays)
                TargetControl(obj);

            foreach (ImageControl obj in images)
                TargetControl(obj);

            foreach (SpokeControl obj in spokes)
                TargetControl(obj);

            foreach (BarControl obj in bars)
                TargetControl(obj);

            foreach (PieControl obj in pies)
                TargetControl(obj);

            foreach (CheckControl obj in checks)
                TargetControl(obj);

            foreach (ScaleControl obj in scales)
                TargetControl(obj);

            foreach (ConveyorControl obj in conveyors)
                TargetControl(obj);

            foreach (StaticControl obj in statics)
                TargetControl(obj);
        }

        /// <summary>
        /// Base version always succeeds. OnPanelEventTryArrange returns this result for tiles.
        /// </summary>
        protected virtual bool TryTargetControl(TileControl obj)
        {
            TargetControl(obj);
            return true;
        }

        protected virtual void TargetControl(TileControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(LabelControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(PlaceControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(ImageControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(PieControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(ConveyorControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(SpokeControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(BarControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(CheckControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(ScaleControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        protected virtual void TargetControl(StaticControl obj)
        {
            obj.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Left bays sit at the origin, right bays against the right edge. Worked example: a
        /// panelSize width of 800 and a chipPanelWidth of 70 put a right bay at x 730.
        /// </summary>
        protected virtual void TargetControl(ChipBayControl bay)
        {
            if (GetData(bay).IsLeft)
            {
                bay.TargetPosition = new Point(0, 0);
            }
            else
            {
                bay.TargetPosition = new Point(panelSize.Width - chipPanelWidth, 0);
            }
        }

        #endregion TargetControl / OnPanelEvent functionality

        #region OnPanelEvent interface methods

        /// <summary>
        /// Instant snaps controls to their new targets; any other mode only retargets them, leaving
        /// the movement to the tile engine and later arranges.
        /// </summary>
        public void OnPanelEventArrange(AnimationEnum animationMode)
        {
            if (animationMode == AnimationEnum.Instant)
            {
                ArrangeWithoutAnimation();
            }
            else
            {
                ArrangeAnimation();
            }
        }

        /// <summary>
        /// Order matters: current objects leave at once, tileSize is emptied so the next measure
        /// recomputes it from the new page's tiles, the page is built, then everything appears
        /// instantly and silently.
        /// </summary>
        public void OnPanelEventPage(int pageIndex)
        {
            SequenceObjectsInstantDisappear(true, true);
            tileSize = Size.Empty;
            TemplateBuilder.BuildPage(pageIndex);
            OnPanelEventAppear(AnimationEnum.Instant, true, true, PlaySoundEnum.Silent);
        }

        /// <summary>
        /// Only tiles can be retargeted one by one; every other control returns false without a
        /// call.
        /// </summary>
        public bool OnPanelEventTryArrange(ObjectControl obj)
        {
            return obj is TileControl && TryTargetControl(obj as TileControl);
        }

        #endregion OnPanelEvent interface methods

        #region Helper methods for implementing OnPanelEvent methods

        /// <summary>
        /// Instant mode shows everything at once, then waits for templates before invalidating
        /// again; sequenceDirection and customAction are unused there. Animated mode moves every
        /// non-tile, non-spoke control together, then plays tiles and spokes group by group through
        /// SequenceTileAction.
        /// </summary>
        protected void SequenceObjectsAppear(SequenceDirectionEnum sequenceDirection, AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode, Func<ObjectData, double> customAction = null)
        {
            if (animationMode == AnimationEnum.Instant)
            {
                SequenceObjectsInstantAppear(includeTiles, includeNonTiles);
                InvalidateWhenAllChildrenLoaded();
            }
            else
            {
                if (includeNonTiles)
                {
                    SequenceNonTilesAppear();
                }

                if (includeTiles)
                {
                    SequenceTileAction(SequenceActionEnum.Appear, sequenceDirection, soundMode, customAction: customAction);
                }
            }
        }

        /// <summary>
        /// Shows objects with no animation. includeTilesAndSpokes governs tiles and spokes,
        /// includeOthers every other ObjectControl. Eliminated tiles are sent off screen instead of
        /// being shown.
        /// </summary>
        protected void SequenceObjectsInstantAppear(bool includeTilesAndSpokes, bool includeOthers)
        {
            Invalidate();

            foreach (UIElement child in Children)
            {
                ObjectControl obj = child as ObjectControl;

                if (obj != null)
                {
                    if (includeTilesAndSpokes)
                    {
                        if (obj is TileControl)
                        {
                            TileControl tile = obj as TileControl;

                            if (!tile.IsEliminated)
                            {
                                // The instant flip is chosen from the tile's FaceShown: Front
                                // raises InstantFlipToBackEvent, any other face
                                // InstantFlipToFrontEvent.
                                tile.SafeRaiseEvent(tile.FaceShown == FaceEnum.Front ? TileControl.InstantFlipToBackEvent : TileControl.InstantFlipToFrontEvent);
                                tile.SafeRaiseEvent(PositionControl.InstantAppearOnScreenEvent);
                            }
                            else
                            {
                                // Although the tile is eliminated, we still
                                // need to move it off screen so it doesn't
                                // trigger mouse hovers
                                tile.SafeRaiseEvent(PositionControl.InstantDisappearOffScreenEvent);
                            }
                        }

                        if (obj is SpokeControl)
                        {
                            SpokeControl spoke = obj as SpokeControl;
                            spoke.SafeRaiseEvent(PositionControl.InstantAppearOnScreenEvent);
                        }
                    }

                    // Excluding tiles and spoke objects by detter safe when we add objects to the panel
                    bool isNot = !(obj is TileControl || obj is SpokeControl);
                    // Controls that are neither tiles nor spokes are shown only when includeOthers
                    // is true.
                    if (isNot)
                    {
                        if (includeOthers)
                        {
                            obj.SafeRaiseEvent(PositionControl.InstantAppearOnScreenEvent);
                        }
                    }
                }
            }

            // Invalidating again after the events clears the layout flag and requests measure and
            // arrange once more, so the shown controls are laid out with the panel.
            Invalidate();
        }

        /// <summary>
        /// Hides objects with no animation. Unlike the appear methods, spokes count as non-tiles
        /// here, so includeNonTiles governs them. Eliminated tiles raise nothing.
        /// </summary>
        protected void SequenceObjectsInstantDisappear(bool includeTiles, bool includeNonTiles)
        {
            Invalidate();

            foreach (UIElement child in Children)
            {
                ObjectControl obj = child as ObjectControl;

                if (obj != null)
                {
                    if (obj is TileControl)
                    {
                        if (includeTiles)
                        {
                            TileControl tile = obj as TileControl;

                            if (!tile.IsEliminated)
                            {
                                tile.SafeRaiseEvent(PositionControl.InstantDisappearOffScreenEvent);
                            }
                        }
                    }

                    if (obj != null && !(obj is TileControl))
                    {
                        if (includeNonTiles)
                        {
                            obj.SafeRaiseEvent(PositionControl.InstantDisappearOffScreenEvent);
                        }
                    }
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Animated appearance of every ObjectControl except tiles and spokes, all at once,
        /// followed by an Invalidate.
        /// </summary>
        protected void SequenceNonTilesAppear()
        {
            foreach (UIElement child in Children)
            {
                ObjectControl obj = child as ObjectControl;

                if (obj != null)
                {
                    bool isNot = !(obj is TileControl || obj is SpokeControl); // Excluding tiles and spoke objects by detter safe when we add objects to the panel
                    if (isNot)
                    {
                        obj.SafeRaiseEvent(PositionControl.AppearOnScreenEvent);
                    }
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Animated removal of every non-tile, spokes included. No Invalidate is requested here.
        /// </summary>
        protected void SequenceNonTilesDisappear()
        {
            foreach (UIElement child in Children)
            {
                ObjectControl obj = child as ObjectControl;

                if (obj != null)
                {
                    if (!(obj is MILATOR.Wordwall.View.Play.Controls.TileControl))
                    {
                        obj.SafeRaiseEvent(PositionControl.DisappearOffScreenEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Plays an action over non-eliminated tiles and all spokes as a timed series of groups.
        /// Candidates are collected in Children order, compound directions are resolved, then each
        /// pass takes the controls sharing the lowest rank as the next group until none remain. One
        /// group fires per timer tick, with an optional panned sound.
        /// </summary>
        protected void SequenceTileAction(SequenceActionEnum action, SequenceDirectionEnum direction, PlaySoundEnum soundMode, int millisecondInterval = 0, Func<MILATOR.Wordwall.Core.ObjectDatas.ObjectData, double> customAction = null)
        {
            sequenceTileLists = new List<List<ObjectControl>>();
            sequencePlaySounds = soundMode;
            List<ObjectControl> remainingControls = new List<ObjectControl>();

            // Work out a viable list of tiles to use
            foreach (UIElement child in Children)
            {
                var tile = child as MILATOR.Wordwall.View.Play.Controls.TileControl;

                if (tile != null && !tile.IsEliminated)
                {
                    remainingControls.Add(tile);
                }

                var spoke = child as SpokeControl;

                if (spoke != null)
                {
                    remainingControls.Add(spoke);
                }
            }

            // Work out what sequencing mode to use
            if (direction == SequenceDirectionEnum.ScanHorizontalOrSweepVertical)
            {
                // The choice counts the tiles list, eliminated tiles included: 21 or more tiles
                // sweep vertically, 20 or fewer scan horizontally.
                direction = tiles.Count > 20 ? SequenceDirectionEnum.SweepVertical : SequenceDirectionEnum.ScanHorizontal;
            }

            if (direction == SequenceDirectionEnum.ScanVerticalOrSweepHorizontal)
            {
                direction = tiles.Count > 20 ? SequenceDirectionEnum.SweepHorizontal : SequenceDirectionEnum.ScanVertical;
            }

            // Begin sorting into groups of groups
            List<ObjectControl> currentControls;
            // Ends when a pass finds nothing, which happens only when remainingControls is empty,
            // since the first remaining control always starts a group. Each pass therefore removes
            // at least one control, so the loop terminates.
            while (true)
            {
                currentControls = new List<ObjectControl>();

                // Which comparison method should we use?
                double objectRank = Double.PositiveInfinity;
                double lowestRank = Double.PositiveInfinity;

                int i = 0;

                foreach (ObjectControl remainingControl in remainingControls)
                {
                    switch (direction)
                    {
                        // ScanOrdered ranks by list position, and the counter starts at zero on
                        // every pass, so the first remaining control always wins alone and groups
                        // come out one control at a time in Children order.
                        case SequenceDirectionEnum.ScanOrdered:
                            objectRank = i++;
                            break;

                        case SequenceDirectionEnum.ScanHorizontal:
                            // The column weighs 1000 times the row. For example, (100, 50) ranks
                            // 100050 and (100, 60) ranks 100060, so a column plays top to bottom
                            // before the next column starts. Only exact rank ties share a group.
                            objectRank = remainingControl.TargetPosition.X * 1000 + remainingControl.TargetPosition.Y;
                            break;

                        case SequenceDirectionEnum.SweepHorizontal:
                            // Sweeps group every control with exactly the same X; Together puts
                            // all candidates in one group.
                            objectRank = remainingControl.TargetPosition.X;
                            break;

                        case SequenceDirectionEnum.ScanVertical:
                            objectRank = remainingControl.TargetPosition.Y * 1000 + remainingControl.TargetPosition.X;
                            break;

                        case SequenceDirectionEnum.SweepVertical:
                            objectRank = remainingControl.TargetPosition.Y;
                            break;

                        case SequenceDirectionEnum.Together:
                            objectRank = 0;
                            break;

                        case SequenceDirectionEnum.Custom:
                            // customAction must be non-null for Custom; it receives each control's
                            // ObjectData.
                            objectRank = customAction(remainingControl.ObjectData);
                            break;
                    }

                    // The first control always opens the group. A lower rank restarts the group
                    // and an equal rank joins it. A NaN rank never wins or ties, so such a control
                    // waits until it is first in the remaining list and then forms a group alone.
                    if (currentControls.Count == 0)
                    {
                        currentControls.Add(remainingControl);
                        lowestRank = objectRank;
                    }
                    else if (objectRank < lowestRank)
                    {
                        lowestRank = objectRank;
                        currentControls.Clear();
                        currentControls.Add(remainingControl);
                    }
                    else if (objectRank == lowestRank)
                    {
                        currentControls.Add(remainingControl);
                    }

                    i++;
                }

                if (currentControls.Count == 0)
                    break;

                sequenceTileLists.Add(currentControls);

                // Update the master list
                foreach (ObjectControl currentItem in currentControls)
                {
                    remainingControls.Remove(currentItem);
                }
            }

            // With no interval given, fewer than 20 groups tick every 200 ms. Otherwise the whole
            // sequence is spread over about 4 seconds: 40 groups gives 4000 / 40 = 100 ms each.
            if (millisecondInterval == 0)
            {
                if (sequenceTileLists.Count < 20)
                {
                    millisecondInterval = 200;
                }
                else
                {
                    millisecondInterval = 4000 / sequenceTileLists.Count;
                }
            }

            // Create a thread to manager this rendering method
            ThreadManager manager = new ThreadManager(ThreadEnum.DispatchToMain, millisecondInterval, sequenceTileLists.Count);

            // Execute each tile using a repetitive timer, must always run on UI thread
            manager.Execute = (object sender, ThreadEventArgs e) =>
            {
                // The callback reads the shared sequenceTileLists field, so an index outside the
                // current list is ignored.
                if (e.Index < 0 || e.Index >= sequenceTileLists.Count)
                    return;

                if (sequencePlaySounds == PlaySoundEnum.Play && SoundManager != null)
                {
                    // Spreads the pan evenly by group: with 4 groups, the values are 0.125, 0.375,
                    // 0.625 and 0.875.
                    float pan = (e.Index + 0.5f) / sequenceTileLists.Count;

                    switch (action)
                    {
                        case SequenceActionEnum.Flip:

                            SoundManager.Play(SoundEnum.TileFlip, 1, pan);
                            break;

                        case SequenceActionEnum.Appear:

                            SoundManager.Play(SoundEnum.TileAppear, 1, pan);
                            break;

                        case SequenceActionEnum.Disappear:

                            SoundManager.Play(SoundEnum.TileEliminate, 1, pan);
                            break;
                    }
                }

                // Every control in the group gets the same action on the same tick.
                List<ObjectControl> controls = sequenceTileLists[e.Index];

                foreach (ObjectControl obj in controls)
                {
                    switch (action)
                    {
                        // View must be set for Appear, since each object is brought to the front
                        // through it before appearing.
                        case SequenceActionEnum.Appear:
                            // Bring tiles to the front so shadows line up nicely
                            View.OnObjectEventBringToFront(obj.ObjectData);

                            if (obj is TileControl)
                            {
                                TileControl tile = (TileControl)obj;
                                tile.SafeRaiseEvent(tile.FaceShown == FaceEnum.Front ? TileControl.InstantFlipToBackEvent : TileControl.InstantFlipToFrontEvent);
                            }

                            obj.SafeRaiseEvent(PositionControl.AppearOnScreenEvent);
                            break;

                        case SequenceActionEnum.Disappear:
                            obj.SafeRaiseEvent(PositionControl.DisappearOffScreenEvent);
                            break;

                        case SequenceActionEnum.Flip:
                            // Only tiles whose shown face differs from the face in their data
                            // flip. FaceShown is updated first, and the animated flip event is
                            // then chosen from the new face.
                            if (obj is TileControl)
                            {
                                TileControl tile = (TileControl)obj;

                                if (tile.FaceShown != ((MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData)tile.ObjectData).FaceShown)
                                {
                                    tile.FaceShown = ((MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData)tile.ObjectData).FaceShown;
                                    tile.SafeRaiseEvent(tile.FaceShown == FaceEnum.Front ? TileControl.FlipToBackEvent : TileControl.FlipToFrontEvent);
                                }
                            }
                            break;
                    }
                }
            };

            manager.Start();
        }

        #endregion Helper methods for implementing OnPanelEvent methods

        #region Layout

        public Theme AppliedTheme { get; set; }

        /// <summary>
        /// Every child must be an ObjectControl, or the typed foreach throws InvalidCastException.
        /// While any styled child still lacks its template, it returns Size.Empty and relies on
        /// InvalidateWhenAllChildrenLoaded to invalidate once all templates are in.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (Children.Count == 0)
                return Size.Empty;

            // Before measuring, wait for all children (style) to load, so that their width and heigth are available.

            foreach (ObjectControl obj in Children)
            {
                if (!obj.IsTemplateApplied && obj.Style != null)
                {
                    InvalidateWhenAllChildrenLoaded(); // wait for all children (style) to load
                    Size dummy = Size.Empty;
                    return dummy; // and relayout
                }
            }

            // Frist setup because sometimes we need all UIElements
            foreach (UIElement child in Children)
            {
                // Every tile is measured here. Only the first one that yields a valid size sets
                // tileSize, because later ones see IsTileSizeValid already true.
                if (child is TileControl)
                {
                    TileControl control = (TileControl)child;

                    // Need to allow NaNs here for tiles with width set in plain text (IsFaceWidthSet)
                    // or we will default to 100330px high with crazy text wrapping
                    if (!control.IsFaceWidthSet && !(child is SegmentTileControl) && control.Shape != TileShapeEnum.ContentDefined)
                    {
                        // force a measure on the scale X/Y and size X/Y so we get a good tile size
                        control.ForceMeasure(double.PositiveInfinity, true, Double.PositiveInfinity, true);

                        if (!IsTileSizeValid)
                        {
                            tileSize = new Size(control.Width, control.Height);
                        }
                    }
                    else
                    {
                        // Fixed-width, segment and content-defined tiles are measured with
                        // unlimited space, and their DesiredSize is used as the tile size.
                        child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                        if (!IsTileSizeValid)
                        {
                            tileSize = child.DesiredSize;
                        }
                    }
                }
            }

            // Attempt to set to default size if we don't have a meausrement here
            // Note: This will be overwritten if we *do* have a tile on the panel calculated below
            if (!IsTileSizeValid)
            {
                // Fallback when no tile gave a valid size, for example on a panel without tiles:
                // the builder's square tile size.
                tileSize = ObjectBuilder.GetTileSize(TileShapeEnum.Square);
            }

            // Other controls
            if (isLayoutInitialized)
            {
                // Already laid out: only non-tiles are re-measured, and targets are left as they
                // are.
                foreach (UIElement child in Children)
                {
                    if (!(child is TileControl))
                    {
                        child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    }
                }
            }
            else
            {
                // Subclass layout first, then the chip area widens the panel; the flag is set
                // before TargetControls, which returns early while it is false.
                InitializeLayout();
                InitializeChipAreaLayout();

                isLayoutInitialized = true;

                // Process all the other controls
                foreach (UIElement child in Children)
                {
                    // Places without an explicit width or height take the tile size, so empty drop
                    // areas match the tiles.
                    if (child is PlaceControl)
                    {
                        PlaceControl place = (PlaceControl)child;

                        if (double.IsNaN(place.Width))
                            place.Width = tileSize.Width;

                        if (double.IsNaN(place.Height))
                            place.Height = tileSize.Height;
                    }

                    // Tiles are special, all but they don't depend on TileSize
                    if (!(child is TileControl))
                    {
                        child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    }
                }

                // Targets are handed out before each object's Initialize runs.
                TargetControls();

                foreach (ObjectControl obj in Objects)
                {
                    obj.Initialize();
                }

                // First time layout? Send a start complete event
                if (isStartCompleteSent == false)
                {
                    isStartCompleteSent = true;
                    Game.OnThemeEventStartComplete();
                }
            }

            return panelSize;
        }

        /// <summary>
        /// Bubble-sorts children by IntrinsicZOrder, then ZOrder, swapping adjacent pairs until a
        /// pass makes no swap. Children is rebuilt only when a swap happened, and equal keys keep
        /// their relative order.
        /// </summary>
        public void ApplyZOrder()
        {
            if (Children.Count < 2)
                return;

            bool requiresReorder = false;

            List<ObjectControl> children = Children.Cast<ObjectControl>().ToList();
            int i, c = children.Count - 1;

            bool continueSort;

            do
            {
                continueSort = false;
                for (i = 0; i < c; i++)
                {
                    ObjectControl current = children[i];
                    ObjectControl next = children[i + 1];

                    if (current != null && next != null && (current.IntrinsicZOrder > next.IntrinsicZOrder || (current.IntrinsicZOrder == next.IntrinsicZOrder && current.ZOrder > next.ZOrder)))
                    {
                        requiresReorder = true;

                        // Removing index i twice takes out current and next; inserting current and
                        // then next at i leaves next before current, a swap.
                        children.RemoveAt(i);
                        children.RemoveAt(i);

                        children.Insert(i, current);
                        children.Insert(i, next);

                        continueSort = true;
                    }
                }
            }
            while (continueSort == true);

            if (!requiresReorder)
                return;

            Children.Clear();

            foreach (ObjectControl child in children)
                Children.Add(child);
        }

        #endregion Layout

        #region Scaling

        public virtual double ScreenMargin
        {
            get { return 64; }
        }

        public virtual bool IsZoomLimited
        {
            get { return false; }
        }

        #endregion Scaling

        #region Adding / Removing

        /// <summary>
        /// Registers the control with the engine, the combined list and each matching type list. It
        /// then inserts the control before the first child with a higher IntrinsicZOrder, so equal
        /// orders go after existing ones: with orders [0, 0, 2], a new 1 goes to index 2. Clearing
        /// isLayoutInitialized makes the next measure lay everything out again.
        /// </summary>
        public void AddObject(ObjectControl obj)
        {
            if (tileEngine.Objects == null)
            {
                tileEngine.Objects = new List<ObjectControl>();
            }

            // The engine list is locked around the change, the same lock RemoveObject takes.
            lock (tileEngine.Objects)
            {
                tileEngine.Objects.Add(obj);
            }

            objects.Add(obj);

            if (obj is TileControl)
            {
                tiles.Add((TileControl)obj);
            }

            if (obj is LabelControl)
            {
                labels.Add((LabelControl)obj);
            }

            if (obj is PlaceControl)
            {
                places.Add((PlaceControl)obj);
            }

            if (obj is ImageControl)
            {
                images.Add((ImageControl)obj);
            }

            if (obj is ConveyorControl)
            {
                conveyors.Add((ConveyorControl)obj);
            }

            if (obj is StaticControl)
            {
                statics.Add((StaticControl)obj);
            }

            if (obj is BarControl)
            {
                bars.Add((BarControl)obj);
            }

            if (obj is PieControl)
            {
                pies.Add((PieControl)obj);
            }

            if (obj is ScaleControl)
            {
                scales.Add((ScaleControl)obj);
            }

            if (obj is CheckControl)
            {
                checks.Add((CheckControl)obj);
            }

            if (obj is ChipBayControl)
            {
                chipbays.Add((ChipBayControl)obj);
            }

            if (obj is SpokeControl)
            {
                spokes.Add((SpokeControl)obj);
            }

            int index = 0;
            int insertIndex = -1;
            foreach (ObjectControl o in Children)
            {
                if (o.IntrinsicZOrder > obj.IntrinsicZOrder)
                {
                    insertIndex = index;
                    break;
                }

                index++;
            }

            if (insertIndex == -1)
            {
                Children.Add(obj);
            }
            else
            {
                Children.Insert(insertIndex, obj);
            }

            isLayoutInitialized = false;
        }

        /// <summary>
        /// Unregisters the control from its type lists, calls the matching RemoveControl hook, then
        /// removes it from the engine and combined lists. Children keeps the control either until
        /// this call or until a ThreadManager, set to run once at a 1000 ms interval, removes it on
        /// the main thread.
        /// </summary>
        public void RemoveObject(ObjectControl obj, bool removeImmediately)
        {
            if (obj is TileControl)
            {
                lock (tiles)
                {
                    tiles.Remove((TileControl)obj);
                }

                RemoveControl((TileControl)obj);
            }

            if (obj is LabelControl)
            {
                lock (labels)
                {
                    labels.Remove((LabelControl)obj);
                }

                RemoveControl((LabelControl)obj);
            }

            if (obj is PlaceControl)
            {
                lock (places)
                {
                    places.Remove((PlaceControl)obj);
                }

                RemoveControl((PlaceControl)obj);
            }

            if (obj is ImageControl)
            {
                lock (images)
                {
                    images.Remove((ImageControl)obj);
                }

                RemoveControl((ImageControl)obj);
            }

            if (obj is StaticControl)
            {
                lock (statics)
                {
                    statics.Remove((StaticControl)obj);
                }

                RemoveControl((StaticControl)obj);
            }

            if (obj is BarControl)
            {
                lock (bars)
                {
                    bars.Remove((BarControl)obj);
                }

                RemoveControl((BarControl)obj);
            }

            if (obj is PieControl)
            {
                lock (pies)
                {
                    pies.Remove((PieControl)obj);
                }

                RemoveControl((PieControl)obj);
            }

            if (obj is ScaleControl)
            {
                lock (scales)
                {
                    scales.Remove((ScaleControl)obj);
                }

                RemoveControl((ScaleControl)obj);
            }

            if (obj is CheckControl)
            {
                lock (checks)
                {
                    checks.Remove((CheckControl)obj);
                }

                RemoveControl((CheckControl)obj);
            }

            if (obj is SpokeControl)
            {
                lock (spokes)
                {
                    spokes.Remove((SpokeControl)obj);
                }

                RemoveControl((SpokeControl)obj);
            }

            if (obj is ConveyorControl)
            {
                lock (conveyors)
                {
                    conveyors.Remove((ConveyorControl)obj);
                }

                RemoveControl((ConveyorControl)obj);
            }

            if (obj is ChipBayControl)
            {
                lock (chipbays)
                {
                    chipbays.Remove((ChipBayControl)obj);
                }

                RemoveControl((ChipBayControl)obj);
            }

            lock (tileEngine.Objects)
            {
                tileEngine.Objects.Remove(obj);
            }

            lock (objects)
            {
                objects.Remove(obj);
            }

            // Layout is marked stale only when the child actually leaves Children, in both
            // branches.
            if (removeImmediately)
            {
                isLayoutInitialized = false;
                Children.Remove(obj);
            }
            else
            {
                ThreadManager manager = new ThreadManager(MILATOR.Wordwall.View.Toolbox.Threading.ThreadEnum.DispatchToMain, 1000, 1);

                manager.Execute = (object s, ThreadEventArgs e) =>
                {
                    isLayoutInitialized = false;
                    Children.Remove(obj);
                };

                manager.Start();
            }
        }

        /// <summary>
        /// Hooks for subclasses, empty here. Each runs after the control has left its type list but
        /// while it is still in the engine and combined lists and in Children.
        /// </summary>
        protected virtual void RemoveControl(TileControl tile)
        {
        }

        protected virtual void RemoveControl(LabelControl label)
        {
        }

        protected virtual void RemoveControl(PlaceControl place)
        {
        }

        protected virtual void RemoveControl(ConveyorControl place)
        {
        }

        protected virtual void RemoveControl(ImageControl place)
        {
        }

        protected virtual void RemoveControl(StaticControl place)
        {
        }

        protected virtual void RemoveControl(BarControl place)
        {
        }

        protected virtual void RemoveControl(ScaleControl place)
        {
        }

        protected virtual void RemoveControl(CheckControl place)
        {
        }

        protected virtual void RemoveControl(ChipBayControl chipbay)
        {
        }

        protected virtual void RemoveControl(SpokeControl spoke)
        {
        }

        protected virtual void RemoveControl(PieControl pie)
        {
        }

        #endregion Adding / Removing

        #region Split

        /// <summary>
        /// Column of a tile index in the split grid: with 4 tiles per column, index 9 is in column
        /// 2. The zero guard avoids dividing before a split has been calculated.
        /// </summary>
        protected int GetSplitX(int index)
        {
            if (splitTilesPerColumn == 0)
                return 0;

            return index / splitTilesPerColumn;
        }

        /// <summary>
        /// Row within the column: with 4 tiles per column, index 9 is row 1.
        /// </summary>
        protected int GetSplitY(int index)
        {
            if (splitTilesPerColumn == 0)
                return 0;

            return index % splitTilesPerColumn;
        }

        /// <summary>
        /// Calls the delegate at split - 1, so split 1 uses the first delegate. With no delegates
        /// and no override, it throws NotImplementedException.
        /// </summary>
        protected virtual bool TrySplitLayout(int split)
        {
            if (trySplitLayoutMethods != null)
                return trySplitLayoutMethods[split - 1]();

            throw new NotImplementedException();
        }

        /// <summary>
        /// The width of the image's picture over its height; 4:3 when it has no picture.
        /// </summary>
        protected double GetAspectRatio(ImageControl image)
        {
            System.Windows.Media.ImageSource source = image != null ? image.ImageContent : null;
            // A zero height also takes the 4:3 fallback, which keeps the division finite.
            if (source == null || source.Height == 0)
                return 4d / 3d;

            return source.Width / source.Height;
        }

        /// <summary>
        /// Tiles per column for a split, rounded up and at least 1. For example, 10 tiles over 3
        /// columns gives (10 + 2) / 3 = 4, so the columns hold 4, 4 and 2. split must be at least
        /// 1.
        /// </summary>
        protected virtual void CalculateSplitTilesPerColumn(int split)
        {
            int allTiles = tiles.Count;

            if (allTiles == 0 && checks.Count != 0)
                allTiles = checks.Count; //If it is multiple choice then base it off the number of checks

            splitTilesPerColumn = Math.Max((allTiles + (split - 1)) / split, 1);
        }

        /// <summary>
        /// Tries one split per delegate, from 1 to the delegate count, without the early stop, then
        /// clears the delegates.
        /// </summary>
        protected void TrySplitLayouts(params Func<bool>[] trySplitLayoutMethods)
        {
            this.trySplitLayoutMethods = trySplitLayoutMethods;
            TrySplitLayouts(trySplitLayoutMethods.Length);
            this.trySplitLayoutMethods = null;
        }

        /// <summary>
        /// Tries 1 to maximumAutoSplits columns and stops early once the fit stops improving.
        /// </summary>
        protected void TrySplitLayouts()
        {
            TrySplitLayouts(maximumAutoSplits, true);
        }

        protected void TrySplitLayouts(int maxSplits, bool stopAfterWorseningFit = false)
        {
            TrySplitLayouts(1, maxSplits, stopAfterWorseningFit);
        }

        /// <summary>
        /// For each split, computes tiles per column, asks TrySplitLayout whether it fits, then
        /// scores fits by how far their aspect ratio is from ScreenAspectRatio. Ties keep the lower
        /// split because only a strictly smaller difference wins.
        /// </summary>
        protected void TrySplitLayouts(int minSplits, int maxSplits, bool stopAfterWorseningFit = false)
        {
            // Allow no splits
            if (minSplits < 1)
            {
                minSplits = 1;
            }

            // Try a bunch of split layouts (by tile column count), and pick the one that best matches aspect ratio
            double bestScreenRatioDif = Double.PositiveInfinity;
            bool fitFound = false;

            for (int currentSplit = minSplits; currentSplit <= maxSplits; currentSplit++)
            {
                CalculateSplitTilesPerColumn(currentSplit);
                bool thisFit = TrySplitLayout(currentSplit);

                if (thisFit)
                {
                    fitFound = true;
                    // Chip widths depend on the panelSize the layout attempt just set. Worked
                    // example: a width of 800 and a height of 600 give a chip offset of 120, so
                    // the ratio is (800 + 240) / 600 = 1.733, a difference of about 0.044 against
                    // 1.778.
                    CalculateChipPanelWidths();

                    double panelAspectRatio = (panelSize.Width + (2 * chipPanelOffset)) / panelSize.Height;
                    double currentScreenRatioDif = Math.Abs(panelAspectRatio - ScreenAspectRatio);

                    if (currentScreenRatioDif < bestScreenRatioDif)
                    {
                        // Choose this fit
                        bestScreenRatioDif = currentScreenRatioDif;
                        splitLayouts = currentSplit;
                    }
                    else if (stopAfterWorseningFit)
                    {
                        // Best fit is already found, don't go any further
                        break;
                    }
                }
                else
                {
                    if (fitFound && stopAfterWorseningFit == true)
                    {
                        // We've found a fit, but an additional column is no longer fitting.
                        // Given that more splitLayouts only means more columns, we can safely
                        // stop the loop here to increase performance.
                        break;
                    }
                }
            }

            // Are we using the final fit? Refit.
            if (splitLayouts != maxSplits)
            {
                // Panel state holds the last layout attempted, so the chosen split is laid out
                // again unless it is maxSplits, which is the last one tried when the loop runs to
                // its end.
                CalculateSplitTilesPerColumn(splitLayouts);
                TrySplitLayout(splitLayouts);
            }

            // Create labels for splits
            if (splitLayouts > 1)
            {
                CreateSplitLabels();
            }
        }

        /// <summary>
        /// Each label whose data implements ISplitLabelData gets one copy per extra column, splits
        /// 1 to splitLayouts - 1, built through ObjectBuilder and sized like its source label. It
        /// returns early if any such label already has a nonzero Split, so a repeated layout does
        /// not copy twice.
        /// </summary>
        private void CreateSplitLabels()
        {
            List<LabelControl> splittableLabels = labels.FindAll(
                delegate(LabelControl l) { return l.ObjectData is ISplitLabelData; });

            // Find a reference label to position by, by split-out columns - exit if we already have them loaded
            if (splittableLabels.Exists(
                delegate(LabelControl l) { return ((ISplitLabelData)l.ObjectData).Split != 0; }))
            {
                return;
            }

            List<ObjectData> splitLabelDatas = new List<ObjectData>();

            // Generate split controls
            int copiesPerLabel = splitLayouts - 1;
            foreach (LabelControl splittableLabel in splittableLabels)
            {
                for (int split = 1; split < splitLayouts; split++)
                {
                    LabelData splitLabel = ((ISplitLabelData)splittableLabel.ObjectData).GetSplitCopy(split);
                    splitLabelDatas.Add(splitLabel);
                }
            }

            // Add controls
            List<ObjectControl> splitControls = ObjectBuilder.CreateObjectsDuringGame(splitLabelDatas);
            int splitIndex = 0;

            foreach (ObjectControl splitControl in splitControls)
            {
                // Maps created controls back to their source labels, assuming they come back in
                // request order: with 2 labels and 3 splits, controls 0 and 1 copy label 0, and
                // controls 2 and 3 copy label 1.
                int labelIndex = splitIndex / copiesPerLabel;
                splitIndex++;

                LabelControl referenceSplittableLabel = splittableLabels[labelIndex];
                splitControl.Width = referenceSplittableLabel.Width;
                splitControl.Height = referenceSplittableLabel.Height;
            }
        }

        #endregion Split

        #region Layout methods

        /// <summary>
        /// Marks the layout stale, so the next measure reruns InitializeLayout and TargetControls,
        /// requests measure and arrange, and passes the invalidation to the chip panel.
        /// </summary>
        public void Invalidate()
        {
            isLayoutInitialized = false;
            InvalidateMeasure();
            InvalidateArrange();

            if (ChipPanel != null)
            {
                ChipPanel.Invalidate();
            }
        }

        /// <summary>
        /// All the per-type lists and the objects list are reset here.
        /// </summary>
        public void ClearObjects()
        {
            Children.Clear();

            tiles = new List<TileControl>();
            labels = new List<LabelControl>();
            places = new List<PlaceControl>();
            images = new List<ImageControl>();
            conveyors = new List<ConveyorControl>();
            statics = new List<StaticControl>();
            bars = new List<BarControl>();
            scales = new List<ScaleControl>();
            checks = new List<CheckControl>();
            pies = new List<PieControl>();
            spokes = new List<SpokeControl>();
            chipbays = new List<ChipBayControl>();
            objects = new List<ObjectControl>();

            // The engine gets a new empty list; tileSize, the start-complete flag and the split
            // state are left as they are.
            tileEngine.Objects = new List<ObjectControl>();

            // Resetting the tally lets the next InvalidateWhenAllChildrenLoaded start a fresh
            // count.
            loadedChildren = 0;
            tallyChildLoadedInProgress = false;
        }

        /// <summary>
        /// The equality test fires once per tally: when the last expected child reports, the tally
        /// ends and the panel invalidates.
        /// </summary>
        private void TallyChildLoaded()
        {
            loadedChildren++;

            if (loadedChildren == totalChildrenToLoad)
            {
                tallyChildLoadedInProgress = false;
                Invalidate();
            }
        }

        /// <summary>
        /// Counts children as their templates arrive and invalidates once all are in. Only one
        /// tally runs at a time, and later calls return until it finishes. Controls still waiting
        /// get their TemplateApplied delegate assigned, replacing any earlier one; ready controls
        /// count at once, so if every child is ready, Invalidate runs before this method returns.
        /// </summary>
        protected void InvalidateWhenAllChildrenLoaded()
        {
            if (tallyChildLoadedInProgress == true)
                return;

            tallyChildLoadedInProgress = true;

            loadedChildren = 0;
            int index = 0;

            totalChildrenToLoad = Children.Count;

            foreach (FrameworkElement obj in Children)
            {
                ObjectControl control = obj as ObjectControl;

                if (control != null)
                {
                    if (!control.IsTemplateApplied && control.Style != null)
                    {
                        control.TemplateApplied = delegate(object sender, EventArgs e)
                        {
                            TallyChildLoaded();
                        };
                    }
                    else
                    {
                        // Track children-loaded
                        TallyChildLoaded();
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// Places each control at its CurrentPosition, with its explicit size or, when either
        /// dimension is NaN, its DesiredSize. It always reports panelSize, whatever finalSize is.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Position all the controls.
            foreach (UIElement child in Children)
            {
                ObjectControl control = child as MILATOR.Wordwall.View.Play.Controls.ObjectControl;

                if (control != null)
                {
                    if (double.IsNaN(control.Width) || double.IsNaN(control.Height))
                    {
                        // Relative template elements (chips) need DesiredSize here or they are PositionControl.DefaultSize (25x25)
                        child.Arrange(new Rect(control.CurrentPosition, control.DesiredSize));
                    }
                    else
                    {
                        child.Arrange(new Rect(control.CurrentPosition, new Size(control.Width, control.Height)));
                    }
                }
            }

            return panelSize;
        }


        #endregion Layout methods

        #region Hit tests

        /// <summary>
        /// Lists the visible, non-eliminated controls under the drop item's centre, topmost child
        /// first, excluding the item itself. Edges do not count because the tests are strict. It
        /// returns null, not an empty list, when nothing is hit.
        /// </summary>
        public List<ObjectControl> FindDropOvers(ObjectControl dropItem)
        {
            // Loop objects in reverse order
            List<ObjectControl> controls = null;

            for (int i = Children.Count - 1; i >= 0; i--)
            {
                ObjectControl control = Children[i] as ObjectControl;

                if (control != null && control != dropItem && control.Visibility == Visibility.Visible)
                {
                    if (!(control is MILATOR.Wordwall.View.Play.Controls.TileControl) || !((MILATOR.Wordwall.View.Play.Controls.TileControl)control).IsEliminated)
                    {
                        // Centre of the dragged item: at (100, 100) with a size of 50 by 30, it is
                        // (125, 115).
                        Point bubbleOriginPoint = dropItem.CurrentPosition;
                        bubbleOriginPoint.X += dropItem.ActualWidth / 2;
                        bubbleOriginPoint.Y += dropItem.ActualHeight / 2;

                        if (bubbleOriginPoint.X > control.CurrentPosition.X)
                        {
                            if (bubbleOriginPoint.Y > control.CurrentPosition.Y)
                            {
                                if (bubbleOriginPoint.X < control.CurrentPosition.X + control.ActualWidth)
                                {
                                    if (bubbleOriginPoint.Y < control.CurrentPosition.Y + control.ActualHeight)
                                    {
                                        if (controls == null)
                                            controls = new List<ObjectControl>();

                                        controls.Add(control);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return controls;
        }

        /// <summary>
        /// Same hit test as above, for a given point and with no control excluded.
        /// </summary>
        public List<ObjectControl> FindDropOvers(Point point)
        {
            // Loop objects in reverse order
            List<ObjectControl> controls = null;

            for (int i = Children.Count - 1; i >= 0; i--)
            {
                ObjectControl control = Children[i] as ObjectControl;

                if (control != null && control.Visibility == Visibility.Visible)
                {
                    if (!(control is MILATOR.Wordwall.View.Play.Controls.TileControl) || !((MILATOR.Wordwall.View.Play.Controls.TileControl)control).IsEliminated)
                    {
                        if (point.X > control.CurrentPosition.X)
                        {
                            if (point.Y > control.CurrentPosition.Y)
                            {
                                if (point.X < control.CurrentPosition.X + control.ActualWidth)
                                {
                                    if (point.Y < control.CurrentPosition.Y + control.ActualHeight)
                                    {
                                        if (controls == null)
                                            controls = new List<ObjectControl>();

                                        controls.Add(control);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return controls;
        }

        /// <summary>
        /// Returns the topmost control of type T under the drop item's centre, or null. Unlike the
        /// list versions, it does not check Visibility.
        /// </summary>
        public T FindDropOver<T>(ObjectControl dropItem) where T : ObjectControl
        {
            // Loop objects in reverse order
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                ObjectControl control = Children[i] as ObjectControl;

                if (control != null && control != dropItem)
                {
                    if (!(control is MILATOR.Wordwall.View.Play.Controls.TileControl) || !((MILATOR.Wordwall.View.Play.Controls.TileControl)control).IsEliminated)
                    {
                        if (control is T)
                        {
                            Point bubbleOriginPoint = dropItem.CurrentPosition;
                            bubbleOriginPoint.X += dropItem.ActualWidth / 2;
                            bubbleOriginPoint.Y += dropItem.ActualHeight / 2;

                            if (bubbleOriginPoint.X > control.CurrentPosition.X)
                            {
                                if (bubbleOriginPoint.Y > control.CurrentPosition.Y)
                                {
                                    if (bubbleOriginPoint.X < control.CurrentPosition.X + control.ActualWidth)
                                    {
                                        if (bubbleOriginPoint.Y < control.CurrentPosition.Y + control.ActualHeight)
                                        {
                                            return control as T;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Failed to find a drop event
            return null;
        }

        #endregion Hit tests

        #region OnPanelEvent helper methods

        /// <summary>
        /// Without a valid tile size, targets cannot be computed, so it invalidates and lets the
        /// measure pass lay out. Otherwise it reorders, retargets, sets JumpToTarget on every
        /// object and asks for an arrange.
        /// </summary>
        public void ArrangeWithoutAnimation()
        {
            if (!IsTileSizeValid)
            {
                Invalidate();
                return;
            }

            ApplyZOrder();
            TargetControls();

            foreach (ObjectControl objectControl in objects)
            {
                objectControl.JumpToTarget = true;
            }

            InvalidateArrange();
        }

        /// <summary>
        /// Disposes only the tile engine.
        /// </summary>
        public void Dispose()
        {
            tileEngine.Dispose();
        }

        /// <summary>
        /// Called from the constructor before the engine is started; subclasses can override it to
        /// supply another engine. The default is seeded with the ObjectControl children present at
        /// that moment.
        /// </summary>
        protected virtual void CreateTileEngine()
        {
            tileEngine = new LinearTileEngine
            {
                Objects = Children.FindAll<ObjectControl>(),
                Speed = 0.05,
                Drag = 0.75,
                MinimumSpeed = 0.01,
                JumpThreshold = 1
            };
        }

        /// <summary>
        /// Reorders and retargets without requesting an arrange, leaving later arranges to other
        /// triggers such as the engine's InvalidationRequired handler.
        /// </summary>
        public void ArrangeAnimation()
        {
            ApplyZOrder();
            TargetControls();
        }

        private void CalculateChipPanelWidths()
        {
            if (chipbays.Count == 0 || ChipPanel == null || ChipPanel.IsAbsolutePosition == true)
            {
                chipPanelWidth = 0;
                chipPanelOffset = 0;
                return;
            }

            // Worked examples: a width of 600 gives (900 - 600) / 2 = 150 and an offset of 200; a
            // width of 800 gives 50, which is raised to 70, and an offset of 120. Any width above
            // 900 also gives 70.
            chipPanelWidth = Math.Max(70, (900 - panelSize.Width) / 2);
            chipPanelOffset = chipPanelWidth + chipPanelGutter;
        }

        /// <summary>
        /// Adds an offset to each side of whatever width InitializeLayout left, and makes every
        /// chip bay as wide as the chip panel and as tall as the panel.
        /// </summary>
        private void InitializeChipAreaLayout()
        {
            CalculateChipPanelWidths();

            panelSize.Width += chipPanelOffset * 2;

            foreach (ChipBayControl chipbayControl in chipbays)
            {
                chipbayControl.Width = chipPanelWidth;
                chipbayControl.Height = panelSize.Height;
            }
        }

        /// <summary>
        /// Runs the first-time layout path without a measure pass: size, aspect ratio,
        /// InitializeLayout, chip area, then targets. It neither measures children, calls
        /// Initialize nor sends the start-complete event. The flag is set before TargetControls
        /// because TargetControls returns early while it is false.
        /// </summary>
        public void ForceLayoutMeasurement(double layoutWidth, double layoutHeight)
        {
            //Until the Panel is attached to the visual tree with a real size we can't calculate the correct tileSize
            //so we have to do it ourselves. Set the Width and Heigth from the choosen layout
            Width = layoutWidth;
            Height = layoutHeight;

            //Set ScreenAspect. Notice that we don't call TrySplitLayouts(); in the
            //standard case since we already have layouts - only in the quickpad case.
            ScreenAspectRatio = layoutWidth / layoutHeight;
           
            //Setup
            InitializeLayout();
            InitializeChipAreaLayout();

            //We don't want this to be triggered set it with true
            isLayoutInitialized = true;

            //Relocate all object					
            TargetControls();
        }

        #endregion OnPanelEvent helper methods

        #region AdornerString

        /// <summary>
        /// Tiles get one centred swipe adorner that records the tile's shown face; the data's
        /// Control must be an ObjectControl. Any other data gets null.
        /// </summary>
        public virtual AdornerControl[] GetAdornerControls(ObjectData obj)
        {
            TileData tileObj = obj as TileData;

            if (tileObj != null)
            {
                return new AdornerControl[]
                {
                    new AdornerControl(AdornerOrientationEnum.Any, (ObjectControl)obj.Control, AdornerTypeEnum.Swipe, AdornerPositionEnum.Centre)
                    {
                        ParentFaceShown = tileObj.FaceShown
                    }
                };
            }

            return null;
        }

        #endregion AdornerString

        #region Enumerations

        /// <summary>
        /// The two compound values are resolved into a concrete direction in SequenceTileAction
        /// before ranking.
        /// </summary>
        public enum SequenceDirectionEnum
        {
            Together,		// Appear all at once
            ScanHorizontal,	// Diagonal sweep, left to right
            SweepHorizontal,// Vertical sweep, left to right
            ScanVertical,	// Diagonal sweep, up to down
            SweepVertical,	// Horizontal sweep, up to down
            ScanOrdered, // In the order they appear in the list not positional
            ScanHorizontalOrSweepVertical, // Choose Scan Horizontal or Sweep Vertical based on number of tiles.
            ScanVerticalOrSweepHorizontal,
            Custom // Use a delegate, so we can sort by value attached to a tile.
        }

        /// <summary>
        /// Selects both the sound and the event that SequenceTileAction applies to each group.
        /// </summary>
        public enum SequenceActionEnum
        {
            Flip,
            Appear,
            Disappear
        }

        #endregion
    }
}
