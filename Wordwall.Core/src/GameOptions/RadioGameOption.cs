namespace MILATOR.Wordwall.Core.GameOptions
{
    /// <summary>
    /// Radio Game Option. Labelled to provide clarity to the user.
    /// </summary>
    public class RadioGameOption : GameOption
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the RadioGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <param name="labels">
        /// The labels.
        /// </param>
        /// <param name="forceRebuild">
        /// Whether to force rebuild.
        /// </param>
        public RadioGameOption(string xmlTag, int defaultValue, string[] labels, bool forceRebuild)
            : base(xmlTag, defaultValue, forceRebuild)
        {
            // The labels are stored without any check against the default index, so an index
            // outside the array is not rejected here.
            this.Labels = labels;
        }
        
        /// <summary>
        /// Initializes a new instance of the RadioGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public RadioGameOption(string xmlTag)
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
                // The value is an index into Labels; unboxing throws if it is not an int.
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
                // Unboxing throws if the stored default is not an int.
                return (int)this.UntypedDefaultValue;
            }
            set
            {
                this.UntypedDefaultValue = value;
            }
        }

        /// <summary>
        /// Gets the labels.
        /// </summary>
        public string[] Labels { get; set; }
        #endregion
    }
}
