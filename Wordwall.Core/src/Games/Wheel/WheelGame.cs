/*
 * Base for the wheel games. It adds a front-facing wheel panel, wheel zoom and drag-to-spin input,
 * and RevealWheelGame calls it before changing anything.
 */
namespace MILATOR.Wordwall.Core.Games.Wheel
{
	using MILATOR.Wordwall.Core.Behaviours.Input.Wheel;
	using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
	using MILATOR.Wordwall.Core.Behaviours.Zoom;
	using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

	abstract class WheelGame : WordwallGame
	{
		protected
			override
			void InitializeBehaviours()
		{
			AddBehaviour(new WheelObjectPanelBehaviour(FaceEnum.Front));
			AddBehaviour(new WheelZoomBehaviour());
			AddBehaviour(new DragToSpinWheelInputBehaviour());
		}
	}
}
