/*
 * Zoom contract: initialized with an animation mode, it reports the zoomed object, player and area
 * state, and zooms to an object, player or point, or out, each with an optional finish callback.
 */
using System;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Zoom
{
	internal interface IZoomBehaviour : IBehaviour
	{
		void Initialize (AnimationEnum animationMode);

		ObjectData ZoomObject { get; }
		Player ZoomPlayer { get; }

		bool IsZoomedToArea { get; }

		void ZoomToObject (ObjectData obj, Action onAnimationFinished = null);
		void ZoomToPlayer (Player player, ChipZoomEnum followMode, Action onAnimationFinished = null);
		void ZoomOut (Action onAnimationFinished = null);
		void ZoomToArea (ObjectData obj, double x, double y, Action onAnimationFinished = null);
	}
}
