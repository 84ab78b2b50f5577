using MILATOR.Wordwall.Core.Behaviours.Input.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Sketch
{
    /// <summary>
    /// Sketching against the clock: once the timer has run out no stroke can be started or
    /// erased; before that it leaves the choice to the other sketch behaviours. The toolbar is
    /// shown, and its pen settings go to every sketchable object.
    /// </summary>
    internal class TimedSketchInputBehaviour : SilentBehaviour, ISketchInputBehaviour
    {
        public bool? OnObjectCommandSketchStart(ISketchObjectData tile, bool isErasing)
        {
            if (Game.IsTimerExpired)
            {
                return false;
            }
            return null;
        }

        public bool OnObjectCommandSketchErase(ISketchObjectData tile, bool isErasing)
        {
            return !Game.IsTimerExpired;
        }

        public void OnObjectCommandSketchFinish(ISketchObjectData tile, bool isErasing)
        {
        }

        public string Instruction
        {
            get { return Resources.ControlTouchToDraw; }
        }

        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        public bool IsToolbarVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Null width or colour indexes keep the current value; eraser mode is always set.
        /// </summary>
        public void OnGameCommandSketch(bool isEraserMode, int? widthIndex, int? colourIndex)
        {
            foreach (var obj in Game.ViewModel.GetAllObjects())
            {
                var sketchable = obj as ISketchObjectData;
                if (sketchable == null)
                {
                    continue;
                }
                if (widthIndex != null)
                {
                    sketchable.WidthIndex = widthIndex.Value;
                }
                if (colourIndex != null)
                {
                    sketchable.ColourIndex = colourIndex.Value;
                }
                sketchable.IsEraserMode = isEraserMode;
                Game.InvokeObjectEventUpdate(obj);
            }
        }
    }
}
