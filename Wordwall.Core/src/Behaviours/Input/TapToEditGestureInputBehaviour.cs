using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Handles user interaction with an object by opening the objects editor if the game is paused
    /// </summary>
    internal class TapToEditGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly bool zoomToObject;

        public TapToEditGestureInputBehaviour(bool zoomToObject)
        {
            this.zoomToObject = zoomToObject;
        }

        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }

        /// <summary>
        /// Taps on any object zoom when enabled. Focus is set only for tiles; other objects set
        /// focus to null, clearing it.
        /// </summary>
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // On Tap, select tile for editing
            if (gesture.Type == GestureEnum.Tap)
            {
                if (zoomToObject)
                {
                    Game.ZoomToObject(obj);
                }

                Game.SetKeyboardFocus(obj as TileData);
            }
        }

        public string Instruction { get { return Resources.ControlTapToEdit; } }
    }
}
