/*
 * Submits one player's multiple-choice answer index; the question index may be null.
 */
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces
{
	internal interface IMultichoiceSubmitInterface
	{
		void SubmitMultichoice (Player player, int answer, int? question);
	}
}
