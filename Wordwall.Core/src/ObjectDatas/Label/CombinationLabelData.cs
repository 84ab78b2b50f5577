namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The name of a group, shown on its deck.
	/// </summary>
	public class CombinationLabelData : LabelData
	{
		public CombinationLabelData(string text, int deck)
		{
			Text = text;
			Deck = deck;
		}

		public int Deck { get; private set; }
	}
}
