namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
	/// <summary>
	/// A tool that reveals the answers; the game runs it from RevealAnswers.
	/// </summary>
	internal interface IRevealAnswersToolBehaviour : IToolBehaviour
	{
	}
}
