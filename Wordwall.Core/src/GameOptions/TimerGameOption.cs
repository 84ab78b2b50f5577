namespace MILATOR.Wordwall.Core.GameOptions
{
    /// <summary>
    /// Timer Game Option. A game option represented with a timer list control.
    /// </summary>
    public class TimerGameOption : GameOption
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the TimerGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        public TimerGameOption(string xmlTag, int defaultValue)
            : base(xmlTag, defaultValue, false)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the TimerGameOption class.
        /// </summary>
        /// <param name="xmlTag">
        /// Xml tag.
        /// </param>
        public TimerGameOption(string xmlTag)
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
