/*
 * On a hold gesture, empties the strokes of a sketch object and raises a sketch update with a null
 * second argument. Any other gesture, and any object that is not a sketch, is ignored.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class HoldToClearSketchGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Hold)
            {
                // obj may be null or a non-sketch object, and the as-cast then yields null, so
                // nothing happens.
                ISketchObjectData sketchObjectData = obj as ISketchObjectData;
                if (sketchObjectData != null)
                {
                    sketchObjectData.Strokes.Clear();
                    Game.InvokeObjectEventSketchUpdate(sketchObjectData, null);
                }
            }
        }
        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }
        public string Instruction
        {
            get
            {
                return Resources.ControlHoldTitleToClear;
            }
        }
    }
}
