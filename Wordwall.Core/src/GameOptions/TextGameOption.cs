namespace MILATOR.Wordwall.Core.GameOptions
{
    /// <summary>
    /// Text Game Option. A game option represented with a text box control.
    /// </summary>
    public class TextGameOption : GameOption
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the TextGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <param name="forceRebuild">
        /// Whether to force rebuild.
        /// </param>
        public TextGameOption(string xmlTag, string defaultValue, bool forceRebuild)
            : base(xmlTag, defaultValue, forceRebuild)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the TextGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public TextGameOption(string xmlTag)
            : base(xmlTag)
        {
        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// Gets the default value.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                // A null default comes back as null; any non-string value throws on the cast.
                return (string)this.UntypedDefaultValue;
            }
            set
            {
                this.UntypedDefaultValue = value;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            get
            {
                // A null value comes back as null; any non-string value throws on the cast.
                return (string)this.UntypedValue;
            }
            set
            {
                this.UntypedValue = value;
            }
        }
        #endregion
    }
}
