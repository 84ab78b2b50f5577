/*
 * Shows game tiles as small Viewboxes in a TileScroller. Depending on the constructor flags, the
 * player can drag tiles onto objects in an ObjectPanel, dismiss them by releasing at the toolbar's
 * bottom, or select them with a press. Add and Remove keep tiles and the scroller's children at
 * matching indices. During a drag the TileControl is lifted out of its Viewbox into DragPanel,
 * follows the mouse while also scrolling the row, and is put back into its box on release before
 * the game is told about the dismiss or drop. The control matches the play window's size and
 * follows its size changes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Panels;
using MILATOR.Wordwall.View.Toolbox.Image;
using System.Windows.Input;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Play.Panels.Object;
using VWordwall = MILATOR.Wordwall;

#endregion

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    public partial class TileToolbar : UserControl
    {
        #region Constants

        /// <summary>
        /// Circular tiles get this value as both width and height before the Viewbox scales them
        /// down.
        /// </summary>
        private const Double defaultTileWidth = 240;
        private const Double scale = 0.4;
        /// <summary>
        /// When dismissing is enabled, a release within this many pixels of the scroller's bottom
        /// edge counts as a dismiss.
        /// </summary>
        private const Double dismissThreshold = 16;
        #endregion

        #region Fields

        /// <summary>
        /// Runs parallel to Scroller.Children, so index i in both refers to the same tile.
        /// </summary>
        private readonly List<TileData> tiles = new ObservableList<TileData>();
        private readonly IWordwallGame game;
        private readonly Boolean isDraggable;
        private readonly Boolean isDismissable;
        private readonly Boolean isPositiveContrast;
        private readonly ObjectPanel objectPanel;
        /// <summary>
        /// Maps each tile control to the Viewbox that holds it, so a drag knows which box to empty
        /// and later refill.
        /// </summary>
        private readonly Dictionary<TileControl, Viewbox> boxDictionary;

        private Int32 index;
        private TileControl draggedTile;
        private Viewbox draggedBox;
        /// <summary>
        /// The press point inside the tile. It is subtracted from mouse positions so the grab point
        /// stays under the pointer.
        /// </summary>
        private Point positionWithinTile;

        #endregion

        #region Constructor

        public TileToolbar(IWordwallGame game, ObjectPanel objectPanel, Boolean isPositiveContrast, Boolean isDraggable, Boolean isDismissable)
        {
            InitializeComponent();

            this.isPositiveContrast = isPositiveContrast;
            this.isDraggable = isDraggable;
            this.isDismissable = isDismissable;
            this.boxDictionary = new Dictionary<TileControl, Viewbox>();

            this.DragPanel.Scale = scale;

            this.game = game;
            this.objectPanel = objectPanel;

            this.Scroller.InvalidateArrange();
            this.UpdateSize();

            // Keeps the toolbar the same size as the play window whenever that window resizes.
            VWordwall::Application.WordwallApp.ThePlayWindow.SizeChanged += (s, e) =>
                {
                    this.UpdateSize();
                };
        }

        private void UpdateSize()
        {
            this.Width = VWordwall::Application.WordwallApp.ThePlayWindow.ActualWidth;
            this.Height = VWordwall::Application.WordwallApp.ThePlayWindow.ActualHeight;

            this.DragPanel.Width = this.Width;
            this.DragPanel.Height = this.Height;

            this.ScrollerContainer.Width = this.Width;
        }

        #endregion

        #region API

        public void Add(TileData tile)
        {
            this.tiles.Add(tile);
            this.Scroller.Children.Add(CreateTile(tile));
        }

        public void Remove(TileData tile)
        {
            // Removes the tile from both lists at the same index. A tile that is not present is
            // ignored, and if a tile appears twice only the first entry is removed.
            Int32 i = this.tiles.IndexOf(tile);

            if (i != -1)
            {
                this.tiles.RemoveAt(i);
                this.Scroller.Children.RemoveAt(i);
            }
        }

        #endregion

        #region Events

        private Viewbox CreateTile(TileData tile)
        {
            TileControl button = new TileControl(tile);
            if (tile.Shape == TileShapeEnum.Circular) button.Width = button.Height = defaultTileWidth;

            // The box is fixed at 90 by 90, and UniformToFill scales the tile to fill it, cropping
            // any overflow.
            Viewbox box = new Viewbox { Width = 90, Height = 90, Stretch = Stretch.UniformToFill };
            box.CacheMode = new BitmapCache(1);
            box.Child = button;
            // The tile is put in its dragging state and receives the appear and drag-starting
            // events when it is created, before any press.
            button.IsDragging = true;
            
            ObjectBuilder.ApplyStyle(button);
            button.SafeRaiseEvent(TileControl.AppearOnScreenEvent);
            button.SafeRaiseEvent(TileControl.DragStartingEvent);

            // Draggable toolbars track press, move and release. Otherwise a press selects the tile
            // immediately.
            if (this.isDraggable)
            {
                button.PreviewMouseDown += OnButtonMouseDown;
                button.PreviewMouseUp += OnButtonMouseUp;
                button.PreviewMouseMove += OnButtonMouseMove;
            }
            else
            {
                button.PreviewMouseDown += OnButtonMouseClick;
            }

            this.boxDictionary[button] = box;

            return box;
        }

        private void OnButtonMouseMove(Object sender, MouseEventArgs e)
        {
            if (this.draggedTile != null)
            {
                Point pos = e.GetPosition(this.DragPanel);
                this.draggedTile.CurrentPosition = new Point(pos.X - this.positionWithinTile.X, pos.Y - this.positionWithinTile.Y);
                this.DragPanel.InvalidateArrange();
                
                Point p = e.GetPosition(this.Scroller);
                // While the pointer is below the scroller's top, the row keeps scrolling. Above
                // it, the scroll press ends and the row stops following.
                if (p.Y > 0)
                {
                    this.Scroller.Touch(p.X);
                }
                else
                {
                    this.Scroller.Touch(null);
                }
            }
        }

        private List<DragTarget> FindDragTargets(Point point)
        {
            // Each target gets the drop point relative to the object's CurrentPosition. A drop at
            // (150, 80) on an object at (100, 50) gives X 50 and Y 30.
            List<ObjectControl> dragovers = this.objectPanel.FindDropOvers(point);
            List<DragTarget> targets = new List<DragTarget>();

            if (dragovers != null)
            {
                foreach (ObjectControl dragover in dragovers)
                {
                    Double dist1 = point.X - dragover.CurrentPosition.X;
                    Double dist2 = point.Y - dragover.CurrentPosition.Y;

                    targets.Add(new DragTarget
                                  {
                                      Object = dragover.ObjectData,
                                      Width = dragover.ActualWidth,
                                      Height = dragover.ActualHeight,
                                      X = dist1,
                                      Y = dist2,
                                  });
                }
            }

            return targets;
        }

        private void OnButtonMouseUp(Object sender, MouseButtonEventArgs e)
        {
            if (this.draggedTile != null)
            {
                // The dragged tile is DragPanel's only child. It must be removed there before it
                // can go back into its box.
                this.DragPanel.Children.Clear();

                this.draggedBox.Child = this.draggedTile;
                this.draggedTile.ReleaseMouseCapture();

                Point p = e.GetPosition(this.Scroller);
                this.Scroller.Touch(null);

                // Distance is measured from the scroller's bottom. With a height of 100, a release
                // at Y 90 is within 16 pixels and dismisses, but Y 80 does not. A release below
                // the bottom also counts as a dismiss.
                if (this.Scroller.ActualHeight - p.Y < dismissThreshold && this.isDismissable)
                {
                    this.game.OnGameCommandTileToolbarDismiss((TileData)this.draggedTile.ObjectData);
                }
                else
                {

                    Point point = e.GetPosition(this.objectPanel);
                    List<DragTarget> targets = FindDragTargets(point);
                    // A drop is reported only when at least one object lies under the release
                    // point.
                    if (targets != null && targets.Count > 0) this.game.OnGameCommandTileToolbarDrop((TileData)this.draggedTile.ObjectData, targets);
                }

                // Clearing these fields ends the drag, so the next press can start a new one.
                this.draggedTile = null;
                this.draggedBox = null;
            }
        }

        private void OnButtonMouseClick(Object sender, MouseButtonEventArgs e)
        {
            TileControl tile = (TileControl)sender;

            this.game.OnGameCommandTileToolbarSelect((TileData)tile.ObjectData);
        }

        private void OnButtonMouseDown(Object sender, MouseButtonEventArgs e)
        {
            // A press while another tile is being dragged is swallowed, so only one tile is lifted
            // at a time.
            if (this.draggedTile != null)
            {
                e.Handled = true;
                return;
            }

            TileControl tile = (TileControl) sender;
            this.draggedBox = boxDictionary[tile];

            Point pos = e.GetPosition(this.DragPanel);
            // Also starts a scroller press, so moving the dragged tile scrolls the row.
            this.Scroller.Touch(e.GetPosition(this.Scroller).X);
            this.draggedTile = tile;
            this.positionWithinTile = e.GetPosition(tile);
            this.draggedTile.CurrentPosition = new Point(pos.X - this.positionWithinTile.X, pos.Y - this.positionWithinTile.Y);

            // The box must release its child before DragPanel can take it, because a WPF element
            // can have only one visual parent.
            this.draggedBox.Child = null;

            this.DragPanel.Children.Add(this.draggedTile);
            tile.CaptureMouse();

            e.Handled = true;
        }

        #endregion
    }
}
