namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// The kind of match-up (version 3 files). The values stored in the file are not known, so no member is named; a value read
	/// from a file is kept as its number.
	/// </summary>
	public enum MatchUpEnum
	{
	}
}
