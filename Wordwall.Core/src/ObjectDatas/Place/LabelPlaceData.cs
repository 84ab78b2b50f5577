using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place of a labelling activity: the main area over the image, a storage container of
	/// labels, the answer place of an item at its point on the image, or the chip area nested in
	/// an answer place. X and Y are fractions of the image's width and height.
	/// </summary>
	public class LabelPlaceData : PlaceData
	{
		/// <summary>
		/// The main area over the image.
		/// </summary>
		public LabelPlaceData()
		{
			Type = LabelPlaceEnum.MainArea;
		}

		/// <summary>
		/// A storage container holding up to tileCapacity labels.
		/// </summary>
		public LabelPlaceData(int index, int tileCapacity)
		{
			Type = LabelPlaceEnum.Storage;
			Index = index;
			TileCapacity = tileCapacity;
		}

		/// <summary>
		/// The answer place of an item, at the item's point on the image.
		/// </summary>
		public LabelPlaceData(Item answerItem)
		{
			Type = LabelPlaceEnum.Answer;
			Index = answerItem.Index;
			X = answerItem.Float1;
			Y = answerItem.Float2;
		}

		/// <summary>
		/// The chip area nested in an answer place, at the same point.
		/// </summary>
		public LabelPlaceData(LabelPlaceData parent)
		{
			Type = LabelPlaceEnum.ChipArea;
			Index = parent.Index;
			X = parent.X;
			Y = parent.Y;
		}

		public LabelPlaceEnum Type { get; private set; }

		public int Index { get; private set; }

		public double X { get; private set; }

		public double Y { get; private set; }

		public int TileCapacity { get; set; }

		public bool IsTransparent { get; set; }
	}
}
