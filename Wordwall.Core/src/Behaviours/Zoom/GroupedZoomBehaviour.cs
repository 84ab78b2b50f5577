/*
 * Zooms to every object that shares the target's ZoomGroup. It zooms out when the target is null,
 * is already zoomed to, or is in the current object's group. When not zooming out, a target with
 * no group is ignored.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
    internal class GroupedZoomBehaviour : ZoomBehaviour
    {
        public override void ZoomToObject(ObjectData obj, Action onAnimationFinished = null)
        {
            if (obj == null || obj == zoomToObject || zoomToObject != null && zoomToObject.ZoomGroup != null && zoomToObject.ZoomGroup == obj.ZoomGroup)
                ZoomOut(onAnimationFinished);
            else if (obj.ZoomGroup != null)
            {
                zoomToObject = obj;
                zoomToPlayer = null;
                var zoomToObjectGroup = Game.ViewModel.GetAllObjects().Where(v => v.ZoomGroup == obj.ZoomGroup);
                Game.InvokeObjectEventZoom(zoomToObjectGroup, null, AnimationEnum.Animated, onAnimationFinished);
            }
        }
    }
}
