/*
 * Label game for playing labels: after the base label setup it chooses the panel, reveal tool and
 * drag mode from the inherited hasPins flag. It then adds a combined restart tool, hover
 * highlight, area zoom and a validity check that uses the labels-required message.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Games.Label
{
	class ViewLabelGame : LabelGame
	{
		public ViewLabelGame()
			: base()
		{ }

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// With pins the panel displays answer places and chip areas; without them it includes
			// no answers. In both cases pins are displayed and containers are vertical only.
			AddBehaviour(new LabelObjectPanelBehaviour((hasPins ? Behaviours.ObjectPanel.AnswerDisplayEnum.DisplayAnswerPlacesAndChipAreas : Behaviours.ObjectPanel.AnswerDisplayEnum.DontIncludeAnswers),
				Behaviours.ObjectPanel.PinDisplayEnum.DisplayPins, Behaviours.ObjectPanel.LabelContainerOrientationEnum.VerticalOnly));
			// Reveal and snap-to-answer are added together only when pins exist. Without pins,
			// drag does not snap and no reveal tool is registered.
			if (hasPins)
			{
				AddBehaviour(new RevealableRevealAnswersToolBehaviour());
				AddBehaviour(new LabelDragInputBehaviour(AnswerSnapEnum.SnapToAnswer));
			}
			else
			{
				AddBehaviour(new LabelDragInputBehaviour(AnswerSnapEnum.DontSnapToAnswer));
			}
			AddBehaviour(new MultiRestartToolBehaviour(
				new RestartableRestartToolBehaviour(),
				new TimerRestartToolBehaviour()
			));
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			AddBehaviour(new TapToAreaZoomGestureInputBehaviour());
			AddBehaviour(new SingleWithImageValidityBehaviour(ItemsValidityEnum.ValidIfHasItems, Resources.GameLabelLabelsRequired));
		}

		public override int ListRanking
		{
			get { return 1; }
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.Label; }
		}
	}
}
