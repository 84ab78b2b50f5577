namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// Which tile of a wall is its special tile. The values stored in the file are not known, so no member is named; a value read
	/// from a file is kept as its number.
	/// </summary>
	public enum SpecialEnum
	{
	}
}
