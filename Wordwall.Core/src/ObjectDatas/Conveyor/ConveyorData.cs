/*
 * Object data for a conveyor that moves along one axis, with an offset and a flag for whether it
 * can be dragged.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Conveyor
{
    public class ConveyorData : ObjectData
    {
        public AxisEnum Direction { get; set; }

        public double Offset { get; set; }

        public bool IsDraggable { get; set; }

        public override ObjectStyleEnum Style { get { return ObjectStyleEnum.Conveyor; } }

        public ConveyorData(AxisEnum direction)
        {
            Direction = direction;
        }
    }
}
