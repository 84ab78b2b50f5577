/*
 * Submits free text from a player, with no tile or marking attached.
 */
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces
{
	internal interface ITextObjectSubmitInterface
	{
		void SubmitTextAnswer (Player player, string text);
	}
}
