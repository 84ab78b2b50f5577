/*
 * Declares conveyor drag handlers: drag down and drag move carry x and y coordinates with the
 * conveyor, while drag up carries only the conveyor.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Conveyor
{
	internal interface IConveyorInputBehaviour : IInputBehaviour
	{
		void OnObjectCommandConveyorDragUp(ConveyorData conveyor);
        void OnObjectCommandConveyorDragDown(ConveyorData conveyor, double x, double y);
        void OnObjectCommandConveyorDragMove(ConveyorData conveyor, double x, double y);
    }
}
