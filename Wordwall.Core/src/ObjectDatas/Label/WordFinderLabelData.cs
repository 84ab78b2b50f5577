using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The heading of the letters or of the solutions of a word finder.
	/// </summary>
	public class WordFinderLabelData : LabelData
	{
		public WordFinderLabelData(string text, WordFinderEnum type)
		{
			Text = text;
			Type = type;
		}

		public WordFinderEnum Type { get; private set; }
	}
}
