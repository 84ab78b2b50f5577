namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// The colour scheme a wall's tiles and drawings use. Its fields are not known from the files that use it.
	/// </summary>
	public class Scheme
	{
	}
}
