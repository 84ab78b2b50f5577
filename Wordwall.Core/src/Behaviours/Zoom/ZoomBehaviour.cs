/*
 * The base zoom behaviour, holding the current zoom target as an object, a player or an area flag.
 * ZoomToPlayer and ZoomOut reset the other targets when they set theirs. ZoomToObject is left to
 * subclasses, and ZoomToArea does nothing unless overridden. The properties expose the stored
 * fields so callers can tell what the view is zoomed to.
 */
using System;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
    abstract class ZoomBehaviour:SilentBehaviour, IZoomBehaviour
    {
        protected bool isZoomedToArea = false;
        protected ObjectData zoomToObject = null;
        protected Player zoomToPlayer = null;

        public abstract void ZoomToObject(ObjectData obj, Action onAnimationFinished = null);
        public ObjectData ZoomObject
        {
            get { return zoomToObject; }
        }
        public Player ZoomPlayer
        {
            get { return zoomToPlayer; }
        }
        public bool IsZoomedToArea
        {
            get { return isZoomedToArea; }
        }
        public virtual void ZoomToArea(ObjectData obj, double x, double y, Action onAnimationFinished = null)
        {
        }
        public virtual void ZoomToPlayer(Player player, ChipZoomEnum followMode, Action onAnimationFinished = null)
        {
            // Zooming to the player already followed zooms out instead; this includes passing null
            // when no player is followed.
            if (zoomToPlayer == player)
            {
                ZoomOut(onAnimationFinished);
            }
            else
            {
                isZoomedToArea = false;
                zoomToPlayer = player;
                zoomToObject = null;
                Game.InvokeChipEventZoom(player, followMode, null, AnimationEnum.Animated);
            }
        }
        public virtual void ZoomOut(Action onAnimationFinished = null)
        {
            // When nothing is zoomed, this returns without raising an event, so
            // onAnimationFinished is not invoked.
            if (zoomToObject == null && zoomToPlayer == null && !isZoomedToArea)
            {
                return;
            }

            zoomToObject = null;
            zoomToPlayer = null;
            isZoomedToArea = false;
            Game.InvokeObjectEventZoom((ObjectData)null, null, AnimationEnum.Animated, onAnimationFinished);
        }
        public virtual void Initialize(AnimationEnum animationMode)
        {
            // Resets the view instantly but leaves the tracked target fields untouched.
            Game.InvokeObjectEventZoom((ObjectData)null, null, AnimationEnum.Instant);
        }
    }
}
