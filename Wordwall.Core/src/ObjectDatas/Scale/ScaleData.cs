/*
 * Object data for a scale whose range always starts at zero. Its maximum is either a fixed value
 * given at construction or read on each access from attached graph data. Which of the two applies
 * depends on the constructor used. Orientation is set once by the constructor.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Graph;

namespace MILATOR.Wordwall.Core.ObjectDatas.Scale
{
    public class ScaleData : ObjectData
    {
        public ScaleOrientation Orientation { get; private set; }

        public double Min { get { return 0; } }

        /// <summary>
        /// Graph data, when present, takes priority, so the maximum follows that data as it
        /// changes.
        /// </summary>
        public double Max { get { return (totalData != null) ? totalData.GetMax() : max; } }

        public bool IsNumber { get; set; }

        public override ObjectStyleEnum Style { get { return ObjectStyleEnum.Scale; } }

        private readonly GraphData totalData;

        private double max;

        // Working from data to be given measurements
        public ScaleData(ScaleOrientation orientation, double max, bool isNumber = false)
        {
            Orientation = orientation;
            this.max = max;
            IsNumber = isNumber;
        }

        // Working from measurements given with being given the data
        public ScaleData(ScaleOrientation orientation, bool isNumber, GraphData totalData)
        {
            Orientation = orientation;
            IsNumber = isNumber;
            this.totalData = totalData;
        }
    }
}
