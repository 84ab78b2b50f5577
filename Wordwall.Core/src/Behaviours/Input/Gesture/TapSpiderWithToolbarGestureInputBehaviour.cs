/*
 * Reacts to taps on a spider diagram. A tap on empty space zooms out and removes the add tile,
 * while a tap on a node tile moves the add tile to that node and zooms to it. Any other gesture,
 * or a tap on any other object, does nothing, and the behaviour reports an undefined input mode
 * and no instruction.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    class TapSpiderWithToolbarGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly ToolbarCommands commands;

        public TapSpiderWithToolbarGestureInputBehaviour(ToolbarCommands commands)
        {
            this.commands = commands;
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Tap)
            {
                if (obj == null)
                {
                    Game.ZoomOut();
                    SpiderHelper.RemoveAddTile(Game);
                }
                else
                {
                    SpiderTileData st = obj as SpiderTileData;
                    // A non-spider object leaves st null, and the type test is false for null, so
                    // such taps fall through.
                    if (st is SpiderTileData)
                    {
                        if (st.CircularTileType == CircularTileShapeEnum.Node)
                        {
                            SpiderHelper.RemoveAddTile(Game);
                            SpiderHelper.AddAddTile(Game, st);
                            Game.ZoomToObject(st, null);
                        }
                    }
                }
            }
        }

        public string Instruction { get{ return null; } }
    }
}
