/*
 * Submits a virtual player's score together with the answer text.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces
{
	internal interface IConveyorSubmitInterface
	{
		void SubmitVirtualPlayerScore (int score, string answer);
	}
}
