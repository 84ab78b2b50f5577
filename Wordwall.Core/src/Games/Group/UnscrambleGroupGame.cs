using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;

namespace MILATOR.Wordwall.Core.Games.Group
{
    /// <summary>
    /// A game based on GroupGame where you have a list of tiles that are in the right
    /// order, but you need to drag tiles to correct containers.
    /// </summary>
    class UnscrambleGroupGame : GroupGame
    {
        /// <summary>
        /// Tiles start face up and shuffled, and are dragged into the correct containers.
        /// </summary>
        public override int ListRanking
        {
            get { return 2; }
        }

        public override int InternalGameId
        {
            get { return (int)GameEnum.ScrambleGroupOrder; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new GroupListObjectPanelBehaviour(FaceEnum.Front, ShuffleEnum.Shuffle));
            // Drops are not marked, so correctness only shows through the stepwise reveal tool.
            AddBehaviour(new TileDragInputBehaviour(MarkingEnum.DontMark));
            AddBehaviour(new MarkableStepwiseRevealAnswersToolBehaviour(true, null));
        }
    }
}
