namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
    /// <summary>
    /// A list label shares its zoom group with places at the same position.
    /// </summary>
    public class ListLabelData : LabelData
    {
        public int Position { get; set; }

        /// <summary>
        /// Zoom group is the position which labels and place datas share. The spinner zoom number will be iterated, allowing the level to view the answer placements.
        /// </summary>
        public override int? ZoomGroup
        {
            get { return Position; }
        }
    }
}
