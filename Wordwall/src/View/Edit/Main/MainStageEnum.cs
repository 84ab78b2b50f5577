namespace MILATOR.Wordwall.View.Edit.Main
{
	/// <summary>
	/// The stages of a document, in the order of the stage bar; callers compare stages with &lt; and &gt;=.
	/// </summary>
	public enum MainStageEnum
	{
		Template,
		Content,
		Game,
		Wordpad,
		Webgame,
		Play,
		Review
	}
}
