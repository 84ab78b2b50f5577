namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
    /// <summary>
    /// A place in a list-sort game, either an answer slot or a source slot for unsorted pieces.
    /// </summary>
    public class ListSortPlaceData : PlaceData
    {
        /// <summary>
        /// false: Place is one of the answers, true: Place is a source of a puzzle piece, i.e a puzzle place.
        /// </summary>
        public bool IsUnsorted { get; set; }

        public int AnswerPosition { get; set; }

        public override int? ZoomGroup
        {
            get
            {
                // Sort puzzle places should not belong to any zoom group, so we can iterate the answer zooms when the spinner is activated.
                if (IsUnsorted)
                    return null;

                return AnswerPosition;
            }
        }
    }
}
