/*
 * Holds a label's text with a boolean position and a split number. GetSplitCopy builds a new label
 * with the same text and position but a different split.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	public class BooleanLabelData : LabelData, ISplitLabelData
	{
		public BooleanLabelData(string text, bool position, int split = 0)
		{
			Text = text;
			Position = position;
			Split = split;
		}

		public bool Position { get; private set; }

		public int Split { get; private set; }

		public LabelData GetSplitCopy(int split)
		{
            return new BooleanLabelData(Text, Position, split);
		}
	}
}
