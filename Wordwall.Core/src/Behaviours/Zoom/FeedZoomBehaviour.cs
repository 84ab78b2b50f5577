/*
 * Zoom for a feed laid out in rows of feedItems.Columns places, driven by a three-level state:
 * Initial, Tile and Row. Initialize resets the level to Initial and frames the labels and the
 * start of the feed. Zooming to a tile moves onto it, and zooming to the same tile again widens to
 * a band of rows around it. Zooming out from a tile also widens to that band. Zoom-out requests at
 * Initial or Row level return without zooming.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
    internal class FeedZoomBehaviour : ZoomBehaviour
    {
        enum ZoomLevel { Initial, Tile, Row }

        private FeedItemCollection feedItems;
        private ZoomLevel level;
        private int zoomToRows = 3;
        private float zoomMargin = 1.1f;
        /// <summary>
        /// The row last zoomed around; it is kept when leaving Tile level so that the row band can
        /// be shown.
        /// </summary>
        private int? zoomToRow;

        public FeedZoomBehaviour(FeedItemCollection feedItems)
        {
            this.feedItems = feedItems;
        }

        /// <summary>
        /// Integer division: with 4 columns, position 9 is in row 2.
        /// </summary>
        private int GetRow(FeedTileData obj) => obj.Position / feedItems.Columns;
        private int GetRow(FeedPlaceData obj) => obj.Position / feedItems.Columns;

        public override void ZoomOut(Action onAnimationFinished = null)
        {
            ZoomToObject(null, onAnimationFinished);
        }

        public override void ZoomToObject(ObjectData obj, Action onAnimateFinished = null)
        {
            // Any object that is not a FeedTileData is handled like a zoom out.
            var tileObject = obj as FeedTileData;
            zoomToPlayer = null;

            if (tileObject == null)
            {
                switch (level)
                {
                    case ZoomLevel.Initial:
                    case ZoomLevel.Row:
                        // Returns without zooming, so onAnimateFinished is not invoked.
                        return;
                    case ZoomLevel.Tile:
                        level = ZoomLevel.Row;
                        zoomToObject = null;
                        break;
                }
            }
            else
            {
                var hasChangedTile = zoomToObject != tileObject;

                switch (level)
                {
                    case ZoomLevel.Initial:
                    case ZoomLevel.Row:
                        level = ZoomLevel.Tile;
                        zoomToObject = tileObject;
                        
                        zoomToRow = GetRow(tileObject);
                        break;
                    case ZoomLevel.Tile:
                        if (hasChangedTile)
                        {
                            zoomToObject = tileObject;
                            zoomToRow = GetRow(tileObject);
                        }
                        else
                        {
                            // Zooming again to the same tile widens to its row band.
                            level = ZoomLevel.Row;
                            zoomToObject = null;

                            zoomToRow = GetRow(tileObject);
                        }
                        break;
                }
            
            }

            // Initial is never reached here, because every path to this switch leaves the level at
            // Row or Tile.
            switch (level)
            {
                case ZoomLevel.Row:
                    var objectsToZoom = GetZoomToObjects(zoomToRow);
                    Game.InvokeObjectEventZoom(objectsToZoom, zoomMargin, AnimationEnum.Animated, onAnimateFinished);
                    break;
                case ZoomLevel.Tile:
                    Game.InvokeObjectEventZoom(zoomToObject, null, AnimationEnum.Animated, onAnimateFinished);
                    break;
            }
        }

        /// <summary>
        /// Frames a band of zoomToRows rows around the given row. The first row gives rows 0 to 2
        /// plus the labels; with 10 rows, the last row gives 8 to 10; row 4 gives 3 to 5. A null
        /// row returns null.
        /// </summary>
        private List<ObjectData> GetZoomToObjects(int? row)
        {
            if (!row.HasValue) return null;

            var objectsToZoom = new List<ObjectData>();

            int startRow;
            int endRow;
            if (row == 0)
            {
                startRow = 0;
                endRow = startRow + zoomToRows - 1;

                // Add feed labels if at start
                if (Game.ViewModel.Labels.Count != 0)
                    objectsToZoom.AddRange(Game.ViewModel.Labels);
            }
            else if (row == feedItems.Rows - 1)
            {
                startRow = feedItems.Rows - (zoomToRows - 1);
                endRow = feedItems.Rows;
            }
            else
            {
                startRow = row.Value - (zoomToRows - 2);
                endRow = row.Value + (zoomToRows - 2);
            }

            // The explicit cast requires every place to be a FeedPlaceData.
            foreach (FeedPlaceData placeData in Game.ViewModel.Places)
            {
                if (GetRow(placeData) >= startRow && GetRow(placeData) <= endRow)
                {
                    objectsToZoom.Add(placeData);
                    if (GetRow(placeData) > endRow)
                        break;
                }
            }

            return objectsToZoom;
        }

        public override void Initialize(AnimationEnum animationMode)
        {
            // At the end of the game, zoom to all the tiles
            if (Game.Progress == ProgressEnum.Exiting)
            {
                Game.InvokeObjectEventZoom(Game.ViewModel.Tiles, null);
                return;
            }

            var objectsToZoom = new List<ObjectData>();

            // Add feed labels
            if (Game.ViewModel.Labels.Count > 0)
                objectsToZoom.AddRange(Game.ViewModel.Labels);

            // show the first 12 places of the feed
            const int numberOfColumnsToZoom = 12;
            // Places are taken in view-model order up to the first one with Position 12, so places
            // ordered by position give positions 0 to 11. With no such place, all places are
            // taken.
            foreach (FeedPlaceData place in Game.ViewModel.Places)
            {
                if (place.Position == numberOfColumnsToZoom)
                    break;
                objectsToZoom.Add(place);
            }

            level = ZoomLevel.Initial;
            Game.InvokeObjectEventZoom(objectsToZoom, zoomMargin, animationMode, null);
        }
    }
}
