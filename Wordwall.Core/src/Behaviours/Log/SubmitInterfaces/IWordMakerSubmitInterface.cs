/*
 * Submits a player's word-maker answer together with a point count.
 */
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces
{
	internal interface IWordMakerSubmitInterface
	{
		void SubmitWordMakerAnswer (Player player, string answer, int numberOfPoints);
	}
}
