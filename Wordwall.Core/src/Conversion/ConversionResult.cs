/*
 * Carries a validity value together with an error text.
 */
namespace MILATOR.Wordwall.Core.Conversion
{
	using Templates.Validity;

	public class ConversionResult
	{
		public ValidityEnum Validity { get; set; }
		public string Error { get; set; }
	} 
} 
