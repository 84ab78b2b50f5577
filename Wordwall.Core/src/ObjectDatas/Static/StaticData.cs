/*
 * Object data for a fixed graphic, chosen by one StaticEnum value and reported with the Static
 * style.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Static
{
    public class StaticData : ObjectData
    {
        public StaticEnum Graphic { get; set; }

        public override ObjectStyleEnum Style { get { return ObjectStyleEnum.Static; } }

        public StaticData(StaticEnum graphic)
        {
            Graphic = graphic;
        }
    }
}
