/*
 * Sets up the unscramble form of the missing word game for play. After the base behaviours are set
 * up, it adds a shuffled front-facing tile panel, combined restart, stepwise answer reveal and
 * unmarked tile dragging. The two properties give the game's id and list ranking from enum values.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.MissingWord
{
	/// <summary>
	/// MissingWordGame for play, not authored to form an unscramble.
	/// Doesn't include anything to handle the loading/play/review interaction
	/// </summary>
	internal class UnscrambleMissingWordGame : MissingWordGame
	{
		//Constructors
		public UnscrambleMissingWordGame() { }

		//Initializers

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// Tiles start front face up in shuffled order, which gives the player the scramble to
			// undo.
			AddBehaviour(new MissingWordObjectPanelBehaviour(FaceEnum.Front, ShuffleEnum.Shuffle));
			AddBehaviour(new MultiRestartToolBehaviour(new RestartToolBehaviour[] { new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour() }));
			AddBehaviour(new MarkableStepwiseRevealAnswersToolBehaviour(true, 5));
			// Dragging a tile does not mark it, so moves are not judged as they are made.
			AddBehaviour(new TileDragInputBehaviour(MarkingEnum.DontMark));
		}

			//Properties
		public override int InternalGameId { get { return (int)GameTypeEnum.MissingWordUnscramble; } }

		public override int ListRanking { get { return (int)GameListRankingEnum.MissingWord_Unscramble; } }
	}
}
