namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
	/// <summary>
	/// What happens, at the start of the game, to players who joined before it.
	/// </summary>
	internal enum StartOfGameEnum
	{
		/// <summary>
		/// They are started in the order they joined.
		/// </summary>
		DontShuffle,
		/// <summary>
		/// Nothing: they wait until they start themselves.
		/// </summary>
		DoNothing,
	}
}
