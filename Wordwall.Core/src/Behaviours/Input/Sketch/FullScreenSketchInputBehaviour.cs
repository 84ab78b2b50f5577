/*
 * Allows drawing and erasing on any sketchable object and shows the toolbar. Choices made on the
 * toolbar are saved to the shared sketch settings and copied onto every sketchable object in the
 * view model.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Conveyor;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Sketch;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Sketch
{
    internal class FullScreenSketchInputBehaviour : SilentBehaviour, ISketchInputBehaviour
    {
        private readonly SketchSettings sketchSettings;

        public FullScreenSketchInputBehaviour(SketchSettings sketchSettings)
        {
            this.sketchSettings = sketchSettings;
        }

        /// <summary>
        /// Accepts every start, for drawing and erasing alike, regardless of the object.
        /// </summary>
        public bool? OnObjectCommandSketchStart(ISketchObjectData tile, bool isErasing)
        {
            return true;
        }

        public bool OnObjectCommandSketchErase(ISketchObjectData tile, bool isErasing)
        {
            return true;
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
        /// Eraser mode is always applied, while a null width or colour index leaves the current
        /// value as it is; e.g. (true, null, 3) turns erasing on, keeps the width and sets colour
        /// 3.
        /// </summary>
        public void OnGameCommandSketch(bool isEraserMode, int? widthIndex, int? colourIndex)
        {
            sketchSettings.IsEraserMode = isEraserMode;
            if (widthIndex != null)
            {
                sketchSettings.WidthIndex = widthIndex.Value;
            }
            if (colourIndex != null)
            {
                sketchSettings.ColourIndex = colourIndex.Value;
            }
            
            // Objects that are not sketchable are skipped, and each one that is changed raises an
            // update event.
            var tiles = Game.ViewModel.GetAllObjects();
            foreach (var tile in tiles)
            {
                if (tile is ISketchObjectData)
                {
                    var sketchableTile = (ISketchObjectData) tile;
                    if (widthIndex != null)
                    {
                        sketchableTile.WidthIndex = widthIndex.Value;
                    }

                    if (colourIndex != null)
                    {
                        sketchableTile.ColourIndex = colourIndex.Value;
                    }

                    sketchableTile.IsEraserMode = isEraserMode;

                    Game.InvokeObjectEventUpdate(tile);
                }
            }
        }
    }
}
