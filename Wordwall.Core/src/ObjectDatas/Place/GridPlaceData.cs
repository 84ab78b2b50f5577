/*
 * Grid cell coordinates with a layout hint. The parameterless constructor marks both coordinates
 * unset with -1.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	public class GridPlaceData : PlaceData
	{
		public GridPlaceData()
		{
			LayoutHint = LayoutHintEnum.NoHint;
			X = -1;
			Y = -1;
		}

		public GridPlaceData(int x, int y, LayoutHintEnum layoutHint = LayoutHintEnum.NoHint)
		{
			X = x;
			Y = y;
			LayoutHint = layoutHint;
		}

		public int X { get; set; }

		public int Y { get; set; }

		public LayoutHintEnum LayoutHint { get; set; }
	}
}
