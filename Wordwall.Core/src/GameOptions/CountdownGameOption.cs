namespace MILATOR.Wordwall.Core.GameOptions
{
    /// <summary>
    /// Countdown Game Option. A game option represented with a countdown list control.
    /// </summary>
    public class CountdownGameOption : GameOption
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the CountdownGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        public CountdownGameOption(string xmlTag, int defaultValue)
            : base(xmlTag, defaultValue, false)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the CountdownGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public CountdownGameOption(string xmlTag)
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
        #endregion
    }
}
