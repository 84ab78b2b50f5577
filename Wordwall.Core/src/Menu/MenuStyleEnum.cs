/*
 * Menu styles; two values are marked Obsolete, QuickExit as the same as Corner.
 */
using System;

namespace MILATOR.Wordwall.Core.Menu
{
	public enum MenuStyleEnum
	{
		None,
		Corner,
		[Obsolete]
		MinimalCorner,
		MinimalCentral,
		[Obsolete("Same as Corner")]
		QuickExit,
		Toolbar
	}
}
