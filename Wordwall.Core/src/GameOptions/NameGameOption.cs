namespace MILATOR.Wordwall.Core.GameOptions
{
    using MILATOR.Webgames.Shared;

    /// <summary>
    /// Name Game Option. A game option represented with a name box control.
    /// </summary>
    public class NameGameOption : GameOption
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the NameGameOption class.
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
        public NameGameOption(string xmlTag, NameModeEnum defaultValue, bool forceRebuild)
            : base(xmlTag, defaultValue, forceRebuild)
        {
        }

        /// <summary>
        /// Initializes a new instance of the NameGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public NameGameOption(string xmlTag)
            : base(xmlTag)
        {
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// Gets the default value.
        /// </summary>
        public NameModeEnum DefaultValue
        {
            get
            {
                // Casting throws if the stored default is not a NameModeEnum, for example when it
                // is null.
                return (NameModeEnum)this.UntypedDefaultValue;
            }
            set
            {
                this.UntypedDefaultValue = value;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public NameModeEnum Value
        {
            get
            {
                // Casting throws if the stored value is not a NameModeEnum, for example when it is
                // null.
                return (NameModeEnum)this.UntypedValue;
            }
            set
            {
                this.UntypedValue = value;
            }
        }
        #endregion
    }
}
