/*
 * Base for the image reveal games: it registers the panel, one restart tool wrapping the timer and
 * restartable restarts, zoom with tap-to-zoom on tiles, hover highlight and two picker tools.
 * Subclasses call it first and add their eliminate input or timer.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.ImageReveal
{
	/// <summary>
	/// An image reveal game, where tiles hide some/all of the underlying image.
	/// </summary>
	abstract class ImageRevealGame : WordwallGame
	{
		protected override void InitializeBehaviours()
		{
			AddBehaviour(new ImageRevealObjectPanelBehaviour());
			AddBehaviour(new MultiRestartToolBehaviour(
				new TimerRestartToolBehaviour(),
				new RestartableRestartToolBehaviour()
			));
			AddBehaviour(new SingleObjectZoomBehaviour());
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			AddBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.Normal));
			// Both pickers use the Normal tile mode; the roaming one also picks its next tile by
			// the Adjacent method.
			AddBehaviour(new RoamingPickerToolBehaviour(PickerTileModeEnum.Normal, PickerNearestMethodEnum.Adjacent, false));
		}
	}
}
