/*
 * Zooms on tap. Tapping a label image toggles between zooming to the tapped point and zooming back
 * out, while tapping any other object zooms to that object. Other gestures do nothing.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// This is used when our content can contain calibration information allowing for x & y coordinates either side of a zooming image tile
    /// </summary>
    internal class TapToAreaZoomGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Tap)
            {
                if (obj is LabelImageData)
                {
                    // Zooming to an area needs both centre coordinates. If either is missing, or
                    // the game is already zoomed to an area, the tap zooms out instead.
                    if (!Game.IsZoomedToArea && gesture.CenterX.HasValue && gesture.CenterY.HasValue)
                    {
                        Game.ZoomToArea(obj, gesture.CenterX.Value, gesture.CenterY.Value);
                    }
                    else
                    {
                        Game.ZoomOut();
                    }
                }
                else
                {
                    Game.ZoomToObject(obj);
                }
            }
        }

        public string Instruction
        {
            get { return "tap area to zoom"; }
        }
    }
}
