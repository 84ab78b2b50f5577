using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
    /// <summary>
    /// Teacher gesture for polls and quizzes: holding a tile shows only it, with the chips of the
    /// pupils who chose it on it; the others go right, or left if they have not voted. A tap or
    /// another hold puts every chip back beside the board.
    /// </summary>
    class HoldToShowPollChipsGestureBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly ISelectionResults results;
        private ObjectData shownTile;

        public HoldToShowPollChipsGestureBehaviour(ISelectionResults results)
        {
            this.results = results;
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Hold && obj is TileData && obj != shownTile)
            {
                shownTile = obj;
                ResponseHelper.MoveChipsToResult(Game, results, obj);
                Game.ObscureAllExcept((TileData)obj);
                return;
            }

            if ((gesture.Type == GestureEnum.Tap || gesture.Type == GestureEnum.Hold) && shownTile != null)
            {
                shownTile = null;
                ResponseHelper.MoveChipsLeftOrRight(Game, results);
                Game.UnobscureAll();
            }
        }

        public string Instruction
        {
            get { return null; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }
    }
}
