namespace MILATOR.Wordwall.Core.Templates.Validity
{
    /// <summary>
    /// Numbering starts at 1, so a default value of 0 matches none of the named values.
    /// </summary>
    public enum ValidityEnum
    {
        OK = 1, // content is valid
        RequiresConfirmation = 2, // content is valid but could be improved, suggest that user corrects it but allow them to continue anyway
        /// <summary>
        /// BlockProgress and BlockProgressAndConversion differ only in whether conversion is still
        /// offered.
        /// </summary>
        BlockProgress = 3, // content is invalid (cannot generate output) so request that the user fixes it or quit
        BlockProgressAndConversion = 4, // content is invalid, but in this case template cannot convert to working content
        /// <summary>
        /// OK and OKButBlockConversion are both valid content; only the second stops conversion.
        /// </summary>
        OKButBlockConversion = 5, // content suggests a conversion, so block progress completely
    }
}
