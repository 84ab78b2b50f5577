using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
    /// <summary>
    /// Tapping a solution word shows who found it: the chips of those pupils move onto it and
    /// the other pupils' chips go right (or left if they found nothing). Tapping it again, or
    /// anything else, puts the chips back.
    /// </summary>
    class TapToShowChipOnSolutionGestureBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly WordgameResults results;
        private ObjectData shownSolution;

        public TapToShowChipOnSolutionGestureBehaviour(WordgameResults results)
        {
            this.results = results;
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type != GestureEnum.Tap)
            {
                return;
            }
            var tile = obj as WordFinderTileData;
            if (tile != null && tile.Type == WordFinderEnum.Solution && tile != shownSolution)
            {
                shownSolution = tile;
                ResponseHelper.MoveChipsToResult(Game, results, tile);
            }
            else if (shownSolution != null)
            {
                shownSolution = null;
                ResponseHelper.MoveChipsLeftOrRight(Game, results);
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
