/*
 * Build behaviour that configures an object panel, names the panel type, and says whether tiles
 * start visible.
 */
using System;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal interface IObjectPanelBehaviour : Build.IBuildBehaviour
	{
		void Configure (IObjectPanel panel);
		Type ObjectPanelType { get; }

		bool IsTilesVisibleAtStart { get; }
	}
}
