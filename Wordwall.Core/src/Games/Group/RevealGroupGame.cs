using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Group
{
    /// <summary>
    /// A game based on GroupGame where tiles in a list are flipped over by the
    /// player to reveal their group.
    /// </summary>
    class RevealGroupGame : GroupGame
    {
        /// <summary>
        /// Tiles start face down in list order and are flipped to show their group.
        /// </summary>
        public override int ListRanking
        {
            get { return 3; }
        }

        public override int InternalGameId
        {
            get { return (int)GameEnum.RevealGroupOrder; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // Tiles start on their back face and keep their list order so that flipping reveals
            // them in sequence.
            AddBehaviour(new GroupListObjectPanelBehaviour(FaceEnum.Back, ShuffleEnum.DontShuffle));
            AddBehaviour(new CorrectOnFrontBuildBehaviour());
            AddBehaviour(new SwipeToFlipGestureInputBehaviour(false));
        }
    }
}
