/*
 * Spins across front-facing, non-eliminated tiles, then zooms in on the result. It hooks
 * PostPickAction in as the callback the spinner passes to its final zoom. After that zoom the tool
 * is released and the picked tile gets a Tap gesture.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Picker
{
    internal class NumberSpinnerPickerToolBehaviour : SpinnerPickerToolBehaviour
    {
        public NumberSpinnerPickerToolBehaviour()
            : base(PickerTileModeEnum.ExcludeBackFacing, true, SpinnerZoomEnum.ZoomToObjects, SpinnerZoomEnum.ZoomToObjects)
        {
            onZoomCompleted = PostPickAction;
        }

        private void PostPickAction()
        {
            // The flag is cleared before the tap, so the tap is handled with no tool marked as
            // running.
            Game.IsToolRunning = false;
            Game.OnObjectCommandGestureInput(pickedTile, new GestureInfo(GestureEnum.Tap));
        }
    }
}
