/*
 * Page shown when a game ends; it adds no units of its own and only requires the shared game-over
 * unit.
 */
using System;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages
{
	internal class CompleteWordpadInterfacePage : WordwallWordpadInterfacePage
	{
		public override void AddPageDependentUnits()
		{

		}

		protected override Type[] ListRequiredInterfaceUnits()
		{
			// Naming the game-over unit here makes the page depend on that page-independent unit
			// being registered by the interface.
			return new[] { typeof(GameOverWordpadInterfaceUnit) };
		}
	}
}
