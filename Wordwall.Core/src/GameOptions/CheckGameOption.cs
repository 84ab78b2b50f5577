namespace MILATOR.Wordwall.Core.GameOptions
{
    /// <summary>
    /// Check Game Option. A game option represented with a checkbox control.
    /// </summary>
    public class CheckGameOption : GameOption
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the CheckGameOption class.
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
        /// <param name="forceRebuild">
        /// Whether to force rebuild.
        /// </param>
        public CheckGameOption(string xmlTag, bool defaultValue, string label, bool forceRebuild = false)
            : base(xmlTag, defaultValue, forceRebuild)
        {
            // The label is set only by this constructor; the tag-only one leaves it null.
            this.Label = label;
        }
        
        /// <summary>
        /// Initializes a new instance of the CheckGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public CheckGameOption(string xmlTag)
            : base(xmlTag)
        {
        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// Gets the label.
        /// </summary>
        public string Label { get; set; }
        
        /// <summary>
        /// Gets the default value.
        /// </summary>
        public bool DefaultValue
        {
            get
            {
                // Unboxing throws if the stored default is not a bool, for example when it is
                // null.
                return (bool)this.UntypedDefaultValue;
            }
            set
            {
                this.UntypedDefaultValue = value;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public bool Value
        {
            get
            {
                // Unboxing throws if the stored value is not a bool, for example when it is null.
                return (bool)this.UntypedValue;
            }
            set
            {
                this.UntypedValue = value;
            }
        }
        #endregion
    }
}
