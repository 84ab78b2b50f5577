namespace MILATOR.Wordwall.Core.GameOptions
{
    /// <summary>
    /// Spin Game Option. A game option represented with a spin control.
    /// </summary>
    public class SpinGameOption : GameOption
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the SpinGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <param name="label">
        /// The label.
        /// </param>
        /// <param name="minValue">
        /// The minimum value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum value.
        /// </param>
        /// <param name="specialValue">
        /// The special value.
        /// </param>
        /// <param name="forceRebuild">
        /// Whether or not to force rebuild.
        /// </param>
        public SpinGameOption(string xmlTag, int defaultValue, string label, int minValue, int maxValue, string specialValue = null, bool forceRebuild = false)
            : base(xmlTag, defaultValue, forceRebuild)
        {
            // The range is stored without being checked, so a default outside MinValue to
            // MaxValue, or a minimum above the maximum, passes through.
            this.Label = label;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.SpecialValue = specialValue;
        }

        /// <summary>
        /// Initializes a new instance of the SpinGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public SpinGameOption(string xmlTag)
            : base(xmlTag)
        {
        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// Gets the value.
        /// </summary>
        public int Value
        {
            get
            {
                // Unboxing throws if the stored value is not an int, for example when it is null.
                return (int)this.UntypedValue;
            }
            set
            {
                this.UntypedValue = value;
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public int DefaultValue
        {
            get
            {
                // Unboxing throws if the stored default is not an int, for example when it is
                // null.
                return (int)this.UntypedDefaultValue;
            }
            set
            {
                this.UntypedDefaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public string Label { get; set; }
        
        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public int MinValue { get; set; }
        
        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public int MaxValue { get; set; }
        
        /// <summary>
        /// Gets the special value.
        /// </summary>
        public string SpecialValue { get; set; }
        #endregion
    }
}
