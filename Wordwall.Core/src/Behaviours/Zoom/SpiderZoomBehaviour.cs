/*
 * Zoom for a spider diagram of parent and child tiles. Initialize and ZoomOut frame every object
 * in the view model. Zooming to a tile frames a small family around it, and a null target zooms
 * out. Zooming to the same tile twice frames the same family again rather than toggling.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
    internal class SpiderZoomBehaviour : ZoomBehaviour
    {
        public override void Initialize(AnimationEnum animationMode)
        {
            // Starts framed on all objects, the same view that ZoomOut returns to.
            Game.InvokeObjectEventZoom(Game.ViewModel.GetAllObjects(), null, animationMode, null);
        }

        public override void ZoomOut(Action onAnimationFinished = null)
        {
            Game.InvokeObjectEventZoom(Game.ViewModel.GetAllObjects(), null, AnimationEnum.Animated, onAnimationFinished);
            zoomToObject = null;
        }

        public override void ZoomToObject(ObjectData obj, Action onAnimationFinished = null)
        {
            if (obj == null)
            {
                ZoomOut(onAnimationFinished);
            }
            else
            {
                zoomToObject = obj;
                zoomToPlayer = null;

                // Every zoom target must be a SpiderTileData, or the cast throws.
                var spiderTile = (SpiderTileData)obj;

                var objectsToZoom = new List<ObjectData>();
                // A tile with neither children nor a parent falls to the else branch and is framed
                // alone.
                if (spiderTile.Children.Count == 0 && spiderTile.Parent != null)
                {
                    // A leaf shows its parent with all of the parent's children, otherwise the tile with its children
                    objectsToZoom.Add(spiderTile.Parent);
                    foreach (var child in spiderTile.Parent.Children)
                        objectsToZoom.Add(child);
                }
                else
                {
                    objectsToZoom.Add(spiderTile);
                    foreach (var child in spiderTile.Children)
                        objectsToZoom.Add(child);
                }
                Game.InvokeObjectEventZoom(objectsToZoom, null, AnimationEnum.Animated, onAnimationFinished);
            }
        }
    }
}
