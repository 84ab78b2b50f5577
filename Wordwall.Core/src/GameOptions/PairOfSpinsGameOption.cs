namespace MILATOR.Wordwall.Core.GameOptions
{
    using MILATOR.Wordwall.Core.ContentDatas;

    /// <summary>
    /// Pair Of Spins Game Option. Holds a value of two numeric values.
    /// </summary>
    public class PairOfSpinsGameOption : GameOption
    {
        /// <summary>
        /// Initializes a new instance of the PairOfSpinsGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        /// <param name="defaultX">
        /// The default value for the X value.
        /// </param>
        /// <param name="defaultY">
        /// The default value for the Y value.
        /// </param>
        /// <param name="labelX">
        /// The label for the X value.
        /// </param>
        /// <param name="labelY">
        /// The label for the Y value.
        /// </param>
        /// <param name="minX">
        /// The minimum X value.
        /// </param>
        /// <param name="maxX">
        /// The maximum X value.
        /// </param>
        /// <param name="minY">
        /// The minimum Y value.
        /// </param>
        /// <param name="maxY">
        /// The maximum Y value.
        /// </param>
        /// <param name="specialValue">
        /// The special value.
        /// </param>
        /// <param name="forceRebuild">
        /// Whether or not to force rebuild.
        /// </param>
        public PairOfSpinsGameOption(string xmlTag, int defaultX, int defaultY, string labelX, string labelY, int minX, int maxX, int minY, int maxY, string specialValue = null, bool forceRebuild = false)
            : base(xmlTag, new IntPair(defaultX, defaultY), forceRebuild)
        {
            // The bounds are only stored here; the constructor does not check that the defaults
            // lie within them or that each minimum is at most its maximum.
            this.LabelX = labelX;
            this.LabelY = labelY;
            this.MinX = minX;
            this.MaxX = maxX;
            this.MinY = minY;
            this.MaxY = maxY;
            // SpecialValue is kept as text, separate from the numeric ranges.
            this.SpecialValue = specialValue;
        }
        
        /// <summary>
        /// Initializes a new instance of the PairOfSpinsGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public PairOfSpinsGameOption(string xmlTag)
            : base(xmlTag)
        {
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public IntPair Value
        {
            get
            {
                // Casting throws if the stored value is not an IntPair.
                return (IntPair)this.UntypedValue;
            }
            set
            {
                this.UntypedValue = value;
            }
        }
        
        /// <summary>
        /// Gets the default value.
        /// </summary>
        public IntPair DefaultValue
        {
            get
            {
                // Casting throws if the stored default is not an IntPair.
                return (IntPair)this.UntypedDefaultValue;
            }
            set
            {
                this.UntypedDefaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the label for the X value.
        /// </summary>
        public string LabelX { get; set; }
        
        /// <summary>
        /// Gets or sets the label for the Y value.
        /// </summary>
        public string LabelY { get; set; }

        /// <summary>
        /// Gets or sets the minimum Y value.
        /// </summary>
        public int MinY { get; set; }

        /// <summary>
        /// Gets or sets the maximum Y value.
        /// </summary>
        public int MaxY { get; set; }

        /// <summary>
        /// Gets or sets the minimum X value.
        /// </summary>
        public int MinX { get; set; }

        /// <summary>
        /// Gets or sets the maximum X value.
        /// </summary>
        public int MaxX { get; set; }

        /// <summary>
        /// Gets or sets the special value.
        /// </summary>
        public string SpecialValue { get; set; }
    }
}
