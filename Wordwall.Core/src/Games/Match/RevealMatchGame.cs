/*
 * Sets up the reveal variant of the match game by adding its behaviours after MatchGame's own: a
 * list panel with labels on the right and tiles face down in entered order, a correct-on-front
 * build, swipe-to-flip input, a restart tool combining restartable and timer restarts, a
 * reveal-answers tool and grouped zoom.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Games.Match
{
    /// <summary>
    /// Match game in reveal layout where the player swipes tiles over to reveal the matching item
    /// </summary>
    internal class RevealMatchGame : MatchGame
    {
        /// <summary>
        /// Reveal, sort and unscramble use ids 2, 3 and 4 in both the match and rank families
        /// shown.
        /// </summary>
        public override int InternalGameId { get { return 2; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new Behaviours.ObjectPanel.ListObjectPanelBehaviour(LabelAlignEnum.Right, FaceEnum.Back, ShuffleEnum.DontShuffle));

            AddBehaviour(new Behaviours.Build.CorrectOnFrontBuildBehaviour());

            AddBehaviour(new Behaviours.Input.SwipeToFlipGestureInputBehaviour(false));

            AddBehaviour(new Behaviours.Tool.Restart.MultiRestartToolBehaviour(
                new Behaviours.Tool.Restart.RestartableRestartToolBehaviour(),
                new Behaviours.Tool.Restart.TimerRestartToolBehaviour()));
            
            AddBehaviour(new Behaviours.Tool.RevealAnswers.RevealableRevealAnswersToolBehaviour());

            AddBehaviour(new Behaviours.Zoom.GroupedZoomBehaviour());
        }

        public override int ListRanking
        {
            get { return 3; }
        }
    }
}
