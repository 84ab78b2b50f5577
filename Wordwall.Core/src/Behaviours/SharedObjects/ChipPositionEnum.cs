/*
 * Where chips sit: in their bays or on the choices.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects
{
	public enum ChipPositionEnum
	{
		InBays,
		OnChoices,
	}
}
