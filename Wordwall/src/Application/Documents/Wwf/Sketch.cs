namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// The objects drawn on a wall (stored after a "#!Sketch" marker at the end of the file). Its fields are not known from the files that use it.
	/// </summary>
	public class Sketch
	{
	}
}
