/*
 * Label text for a sortable list whose zoom group comes from its answer position.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	public class ListSortLabelData : LabelData, IIsUnsortedObjectData
	{
        public ListSortLabelData(bool isUnsorted, string text, int answerPosition = -1)
        {
            IsUnsorted = isUnsorted;
            AnswerPosition = answerPosition;
            Text = text;
        }

        public bool IsUnsorted { get; set; }

		public int AnswerPosition { get; set; }

		public override int? ZoomGroup
		{
			get
			{
				// Example: a sorted label with AnswerPosition 2 has zoom group 2, and an unsorted
				// one has -1.
				return IsUnsorted ? -1 : AnswerPosition;
			}
		}
	}
}
