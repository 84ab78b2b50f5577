/*
 * Adjustable opinion game: after the opinion base behaviours it adds the opinion object panel, a
 * multi-restart tool (restartable, then timer) and opinion drag input. Unlike the sort and
 * exclusive variants it has no spinner picker and uses the plain panel and drag input rather than
 * the sort versions.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Opinion
{
    internal class AdjustOpinionGame : OpinionGame
    {
        public override int InternalGameId
        {
            get { return 1; }
        }

        public override int ListRanking
        {
            get { return 1; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new OpinionObjectPanelBehaviour());
            AddBehaviour(new MultiRestartToolBehaviour(new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour()));
            AddBehaviour(new OpinionDragInputBehaviour());
        }
    }
}
