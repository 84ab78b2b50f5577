using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
    /// <summary>
    /// Teacher gesture for matched games: holding a tile shows only it, and each pupil's chip
    /// moves to the label (or place) they matched it with; pupils who did not answer it go left.
    /// A tap or another hold puts the chips back: right for pupils who answered anything.
    /// </summary>
    class HoldToShowMatchedChipsGestureBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly MatchedResults results;
        private readonly ShowMatchedChipsEnum showOn;
        private ObjectData shownTile;

        public HoldToShowMatchedChipsGestureBehaviour(MatchedResults results, ShowMatchedChipsEnum showOn)
        {
            this.results = results;
            this.showOn = showOn;
        }

        private ObjectData[] Targets
        {
            get
            {
                return showOn == ShowMatchedChipsEnum.Labels
                    ? Game.ViewModel.Labels.Cast<ObjectData>().ToArray()
                    : Game.ViewModel.Places.Cast<ObjectData>().ToArray();
            }
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Hold && obj is TileData && obj != shownTile)
            {
                shownTile = obj;
                ResponseHelper.MoveChipsToResult(Game, results, obj, Targets);
                Game.ObscureAllExcept((TileData)obj);
                return;
            }

            if ((gesture.Type == GestureEnum.Tap || gesture.Type == GestureEnum.Hold) && shownTile != null)
            {
                shownTile = null;
                ResponseHelper.MoveChipsToResult(Game, results, null, Targets);
                Game.UnobscureAll();
            }
        }

        public string Instruction
        {
            get { return Resources.ControlTapLabelToShowChips; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }
    }
}
