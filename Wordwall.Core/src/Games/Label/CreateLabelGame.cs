/*
 * Label game for building labels: after the base label setup it adds a blank panel and a hard
 * restart, plus drag that does not snap to answers. It also adds keyboard and tap-to-edit editing,
 * hover highlight, area zoom and an exit behaviour.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.Exit;

namespace MILATOR.Wordwall.Core.Games.Label
{
	class CreateLabelGame : LabelGame
	{
		public CreateLabelGame()
			: base()
		{ }

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new BlankLabelObjectPanelBehaviour());
			AddBehaviour(new HardRestartToolBehaviour());
			// Snapping is off here, the same setting ViewLabelGame uses when it has no pins.
			AddBehaviour(new LabelDragInputBehaviour(AnswerSnapEnum.DontSnapToAnswer));
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			AddBehaviour(new LabelKeyboardInputBehaviour(20));
			AddBehaviour(new TapToEditGestureInputBehaviour(true));
			AddBehaviour(new TapToAreaZoomGestureInputBehaviour());
			AddBehaviour(new LabelExitBehaviour());
		}

		public override int ListRanking
		{
			get { return 2; }
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.CreateLabel; }
		}
	}
}
