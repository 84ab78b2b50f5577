/*
 * Configures the paged boolean game: after the empty base step it registers hover highlighting and
 * adorning, boolean switch input, a boolean paged object panel, an optional timer, a hard restart,
 * answer reveal and a twin-item-per-page behaviour.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;

namespace MILATOR.Wordwall.Core.Games.Boolean
{
    internal class PagedBooleanGame : BooleanGame
    {
        /// <summary>
        /// Id 2 here and 3 in WhackBooleanGame keep the two shown boolean variants apart.
        /// </summary>
        public override int InternalGameId => 2;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new HoverToAdornGestureInputBehaviour());
            AddBehaviour(new SwitchBooleanGestureInputBehaviour());
            AddBehaviour(new BooleanPagedObjectPanelBehaviour());
            // Continue is passed for page changes, unlike the Undefined that the whack variant's
            // countdown gets.
            AddBehaviour(new OptionalTimerBehaviour(TimerOnPageChangeEnum.Continue));
            AddBehaviour(new HardRestartToolBehaviour());
            AddBehaviour(new RevealableRevealAnswersToolBehaviour());
            AddBehaviour(new TwinItemPerPageBehaviour());
        }

        public override int ListRanking => 2;
    }
}
