/*
 * Zoom with only two states: zoomed on the wheel, which is the first static object, or zoomed out.
 * Any non-null target zooms onto the wheel rather than itself, and a request that matches the
 * current state is ignored.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Static;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
    internal class WheelZoomBehaviour : ZoomBehaviour
    {
        public override void ZoomToObject(ObjectData obj, Action onAnimationFinished = null)
        {
            var wheel = Game.ViewModel.Statics[0];
            if ((zoomToObject == null) == (obj == null)) return;

            zoomToObject = (obj != null ? wheel : null);
            zoomToPlayer = null;
            Game.InvokeObjectEventZoom(zoomToObject, null, AnimationEnum.Animated, onAnimationFinished);
        }
    }
}
