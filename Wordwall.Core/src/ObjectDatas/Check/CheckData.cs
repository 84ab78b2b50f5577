/*
 * Abstract base for check objects. It fixes the style to Check and holds the checked flag, a
 * count, a maximum count and a palette index as plain settable properties.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Check
{
	public abstract class CheckData : ObjectData
	{
		public
            override
            ObjectStyleEnum Style
        {
            get
            {
                return ObjectStyleEnum.Check;
            }
        }

        public bool IsChecked
        {
            get;
            set;
        }

        public int Count
        {
            get;
            set;
        }

        public int MaxCount
        {
            get;
            set;
        }

		public int PaletteIndex
		{
			get;
			set;
		}
	}
}
