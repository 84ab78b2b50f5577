using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Tapping a tile as it passes on the conveyor picks it: a tile worth points scores one and
    /// is eliminated, a tile worth nothing loses one. Each tile can be picked once.
    /// </summary>
    internal class TapConveyorTileToSelectGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            var tile = obj as ConveyorTileData;
            // Highlight on and off arrive as gestures too; they must not pick the tile.
            if (tile == null || tile.IsEliminated || gesture.Type == GestureEnum.HighlightOn || gesture.Type == GestureEnum.HighlightOff)
            {
                return;
            }
            tile.IsEliminated = true;
            if (tile.Points > 0)
            {
                Game.IncreaseScore();
                Game.InvokeObjectEventSound(SoundEnum.ChipMajor, tile);
            }
            else
            {
                Game.DecreaseScore();
                Game.InvokeObjectEventSound(SoundEnum.ChipFail, tile);
                Game.InvokeObjectEventTileBuzz(tile);
            }
            Game.InvokeObjectEventUpdate(tile);
        }

        public string Instruction
        {
            get { return "tap tile to select"; }
        }
    }
}
