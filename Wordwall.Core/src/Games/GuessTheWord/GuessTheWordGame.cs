/*
 * Shared base of the guess-the-word games: it registers zoom, answer reveal, tap-to-zoom on tiles,
 * hover highlight, paging, an optional timer and three restart tools. Each subclass calls this
 * first and then adds the object panel and input for its own mode.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Screenshot;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Games.GuessTheWord
{
	abstract class GuessTheWordGame : WordwallGame
	{
		protected GuessTheWordGame()
			: base()
		{ }
        
		protected override void InitializeBehaviours()
		{
			AddBehaviour(new SingleObjectZoomBehaviour(3));
			AddBehaviour(new RevealableRevealAnswersToolBehaviour());
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new ItemPerPageBehaviour());
			// TimerOnPageChangeEnum.Continue sets what the optional timer does when
			// ItemPerPageBehaviour moves to another page.
			AddBehaviour(new OptionalTimerBehaviour(TimerOnPageChangeEnum.Continue));
			// The three restart tools are registered one by one here, whereas the crossword and
			// image reveal games wrap theirs in a single MultiRestartToolBehaviour.
			AddBehaviour(new RestartableRestartToolBehaviour());
			AddBehaviour(new ScoreRestartToolBehaviour());
			AddBehaviour(new TimerRestartToolBehaviour());
		}
	}
}
