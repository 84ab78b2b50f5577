/*
 * Object data for a chip bay; IsRight is just the inverse of the single stored IsLeft flag.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
    public class ChipBayData : ObjectData
    {
        public bool IsLeft { get; set; }

        public bool IsRight { get { return !IsLeft; } set { IsLeft = !value; } }

        public override ObjectStyleEnum Style {  get { return ObjectStyleEnum.ChipBay;  } }

        public ChipBayData()
        {
        }
    }
}
