/*
 * Zooms the view on a tap: a tap on an object zooms to it, and a tap with no object zooms back
 * out; gestures other than Tap are ignored.
 */
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// on tile tap, zoom to the tile
    /// </summary>
    internal class TapToZoomGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private TypeOfObjectEnum typeOfObject;

        /// <summary>
        /// The object type only changes which instruction text is reported, and defaults to tiles.
        /// </summary>
        public TapToZoomGestureInputBehaviour(TypeOfObjectEnum typeOfObject = TypeOfObjectEnum.Tile)
        {
            this.typeOfObject = typeOfObject;
        }

        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Tap)
            {
                if (obj == null)
                {
                    Game.ZoomOut();
                }
                else
                {
                    Game.ZoomToObject(obj, null);
                }
            }
        }


        public string Instruction
        {
            get
            {
                // Tile mode uses the localized resource; any other object type returns a fixed
                // English string.
                if (typeOfObject == TypeOfObjectEnum.Tile)
                {
                    return Resources.ControlTapToZoom;
                }
                else
                {
                    return "tap checkbox to zoom";
                }
            }
        }
    }
}
