/*
 * Simple game variant with internal id 1 and list ranking 3. It keeps every behaviour the
 * SimpleGame base sets up and adds two more: a RestoreEliminatedToolBehaviour and a
 * HoldToEliminateTileGestureInputBehaviour.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Simple
{
	internal class EliminateSimpleGame : SimpleGame
	{
        public EliminateSimpleGame()
        {
        }

        public override int ListRanking
        {
            get
            {
                return 3;
            }
        }

        public override int InternalGameId
        {
            get
            {
                return 1;
            }
        }

        protected override void InitializeBehaviours()
        {
            // The base set is built first so that the two behaviours below are added to it rather
            // than standing alone.
            base.InitializeBehaviours();

            // Badge eliminate tool
            AddBehaviour(new RestoreEliminatedToolBehaviour());

            // Badge eliminate input
            AddBehaviour(new HoldToEliminateTileGestureInputBehaviour());
        }
    }

}
