/*
 * Label containers may be horizontal or vertical, or vertical only.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal enum LabelContainerOrientationEnum
	{
		HorizontalOrVertical,
		VerticalOnly,
	}
}
