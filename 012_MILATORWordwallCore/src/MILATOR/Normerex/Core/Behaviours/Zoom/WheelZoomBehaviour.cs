using System;
using MILATOR.Normerex.Core.ObjectDatas;
using MILATOR.Normerex.Core.ObjectDatas.Static;
using MILATOR.Normerex.Core.View;

namespace MILATOR.Normerex.Core.Behaviours.Zoom
{
    internal class WheelZoomBehaviour : ZoomBehaviour
    {
        public override void ZoomToObject(ObjectData obj, Action onAnimationFinished = null)
        {
            // The wheel is assumed to be the first static object.
            var wheel = Game.ViewModel.Statics[0];
            // Acts only when switching between zoomed and not zoomed; any tile pick zooms to the
            // wheel itself.
            if ((zoomToObject == null) == (obj == null)) return;

            zoomToObject = (obj != null ? wheel : null);
            zoomToPlayer = null;
            Game.InvokeObjectEventZoom(zoomToObject, null, AnimationEnum.Animated, onAnimationFinished);
        }
    }
}
