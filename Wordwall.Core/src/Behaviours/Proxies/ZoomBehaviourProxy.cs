/*
 * Gates a zoom behaviour with a predicate read on every call. While it is false, zoom commands are
 * dropped and queries report null or false. Callers then see no zoom object, player or area.
 */
using System;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    internal class ZoomBehaviourProxy : BehaviourProxy, IZoomBehaviour
    {
        readonly Func<bool> activePredicate;
        readonly IZoomBehaviour behaviour;

        public ZoomBehaviourProxy(IZoomBehaviour behaviourIn, Func<bool> activePredicateIn)
            : base(behaviourIn)
        {
            this.behaviour = behaviourIn;
            this.activePredicate = activePredicateIn;
        }

        public void Initialize(AnimationEnum animationMode)
        {
            if (activePredicate()) behaviour.Initialize(animationMode);
        }


        public ObjectData ZoomObject
        {
            get { return activePredicate() ? behaviour.ZoomObject : null; }
        }

        public bool IsZoomedToArea
        {
            // Reports false when inactive, matching the null results of the other queries.
            get { return activePredicate() && behaviour.IsZoomedToArea; }
        }

        public Player ZoomPlayer
        {
            get { return activePredicate() ? behaviour.ZoomPlayer : null; }
        }

        /// <summary>
        /// When inactive, the zoom command is dropped together with onAnimationFinished. A caller
        /// that waits on the callback is never called back, and this holds for every zoom method
        /// below.
        /// </summary>
        public void ZoomToObject(ObjectData obj, Action onAnimationFinished = null)
        {
            if (activePredicate()) behaviour.ZoomToObject(obj, onAnimationFinished);
        }

        public void ZoomToPlayer(Player player, ChipZoomEnum followMode, Action onAnimationFinished = null)
        {
            if (activePredicate()) behaviour.ZoomToPlayer(player, followMode, onAnimationFinished);
        }

        public void ZoomOut(Action onAnimationFinished = null)
        {
            if (activePredicate()) behaviour.ZoomOut(onAnimationFinished);
        }

        public void ZoomToArea(ObjectData obj, double x, double y, Action onAnimationFinished = null)
        {
            if (activePredicate()) behaviour.ZoomToArea(obj, x, y, onAnimationFinished);
        }
    }
}
