/*
 * Lays out label tiles along one side of a place control and places each label's pin beside it
 * when that pin sits in an answer place. The static ShareLabels fills the left and right
 * containers' tile lists from one shared set of tiles and points each moved tile's Location at the
 * place it was given. TargetControls then centers the tiles along the container's span, reorders
 * them so labels sit nearer to their pins or cross them less, and lays them out again. Left and
 * Right containers stack tiles in a column; Top and Bottom containers lay them in a row. Results
 * are written only as TargetPosition values on the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Containers
{
    internal class LabelContainer
    {
        /// <summary>
        /// Distance from a label's edge to the center of its pin, measured toward the inside of the
        /// place.
        /// </summary>
        public const double TilePinGap = 40;

        /// <summary>
        /// Chooses both the stacking direction and which edge of the parent the tiles hug.
        /// </summary>
        private readonly LabelContainerSideEnum side;

        private readonly PlaceControl parent;
        /// <summary>
        /// Size of a Landscape tile, used for every label in the layout.
        /// </summary>
        private readonly Size labelSize;
        private readonly Size pinSize;
        /// <summary>
        /// Not readonly because ShareLabels may swap in a new list.
        /// </summary>
        private List<TileControl> labelTiles;
        /// <summary>
        /// Length of the span along which the tiles are centered: height for a column, width for a
        /// row.
        /// </summary>
        private readonly double minimumSize;
        private readonly bool isVertical;

        public LabelContainer(PlaceControl parent, double minimumSize, LabelContainerSideEnum side)
        {
            this.parent = parent;
            this.side = side;
            this.minimumSize = minimumSize;
            labelTiles = new List<TileControl>();
            labelSize = ObjectBuilder.GetTileSize(Core.ObjectDatas.TileShapeEnum.Landscape);
            pinSize = ObjectBuilder.GetTileSize(Core.ObjectDatas.TileShapeEnum.Pin);
            isVertical = side == LabelContainerSideEnum.Left || side == LabelContainerSideEnum.Right;
        }

        /// <summary>
        /// With no tiles there is nothing to place or sort. The first pass gives SortLabelTiles
        /// real positions to compare; the second moves the pins to match the new order.
        /// </summary>
        public void TargetControls()
        {
            if (labelTiles.Count == 0)
                return;
            CalculatePositions();
            SortLabelTiles();
            CalculatePositions();
        }


        /// <summary>
        /// With storageCount 0 both lists empty; with 1 the left container takes every Label tile.
        /// With two or more, both containers must be non-null, since that path uses them without
        /// checks.
        /// </summary>
        public static void ShareLabels(List<TileControl> tiles, LabelContainer left, LabelContainer right, int storageCount)
        {
            if (storageCount == 0)
            {
                if (left != null)
                    left.labelTiles.Clear();
                if (right != null)
                    right.labelTiles.Clear();
                return;
            }

            if (storageCount == 1)
            {
                if (left != null)
                    left.labelTiles = tiles.FindAll(t => GetData(t).Type == LabelTileEnum.Label);
                if (right != null)
                    right.labelTiles.Clear();
                return;
            }

            var wordTiles = tiles.FindAll(t => GetData(t).Type == LabelTileEnum.Pin);
            if (wordTiles.Count == 0)
            {
                // No pins: labels are split with the larger half on the left, e.g. 5 labels give
                // imaginedStart 3, so 3 go left and 2 go right.
                var labelTiles = tiles.FindAll(t => GetData(t).Type == LabelTileEnum.Label);
                var imaginedStart = (labelTiles.Count + 1) / 2;
                left.labelTiles.Clear();
                right.labelTiles.Clear();
                var i = 0;
                foreach (var tile in labelTiles)
                {
                    var target = i < imaginedStart ? left : right;
                    GetData(tile).Location = GetData(target.parent);
                    target.labelTiles.Add(tile);
                    i++;
                }
            }
            else
            {
                // Pins already in the left place get X 0 and those in the right place X 1, so the
                // sort lists left pins before right ones and each tends to stay on its side.
                foreach (var wordTile in wordTiles)
                {
                    if (GetData(wordTile).Location == GetData(left.parent))
                        GetData(wordTile).X = 0;
                    if (GetData(wordTile).Location == GetData(right.parent))
                        GetData(wordTile).X = 1;
                }

                wordTiles.Sort((l1, l2) => GetData(l1).X.CompareTo(GetData(l2).X));

                var i = 0;
                // Same rounding up as above: 3 pins split 2 left, 1 right.
                var split = (wordTiles.Count + 1) / 2;
                left.labelTiles.Clear();
                right.labelTiles.Clear();
                foreach (var tile in wordTiles)
                {
                    var target = i < split ? left : right;
                    // Only pins in an answer place follow their label; each partner label always
                    // moves to the chosen place.
                    if (GetData(tile).Location.Type == LabelPlaceEnum.Answer)
                        GetData(tile).Location = GetData(target.parent);
                    GetData(tile).Partner.Location = GetData(target.parent);

                    target.labelTiles.Add((TileControl)GetData(tile).Partner.Control);
                    i++;
                }
            }
        }


        /// <summary>
        /// Share the free height among the gaps, shrink it to 90%, then clamp between 5 and a third
        /// of the span. E.g. span 400, tile height 50, 4 tiles: (400-200)/3 = 66.7, times 0.9 = 60,
        /// kept. With one tile the raw leftover is returned; no gap is needed then.
        /// </summary>
        private double GetYGapBetweenTiles()
        {
            var gap = minimumSize - labelSize.Height*labelTiles.Count;
            if (labelTiles.Count > 1)
            {
                gap = gap/(labelTiles.Count - 1);
                gap = Math.Max(5, Math.Min(minimumSize/3, gap*0.9));
            }
            return gap;
        }

        private double GetXGapBetweenTiles()
        {
            var gap = minimumSize - labelSize.Width*labelTiles.Count;
            if (labelTiles.Count > 1)
            {
                gap = gap/(labelTiles.Count - 1);
                gap = Math.Max(5, Math.Min(minimumSize/3, gap*0.9));
            }
            return gap;
        }


        /// <summary>
        /// Both layouts place tiles in list order, so reordering the list changes where each tile
        /// ends up.
        /// </summary>
        private void CalculatePositions()
        {
            if (isVertical)
                CalculateVerticalPositions();
            else
                CalculateHorizontalPositions();
        }

        private void CalculateHorizontalPositions()
        {
            var x = parent.TargetPosition.X;
            var y = parent.TargetPosition.Y;
            var gap = GetXGapBetweenTiles();

            if (labelTiles.Count > 1)
            {
                // Total width of the row, used to center it. E.g. span 400, width 80, 3 tiles: gap
                // 72, row 384, so x starts 8 in.
                var lines = labelSize.Width*labelTiles.Count + (labelTiles.Count - 1)*gap;
                x += (minimumSize - lines)/2;
            }
            else
            {
                x += (minimumSize - labelSize.Width)/2;
            }

            foreach (var tile in labelTiles)
            {
                if (side == LabelContainerSideEnum.Top)
                {
                    tile.TargetPosition = new Point(x, y);
                }
                else
                {
                    // On the bottom side the label's lower edge lines up with the parent's lower
                    // edge.
                    tile.TargetPosition = new Point(x, y + parent.Height - labelSize.Height);
                }

                var pin = GetPartner(tile);
                if (pin != null && GetData(pin).Location.Type == LabelPlaceEnum.Answer)
                {
                    if (side == LabelContainerSideEnum.Top)
                    {
                        // The pin is centered across the label, with its center TilePinGap below
                        // the label's bottom edge; on the bottom side, TilePinGap above the
                        // label's top edge.
                        pin.TargetPosition = new Point(x + (labelSize.Width - pinSize.Width)/2,
                                                       y + labelSize.Height + TilePinGap - pinSize.Height/2);
                    }
                    else
                    {
                        pin.TargetPosition = new Point(x + (labelSize.Width - pinSize.Width)/2,
                                                       tile.TargetPosition.Y - TilePinGap - pinSize.Height/2);
                    }
                }

                x += labelSize.Width + gap;
            }
        }

        private void CalculateVerticalPositions()
        {
            var x = parent.TargetPosition.X;
            var y = parent.TargetPosition.Y;
            var gap = GetYGapBetweenTiles();

            if (labelTiles.Count > 1)
            {
                var lines = labelSize.Height*labelTiles.Count + (labelTiles.Count - 1)*gap;
                y += (minimumSize - lines)/2;
            }
            else
            {
                y += (minimumSize - labelSize.Height)/2;
            }

            foreach (var tile in labelTiles)
            {
                if (side == LabelContainerSideEnum.Left)
                {
                    tile.TargetPosition = new Point(x, y);
                }
                else
                {
                    tile.TargetPosition = new Point(x + parent.Width - labelSize.Width, y);
                }

                var pin = GetPartner(tile);
                if (pin != null && GetData(pin).Location.Type == LabelPlaceEnum.Answer)
                {
                    if (side == LabelContainerSideEnum.Left)
                    {
                        // Pin centered along the label's height, its center TilePinGap inside the
                        // place from the label's inner edge.
                        pin.TargetPosition = new Point(x + labelSize.Width + TilePinGap - pinSize.Width/2,
                                                       y + (labelSize.Height - pinSize.Height)/2);
                    }
                    else
                    {
                        pin.TargetPosition = new Point(tile.TargetPosition.X - TilePinGap - pinSize.Width/2,
                                                       y + (labelSize.Height - pinSize.Height)/2);
                    }
                }

                y += labelSize.Height + gap;
            }
        }

        /// <summary>
        /// Each pass moves a tile in front of the first earlier tile it should precede, swapping
        /// their list slots and target positions so the slots stay put while the tiles trade
        /// places. Passes repeat until one makes no swap, capped at 100 so the loop ends even if
        /// the comparisons never settle.
        /// </summary>
        private void SortLabelTiles()
        {
            var count = 0;
            bool sorted;
            do
            {
                sorted = true;
                for (var i = 1; i < labelTiles.Count; i++)
                {
                    var tile = labelTiles[i];
                    for (var j = 0; j < i; j++)
                    {
                        var earlierTile = labelTiles[j];
                        if (CompareTileOrder(tile, earlierTile) == -1)
                        {
                            sorted = false;
                            labelTiles[j] = tile;
                            labelTiles[i] = earlierTile;
                            var ip = tile.TargetPosition;
                            tile.TargetPosition = earlierTile.TargetPosition;
                            earlierTile.TargetPosition = ip;
                            break;
                        }
                    }
                }
                count++;
            } while (!sorted && count < 100);
        }

        /// <summary>
        /// Returns -1 when l1 should come before l2. A missing partner or two answer-placed
        /// partners give 1, so those tiles are never moved ahead.
        /// </summary>
        private int CompareTileOrder(TileControl l1, TileControl l2)
        {
            if (l1 == l2)
                return 0;
            if (GetData(l1).Partner == null)
                return 1;
            if (GetData(l2).Partner == null)
                return 1;
            if (GetData(l1).Partner.Location.Type == LabelPlaceEnum.Storage &&
                GetData(l2).Partner.Location.Type == LabelPlaceEnum.Storage)
            {
                // Both pins are in storage: order by whether the label-to-pin lines cross.
                return GetLineOrder(l1.TargetCenter, l2.TargetCenter, GetPartner(l1).TargetCenter,
                                    GetPartner(l2).TargetCenter);
            }
            if (GetData(l1).Partner.Location.Type == LabelPlaceEnum.Answer &&
                GetData(l2).Partner.Location.Type == LabelPlaceEnum.Answer)
            {
                return 1;
            }
            if (GetData(l1).Partner.Location.Type == LabelPlaceEnum.Answer)
            {
                // l1's pin is placed and l2's is not: l1 gives up its spot if it is nearer l2's
                // pin than l2 is. E.g. l1 at y 200, l2 at y 100, l2's pin at y 190: d1 10, d2 90,
                // sign +1, result -1, so they swap.
                var y1 = l1.TargetCenterY;
                var y2 = l2.TargetCenterY;
                var d1 = Math.Abs(y1 - GetPartner(l2).TargetCenterY);
                var d2 = Math.Abs(y2 - GetPartner(l2).TargetCenterY);
                return d1.CompareTo(d2)*Math.Sign(y1 - y2);
            }
            // Mirrored case: l1's pin is in storage and l2's is placed.
            return -CompareTileOrder(l2, l1);
        }

        /// <summary>
        /// Writes each label-to-pin line as a·x + b·y = c and solves for the X where they meet.
        /// Both lines use start1's X, which fits a column where every label shares one X. E.g. Left
        /// side, (0,0)→(100,100) and (0,100)→(100,0) meet at x 50, between the labels and the
        /// nearer pin, giving -1.
        /// </summary>
        private int GetLineOrder(Point start1, Point start2, Point end1, Point end2)
        {
            var y1 = start1.Y;
            var y2 = start2.Y;
            var x1 = start1.X;
            var a1 = end1.Y - y1;
            var b1 = start1.X - end1.X;
            var c1 = a1*x1 + b1*y1;
            var a2 = end2.Y - y2;
            var b2 = x1 - end2.X;
            var c2 = a2*x1 + b2*y2;
            var det = a1*b2 - a2*b1;
            // Parallel lines never cross, so neither order is preferred.
            if (det == 0)
                return 0;

            var x = (b2*c1 - b1*c2)/det;
            // Only Left and Right sides can yield -1; rows always get 1 here, so sorting leaves
            // them as they are.
            if ((x > x1 && x < Math.Min(end1.X, end2.X) && side == LabelContainerSideEnum.Left) ||
                (x < x1 && x > Math.Max(end1.X, end2.X) && side == LabelContainerSideEnum.Right))
                return -1;
            return 1;
        }

        /// <summary>
        /// Returns null when the label has no partner, so callers must check before using the pin.
        /// </summary>
        private static TileControl GetPartner(TileControl label)
        {
            var data = (LabelTileData)label.ObjectData;
            var partner = data.Partner;
            if (partner == null)
                return null;
            return (TileControl) partner.Control;
        }

        /// <summary>
        /// Casts directly, so a control holding other object data throws InvalidCastException.
        /// </summary>
        private static LabelTileData GetData(TileControl control)
        {
            return (LabelTileData) control.ObjectData;
        }

        private static LabelPlaceData GetData(PlaceControl control)
        {
            return (LabelPlaceData) control.ObjectData;
        }
    }
}
