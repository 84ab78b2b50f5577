/*
 * Lays out sentence rows of word tiles, with one boxed place per row. Each tile's row is its data
 * Y and its pixel offset is its data X. InitializeLayout measures each tile, packs each row's
 * words left to right and widens all rows to fit the longest, with 1000 as the minimum. It can
 * optionally spread each row's words evenly. When a tile is dropped, TryTargetControl retargets
 * everything from the stored X values. Then TryToPositionTileOnLine pushes the neighbours on both
 * sides apart on working copies, writing X back to the data only if the row can hold them all.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Panels.Containers;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class SentenceMakerObjectPanel : ObjectPanel, ISentenceMakerObjectPanel
    {
        private const int StartGap = 10;
        private const int WordGap = 5; 
        private double rowGap;

        /// <summary>
        /// rowWidth is only ever raised, and it is reset to this minimum only while it is 0, so a
        /// wider width from a previous layout is kept.
        /// </summary>
        private const int MinimumRowWidth = 1000;
        private int wordContainerWidth;
        private int standardGap;
        private double containerLabelHeight;
        private int rowWidth;
        private int rows;
        private double sideMargin;

        /// <summary>
        /// When set, InitializeLayout spreads each row's leftover width evenly between its words.
        /// </summary>
        public bool SpaceOutWordsInitially { private get; set; }

        private SentenceMakerPlaceData GetData(PlaceControl place)
        {
            return (SentenceMakerPlaceData)place.ObjectData;
        }

        private SentenceMakerTileData GetData(TileControl tile)
        {
            return (SentenceMakerTileData)tile.ObjectData;
        }

        protected override void InitializeLayout()
        {
            this.rows = places.Count;
            if (rowWidth == 0)
            {
                rowWidth = MinimumRowWidth;
            }

            // Based on the height before measuring, e.g. 48 gives rowGap 6 and sideMargin 96.
            rowGap = tileSize.Height/8f;
            sideMargin=tileSize.Height*2;
            
            List<double> totalRowWidth = new List<double>();
            List<int> tilesPerRow = new List<int>();
            for (int rowCount = 0; rowCount < this.rows; rowCount++)
            {
                // Each row starts after the side margin and StartGap, e.g. 96 + 10 = 106.
                double rowLength = (int)sideMargin + StartGap;
                totalRowWidth.Add(0);
                tilesPerRow.Add(0);
                // Every row scans all tiles, so a tile whose Y is outside 0..rows-1 never gets an
                // X here.
                foreach (var tile in tiles)
                {
                    if (GetData(tile).Y == rowCount)
                    {
                        GetData(tile).X = (int) rowLength;
                        // The tile is measured before its Width is read.
                        tile.ForceMeasure(200,true,100,true);
                        // This ends as the last measured tile's height, which is then used for
                        // every row.
                        tileSize.Height = tile.Height;
                        rowLength += (int)tile.Width + WordGap;
                        // The tile's right edge plus StartGap and the side margin, e.g. X 106 and
                        // width 80 give 292.
                        var stretchedRowLength = GetData(tile).X + (int)tile.Width + StartGap+(int)sideMargin;
                        if (stretchedRowLength > rowWidth)
                        {
                            rowWidth = stretchedRowLength;
                        }
                        // Since X grows along the row, the last tile sets the row's total.
                        if (stretchedRowLength > totalRowWidth[rowCount])
                        {
                            totalRowWidth[rowCount] = stretchedRowLength;
                        }
                        tilesPerRow[rowCount]++;
                    }
                }
            }

            foreach (var place in places)
            {
                place.Width = rowWidth;
                place.Height = tileSize.Height + rowGap;
                place.LineStyle = Core.ObjectDatas.Place.Enumerations.LineStyleEnum.Box;
            }
            
            panelSize.Height = (tileSize.Height + rowGap) * this.rows;
            panelSize.Width = rowWidth;

            //Space out words
            if (SpaceOutWordsInitially)
            {
                for (int i = 0; i < this.rows; i++)
                {
                    if (tilesPerRow[i] != 0)
                    {
                        // E.g. rowWidth 1000 with a total of 292 over 2 tiles gives 708/3 = 236.
                        // The k-th tile shifts by k*236, leaving 236 plus the margins after the
                        // last one.
                        int spaceWidth = (int)((rowWidth - totalRowWidth[i]) / (tilesPerRow[i] + 1));
                        var currentPosition = spaceWidth ;
                        foreach (var tile in tiles)
                        {
                            if (GetData(tile).Y == i)
                            {
                                GetData(tile).X += currentPosition;
                                currentPosition += spaceWidth ;
                            }
                        }
                    }
                }
            }
        }

        protected override void TargetControl(TileControl tile)
        {
            // Rows are stacked by tile height plus rowGap, and the tile is centred vertically by
            // rowGap/2.
            tile.TargetPosition = new Point(GetData(tile).X, (GetData(tile).Y) * (tileSize.Height + rowGap)+ rowGap/2);
        }

        protected override void TargetControl(PlaceControl place)
        {
            place.TargetPosition = new Point(0, GetData(place).Y * (tileSize.Height + rowGap));
        }

        /// <summary>
        /// Holds a working copy of a tile's X. RevertPosition reloads the copy from the data, and
        /// RealizePosition writes it back to the data.
        /// </summary>
        class VirtualTile
        {
            public VirtualTile(TileControl tile)
            {
                if (tile == null)
                {
                    throw new ArgumentNullException();
                }
                this.Tile = tile;
                this.Position = GetData(tile).X;
                this.Width = (int)tile.Width;
            }

            protected SentenceMakerTileData GetData(TileControl tile)
            {
                return (SentenceMakerTileData)tile.ObjectData;
            }

            public TileControl Tile { get; set; }
            public int Position { get; set; }
            public int Width { get; set; }

            public void RevertPosition()
            {
                Position = GetData(Tile).X;
            }
            public void RealizePosition()
            {
                GetData(Tile).X = Position;
            }
        }

        /// <summary>
        /// Returns how far apart tile2 and tile1 must move so tile2 starts standardGap after
        /// tile1's right edge, or 0 when it already does. E.g. tile1 at 100 with width 80,
        /// standardGap 0 and tile2 at 150 give 30.
        /// </summary>
        private int GetTileOverlap(VirtualTile tile1, VirtualTile tile2)
        {
            if (tile1.Position >= tile2.Position && tile1.Position < tile2.Position + tile2.Width + this.standardGap ||
                    tile2.Position < tile1.Position + tile1.Width + this.standardGap)
            {
                return Math.Abs(tile2.Position - (tile1.Position + tile1.Width + standardGap));
            }
            else
            {
                return 0;
            }
        }

        //Get an array of all tiles in the row of tile, excluding the provided tile
        //if isForwardDirection == true, return an array from left to right (ascending "position" value)
        //if isForwardDirection == false, return an array from right to left (descending "position" value)
        private VirtualTile[] ListOtherTilesInRow(TileControl tile, bool isForwardDirection)
        {
            var otherTiles = new List<VirtualTile>();
            // Reads tiles among the panel's children; a tile with an equal X counts as being to
            // the right.
            foreach (var child in Children)
            {
                var checkTile = child as TileControl;
                if (checkTile != null && tile != checkTile && GetData(checkTile).Y == GetData(tile).Y)
                {
                    if (isForwardDirection && GetData(checkTile).X >= GetData(tile).X ||
                        !isForwardDirection && GetData(checkTile).X < GetData(tile).X)
                    {
                        otherTiles.Add(new VirtualTile(checkTile));
                    }
                }
            }
            // Nearest neighbours come first, so pushes can cascade outward in order.
            if (isForwardDirection)
                otherTiles.Sort((t1, t2) => t1.Position.CompareTo(t2.Position));
            else
                otherTiles.Sort((t1, t2) => t2.Position.CompareTo(t1.Position));
            return otherTiles.ToArray();
        }

        private bool TryToPositionTileOnLine(TileControl actualMovedTile)
        {
            //This method breaks the saved positions, so instead use virtual tiles that represent real tiles
            var vMovedTile = new VirtualTile(actualMovedTile);
            var tilesToRight = this.ListOtherTilesInRow(actualMovedTile, isForwardDirection: true);
            var tilesToLeft = this.ListOtherTilesInRow(actualMovedTile, isForwardDirection: false);

            // These record where the moved tile was clamped from each side; if the right clamp
            // ends up left of the left clamp, the row cannot hold all its tiles.
            int leftMost = 0;
            int rightMost = rowWidth;

            // A second pass rechecks the left side after a right-side clamp may have pulled the
            // moved tile left.
            for (int i = 0; i < 2; i++)
            {
                if (tilesToLeft.Length > 0)
                {
                    VirtualTile rightTile = vMovedTile;
                    // Cascade: each left tile is pushed left by its overlap with its right
                    // neighbour.
                    foreach (VirtualTile leftTile in tilesToLeft)
                    {
                        int overlap = GetTileOverlap(leftTile, rightTile);
                        leftTile.Position -= overlap;

                        rightTile = leftTile;
                    }
                    // If the farthest tile would start before standardGap, the moved tile is
                    // shifted right by the deficit, e.g. a farthest tile at -15 with gap 0 moves
                    // it +15.
                    if (rightTile.Position < standardGap)
                    {
                        int addPosition = standardGap - rightTile.Position;
                        vMovedTile.Position += addPosition;
                        vMovedTile.RealizePosition();
                        leftMost = vMovedTile.Position;
                    }
                    //fix up tiles to left
                    rightTile = vMovedTile;
                    // The left tiles are reloaded from the data and re-cascaded against the moved
                    // tile's new position, discarding the trial push.
                    foreach (VirtualTile leftTile in tilesToLeft)
                    {
                        leftTile.RevertPosition();
                        int overlap = GetTileOverlap(leftTile, rightTile);
                        leftTile.Position -= overlap;

                        rightTile = leftTile;
                    }
                }
                else
                {
                    if (vMovedTile.Position < standardGap)
                    {
                        vMovedTile.Position = standardGap;
                        leftMost = vMovedTile.Position;
                    }
                }

                //reposition tiles to right
                if (tilesToRight.Length > 0)
                {
                    VirtualTile leftTile = vMovedTile;
                    foreach (VirtualTile rightTile in tilesToRight)
                    {
                        int overlap = GetTileOverlap(leftTile, rightTile);
                        rightTile.Position += overlap;

                        leftTile = rightTile;
                    }
                    // The last tile must end StartGap before the row's end, e.g. rowWidth 1000 and
                    // width 80 give 910.
                    int rightMostAllowed = rowWidth - StartGap - leftTile.Width;
                    if (leftTile.Position > rightMostAllowed)
                    {
                        int addPosition = rightMostAllowed - leftTile.Position;
                        // addPosition is negative here, pulling the moved tile left by the excess.
                        vMovedTile.Position += addPosition;
                        rightMost = vMovedTile.Position;
                    }
                    //fix up tiles to right
                    leftTile = vMovedTile;
                    foreach (VirtualTile rightTile in tilesToRight)
                    {
                        rightTile.RevertPosition();
                        int overlap = GetTileOverlap(leftTile, rightTile);
                        rightTile.Position += overlap;

                        leftTile = rightTile;
                    }
                }
                else
                {
                    // With no right neighbours, the moved tile itself is clamped to the row's end.
                    if (vMovedTile.Position + vMovedTile.Width > rowWidth-this.standardGap)
                    {
                        vMovedTile.Position = rowWidth - this.standardGap - vMovedTile.Width;
                        rightMost = vMovedTile.Position;
                    }
                }

                if (rightMost < leftMost)
                {
                    return false;//fail
                }
            }

            // The virtual positions are written to the tile data only after both passes succeed.
            vMovedTile.RealizePosition();
            foreach (VirtualTile tile in tilesToLeft)
            {
                tile.RealizePosition();
            }
            foreach (VirtualTile tile in tilesToRight)
            {
                tile.RealizePosition();
            }

            // Uses the same formula as TargetControl(TileControl), applied to the adjusted X.
            actualMovedTile.TargetPosition = new Point(GetData(actualMovedTile).X, (GetData(actualMovedTile).Y)*(tileSize.Height + rowGap) + rowGap/2);
            return true;
        }

        protected override bool TryTargetControl(TileControl actualMovedTile)
        {
            // All controls are first retargeted from the stored data, and then the moved tile and
            // its neighbours are adjusted; false means the row could not fit them.
            this.TargetControls();
            return this.TryToPositionTileOnLine(actualMovedTile);
        }

        public override void OnPanelEventFlip(Core.View.AnimationEnum animationMode, Core.View.PlaySoundEnum soundMode)
        {
            this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode, 0);
        }

        public override void OnPanelEventAppear(Core.View.AnimationEnum animationMode, bool includeTiles,
            bool includeNonTiles, Core.View.PlaySoundEnum soundMode)
        {
            this.SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontalOrSweepVertical, animationMode, includeTiles,
                includeNonTiles,soundMode);
        }
    }
}
