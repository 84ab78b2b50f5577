/*
 * Zoom that toggles on a single object. Asking for the object already zoomed to clears the target
 * and zooms to null; otherwise it zooms to the new object with the configured margin. A null
 * request also ends with a null target.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
    internal class SingleObjectZoomBehaviour : ZoomBehaviour
    {
        protected double? margin;

        public SingleObjectZoomBehaviour(double? margin = null)
        {
            this.margin = margin;
        }

        public override void ZoomToObject(ObjectData obj, Action onAnimationFinished = null)
        {
            zoomToObject = obj == zoomToObject ? null : obj;
            Game.InvokeObjectEventZoom(zoomToObject, margin, AnimationEnum.Animated, onAnimationFinished);
        }
    }
    
    internal class FirstTileZoomBehaviour : SingleObjectZoomBehaviour
    {
        public FirstTileZoomBehaviour(double? margin = null): base(margin){}

        /// <summary>
        /// With no tiles, the initial zoom is skipped and the view is left as it is.
        /// </summary>
        public override void Initialize(AnimationEnum animationMode)
        {
            if (Game.ViewModel.Tiles.Count == 0) return;

            // Zoom into the first tile in the content
            Game.InvokeObjectEventZoom(Game.ViewModel.Tiles[0], margin, animationMode, null);
        }
    }
}
