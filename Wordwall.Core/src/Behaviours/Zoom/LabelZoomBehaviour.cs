/*
 * Zoom rules for label games. Area zooms toggle, and object zooms move in only on pins sitting in
 * the main area, zooming out for anything else.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
    class LabelZoomBehaviour:ZoomBehaviour
    {

        public override void ZoomToArea(ObjectData obj, double x, double y, Action onAnimationFinished = null)
        {
            // A second area zoom, or a null object, zooms out instead, so calling this twice
            // returns to the full view.
            if (isZoomedToArea || obj == null)
            {
                ZoomOut(onAnimationFinished);
            }
            else
            {
                zoomToObject = obj;
                zoomToPlayer = null;
                isZoomedToArea = true;
                
                Game.InvokeObjectEventZoom(obj, x, y, 0.2, onAnimationFinished);
            }
        }

        public override void ZoomToObject(ObjectData obj, Action onAnimationFinished = null)
        {
            if (obj is LabelTileData)
            {
                LabelTileData tile = (LabelTileData)obj;
                // Tiles that are not pins, pins outside the main area, and non-tile objects all
                // fall through to ZoomOut.
                if (tile.Type == LabelTileEnum.Pin && tile.Location.Type == LabelPlaceEnum.MainArea)
                {
                    zoomToObject = obj;
                    isZoomedToArea = false;
                    Game.InvokeObjectEventZoom(obj, 4.0, AnimationEnum.Animated, onAnimationFinished);
                    return;
                }
            }
            ZoomOut(onAnimationFinished);
        }
    }
}
