/*
 * Pairs a conversion permission value with an optional list of pick strings; the shared NotAllowed
 * instance has a null pick list.
 */
namespace MILATOR.Wordwall.Core.Conversion
{
	using System.Collections.Generic;
	using Templates.Conversion;

	public class ConversionAllowed
	{
		public ConversionAllowed(ConversionAllowedEnum allowed, IEnumerable<string> pickList)
		{
			Allowed = allowed;
			PickList = pickList;
		}

		public ConversionAllowedEnum Allowed { get; set; }
		public IEnumerable<string> PickList { get; set; }
		
		public static readonly ConversionAllowed NotAllowed = new ConversionAllowed(ConversionAllowedEnum.NotAllowed, null);
	}
}
