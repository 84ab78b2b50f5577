namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
	/// <summary>
	/// A tool that restarts the game; the game runs it from Restart and merges several of them
	/// into one MultiRestartToolBehaviour.
	/// </summary>
	internal interface IRestartToolBehaviour : IToolBehaviour
	{
	}
}
