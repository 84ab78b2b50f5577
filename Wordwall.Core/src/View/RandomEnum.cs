namespace MILATOR.Wordwall.Core.View
{
    // WARNING Theme's random triggers must be in the same order as ThemeManager's Step 1 define list
    public enum RandomEnum
    {
        /// <summary>
        /// The order must match ThemeManager's Step 1 define list.
        /// </summary>
        None,
        Regular,
        Random,
        Inactive,
    }
}
