namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place on the conveyor at Position; Side says which exit it stands for, or Undefined.
	/// </summary>
	public class ConveyorPlaceData : PlaceData
	{
		public ConveyorPlaceData(int position, ConveyorSideEnum side)
		{
			Position = position;
			Side = side;
		}

		public int Position { get; private set; }

		public ConveyorSideEnum Side { get; private set; }
	}
}
