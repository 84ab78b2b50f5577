/*
 * A tile in one row of a tally table. Label tiles just hold text. A tally-column tile is bound to
 * a GraphData, forwards increment, decrement and set calls for its row, and rewrites its primary
 * text as tally markup whenever the graph raises HasChanged. The row doubles as palette index and
 * category index.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class TallyTileData : TileData, IScorableObjectData, ICategorisableObjectData
    {
        private readonly GraphData graphData;

        public TallyTileData(string itemLabel, int row)
           
        {
            Column = ColumnEnum.Item;
            Row = row;
            PrimaryText  = itemLabel;
            PaletteIndex = row;

        }

        /// <summary>
        /// A two-argument call binds to the constructor above, because C# prefers the overload
        /// without the optional parameter; this one is reached only when a column is passed.
        /// </summary>
        public TallyTileData(string itemLabel, int row, ColumnEnum column = ColumnEnum.Item)
        {
            Column = column;
            Row    = row;
            PrimaryText  = itemLabel;
            PaletteIndex = row;
        }

        public TallyTileData(GraphData graphData, int row)
        {
            Column    = ColumnEnum.Tally;
            Row       = row;
            this.graphData = graphData;
            Shape = TileShapeEnum.PanelDefined;
            // Sets the text once at construction, before any change event has fired.
            UpdateTally();
            PaletteIndex = row;

            if (this.graphData != null)
                this.graphData.HasChanged += (s, e) => UpdateTally();
        }

        public ColumnEnum Column { get; private set; }
        public int Row { get; private set; }

        public void IncrementValue() {
            // Tiles built without graph data ignore value changes.
            if (graphData != null)
                graphData.IncrementValue(Row);
        }

        public void DecrementValue() {
            if (graphData != null)
                graphData.DecrementValue(Row);
        }

        public void SetValue(int value) {
            if (graphData != null)
                graphData.SetValue(Row, value);
        }

        private void UpdateTally() {
            if (graphData == null) return;
            int value = graphData.GetValue(Row);
			PrimaryText = WordwallXmlHelper.ConvertTallyToWordwallXml(value);
        }

        public enum ColumnEnum
        {
            Letter,
            Item,
            Tally
        }

        public int CategoryIndex => Row;
        public bool IsCategoryObject => true;
    }
}
