namespace MILATOR.Wordwall.Core.Templates.Conversion
{
    /// <summary>
    /// The result of checking whether content can be converted to another layout.
    /// </summary>
    public enum ConversionAllowedEnum
    {
        /// <summary>
        /// NotAllowed and MoreDataRequired both block the conversion outright.
        /// </summary>
        NotAllowed, // template doesn't know which layouts can convert content, so block
        SelectionRequired, // layout requires manual selection of data elements
        MoreDataRequired, // there isn't enough data to convert content, so block
        SelectionAndMoreDataRequired, // layout requires manual selection and more data
        NoProblem, // there's more than enough data, no special selection required
        /// <summary>
        /// Means no fixed answer applies, and the decision is left to a function call.
        /// </summary>
        EvaluateWithFunction, // the Match Up template uses this value when items are mixed simple and double strings
    }
}
