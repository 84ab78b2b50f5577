/*
 * Zooms the view in response to taps. Tapping a tile zooms to that tile, tapping empty space zooms
 * out, and any other object or gesture is ignored.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    using ObjectDatas;
    using ObjectDatas.Tile;
    using View;

    internal class TapObjectToZoomGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public InputModeEnum Mode
        {
            // Unlike the other gesture behaviours, which report Undefined, this one reports Normal
            // mode.
            get { return InputModeEnum.Normal; }
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Tap)
            {
                // A null object means the tap hit no object, and is treated as a request to zoom
                // out.
                if (obj == null)
                {
                    Game.ZoomOut();
                }
                else if (obj is TileData)
                {
                    Game.ZoomToObject(obj, null);
                }
            }
        }

        public string Instruction
        {
            get { return "tap checkbox to zoom"; }
        }
    }
}
