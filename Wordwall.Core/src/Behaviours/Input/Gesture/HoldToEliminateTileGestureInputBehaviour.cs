/*
 * Eliminates a tile on a hold gesture: marks it, drops its adorner and raises an update; other
 * gestures, non-tiles and already eliminated tiles are ignored.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class HoldToEliminateTileGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // A null or non-tile obj fails the as-cast, so && stops before obj.AsTile is touched.
            if (gesture.Type == GestureEnum.Hold && obj as TileData != null && !obj.AsTile.IsEliminated)
            {
                obj.AsTile.IsEliminated = true;
                Game.InvokeObjectEventAdornerRemove(obj);
                Game.InvokeObjectEventUpdate(obj.AsTile);
            }
        }

        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        public string Instruction { get { return Resources.ControlHoldToEliminate; } }
    }
}
