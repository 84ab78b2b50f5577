namespace MILATOR.Wordwall.Core.Behaviours.Exit
{
	/// <summary>
	/// Any object using this behaviour represents the Exit button within the game.
	/// </summary>
    internal interface IExitBehaviour : IBehaviour
    {
		/// <summary>
		/// Called when the game asks to exit.
		/// </summary>
		void OnGameCommandRequestExit();
    }
}
