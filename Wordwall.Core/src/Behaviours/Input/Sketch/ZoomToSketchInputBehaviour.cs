/*
 * Refuses every sketch: start and erase requests return false for any object, finishing does
 * nothing, no instruction text is given and the toolbar stays hidden.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Sketch
{
    internal class ZoomToSketchInputBehaviour : SilentBehaviour, ISketchInputBehaviour
    {
        public bool? OnObjectCommandSketchStart(ISketchObjectData tile, bool isErasing)
        {
            // The refusal doesn't depend on the object or the eraser flag.
            return false;
        }

        public bool OnObjectCommandSketchErase(ISketchObjectData tile, bool isErasing)
        {
            return false;
        }

        public void OnObjectCommandSketchFinish(ISketchObjectData tile, bool isErasing)
        {
        }

        public string Instruction
        {
            // Null rather than a resource text, unlike the other sketch behaviours.
            get { return null; }
        }

        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        public bool IsToolbarVisible
        {
            get { return false; }
        }
        /// <summary>
        /// The toolbar is hidden, so there are no sketch settings to take.
        /// </summary>
        public void OnGameCommandSketch(bool isEraserMode, int? widthIndex, int? colourIndex)
        {
        }
    }
}
