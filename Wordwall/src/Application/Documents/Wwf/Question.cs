namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// One quiz or test question of a file. Its fields are not known from the files that use it.
	/// </summary>
	public class Question
	{
	}
}
