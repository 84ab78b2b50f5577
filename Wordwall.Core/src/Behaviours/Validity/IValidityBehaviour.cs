/*
 * Reports whether the state is valid, with an error string alongside.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
	internal interface IValidityBehaviour : IBehaviour
	{
		bool IsValid { get; }
		string Error { get; }
	}
}
