/*
 * Picks the object panel behaviour to use for a given page index.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Selectors
{
	internal interface IPanelSelectorBehaviour : IBehaviour
	{
		IObjectPanelBehaviour GetObjectPanelBehaviour (int pageIndex);
	}
}
