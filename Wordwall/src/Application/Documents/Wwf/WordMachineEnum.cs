namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// The word machine that shows the tiles. The values stored in the file are not known, so no member is named; a value read
	/// from a file is kept as its number.
	/// </summary>
	public enum WordMachineEnum
	{
	}
}
