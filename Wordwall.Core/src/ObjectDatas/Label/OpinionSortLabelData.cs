using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// One statement of an opinion scale to sort onto, or the heading of the unsorted tiles.
	/// </summary>
	public class OpinionSortLabelData : LabelData, IIsUnsortedObjectData
	{
		/// <summary>
		/// The heading of the unsorted tiles.
		/// </summary>
		public OpinionSortLabelData(string text)
		{
			Text = text;
			PositionOnScale = -1;
			IsUnsorted = true;
		}

		public OpinionSortLabelData(int positionOnScale, string text)
		{
			PositionOnScale = positionOnScale;
			Text = text;
		}

		public int PositionOnScale { get; private set; }

		public bool IsUnsorted { get; private set; }
	}
}
