using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// A round tile of a spider diagram. Besides its cartesian position it has a polar one (angle
    /// in radians, radius) around a pole, so the circular engine can swing it round its parent.
    /// The pole is RelativeToPoint where the panel set one, else the centre of the parent tile's
    /// target, else the tile's own target centre.
    /// </summary>
    public class SpiderTileControl : TileControl
    {
        private Point? relativeToPoint;
        private Point pole;

        public SpiderTileControl(SpiderTileData data)
            : base(data)
        {
        }

        public Point RelativeToPoint
        {
            set { relativeToPoint = value; }
        }

        public double CurrentAngle { get; set; }

        public double CurrentRadius { get; set; }

        public double TargetAngle { get; private set; }

        public double TargetRadius { get; private set; }

        public bool IsPolarCalculated { get; set; }

        /// <summary>
        /// True or false forces the way round the next swing goes; null takes the shorter way.
        /// </summary>
        public bool? ForceClockwise { get; set; }

        public double CurrentCenterX
        {
            get { return CurrentPosition.X + TileWidth / 2; }
        }

        public double CurrentCenterY
        {
            get { return CurrentPosition.Y + TileHeight / 2; }
        }

        public void TargetCartesianToPolar()
        {
            pole = GetPole();
            Vector v = new Point(TargetPosition.X + TileWidth / 2, TargetPosition.Y + TileHeight / 2) - pole;
            TargetAngle = Math.Atan2(v.Y, v.X);
            TargetRadius = v.Length;
        }

        public void CurrentCartesianToPolar()
        {
            pole = GetPole();
            Vector v = new Point(CurrentCenterX, CurrentCenterY) - pole;
            CurrentAngle = Math.Atan2(v.Y, v.X);
            CurrentRadius = v.Length;
        }

        public void CurrentPolarToCartesian()
        {
            CurrentPosition = new Point(
                pole.X + CurrentRadius * Math.Cos(CurrentAngle) - TileWidth / 2,
                pole.Y + CurrentRadius * Math.Sin(CurrentAngle) - TileHeight / 2);
        }

        /// <summary>
        /// A system with no centre tile: its tiles are swung as if round one point, not by ring.
        /// </summary>
        public static bool IsLinearSystem(SpiderTileControl tile, IEnumerable<TileControl> tiles)
        {
            return !tiles.OfType<SpiderTileControl>().Any(t => t.CircularTileType == CircularTileShapeEnum.Centre);
        }

        /// <summary>
        /// Two tiles of the same ring: tiles with the same parent.
        /// </summary>
        public static bool IsPolarSiblings(SpiderTileControl tile1, SpiderTileControl tile2)
        {
            return ((SpiderTileData)tile1.ObjectData).Parent == ((SpiderTileData)tile2.ObjectData).Parent;
        }

        private double TileWidth
        {
            get { return ActualWidth > 0 || double.IsNaN(Width) ? ActualWidth : Width; }
        }

        private double TileHeight
        {
            get { return ActualHeight > 0 || double.IsNaN(Height) ? ActualHeight : Height; }
        }

        private Point GetPole()
        {
            if (relativeToPoint.HasValue)
            {
                return relativeToPoint.Value;
            }
            SpiderTileData parent = ((SpiderTileData)ObjectData).Parent;
            SpiderTileControl parentControl = parent == null ? null : parent.Control as SpiderTileControl;
            if (parentControl != null)
            {
                return new Point(parentControl.TargetPosition.X + parentControl.TileWidth / 2, parentControl.TargetPosition.Y + parentControl.TileHeight / 2);
            }
            return new Point(TargetPosition.X + TileWidth / 2, TargetPosition.Y + TileHeight / 2);
        }
    }
}
