/*
 * Results store that can be reset with a single parameterless call.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
	internal interface IResetableResults
	{
		void Reset();
	}
}
