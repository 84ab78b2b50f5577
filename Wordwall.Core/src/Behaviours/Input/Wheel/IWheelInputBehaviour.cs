/*
 * Wheel input contract: drag down, move and up calls given as angle and radius, plus a call to
 * rebuild the wheel.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Wheel
{
	internal interface IWheelInputBehaviour : IInputBehaviour, IBehaviour
	{
		void RebuildWheel();

		void OnObjectCommandWheelDragDown(double angle, double radius);
		void OnObjectCommandWheelDragMove(double angle, double radius);
		void OnObjectCommandWheelDragUp();
	}
}
