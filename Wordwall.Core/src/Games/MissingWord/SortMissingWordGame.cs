/*
 * Sets up the sort form of the missing word game for play. InitializeBehaviours runs the base
 * game's setup first, then adds its own behaviours: an object panel, restart, answer reveal, drag
 * input and a spinner picker. The two properties give the game id and list position from enum
 * values.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Games.MissingWord;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.MissingWord
{
    /// <summary>
	/// MissingWordGame for play, not authored to give click and drag functions
	/// Doesn't include anything to handle the loading/play/review interaction
	/// </summary>
	internal class SortMissingWordGame : MissingWordGame
	{
		//Constructors
		public SortMissingWordGame() { }

		//Initializers

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new MissingWordSortObjectPanelBehaviour());
			// Two restart behaviours, one restartable and one timer-based, are wrapped in a single
			// multi restart behaviour.
			AddBehaviour(new MultiRestartToolBehaviour(new RestartToolBehaviour[] { new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour() }));
			AddBehaviour(new RevealableRevealAnswersToolBehaviour());
			// Marking happens on drop, whereas the unscramble form's drag input does not mark.
			AddBehaviour(new MissingWordSortDragInputBehaviour(MarkingEnum.MarkOnDrop));
			AddBehaviour(new UnsortedSpinnerPickerToolBehaviour());
		}

			//Properties
		public override int InternalGameId { get { return (int)GameTypeEnum.MissingWordSort; } }

		public override int ListRanking { get { return (int)GameListRankingEnum.MissingWord_Sort; } }

	}
}
