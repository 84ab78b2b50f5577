/*
 * Builds the handset interface for a ranking round: a game-over unit, a dashboard and a chip unit,
 * which the rank page looks up by type.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
	public class RankWordpadInterface : WordwallWordpadInterface
	{
		protected override void CreatePageIndependentInterfaceUnits()
		{
			AddPageIndependentUnit(new GameOverWordpadInterfaceUnit());
			// The dashboard's left label starts as the rank text for position 1. The rank page
			// later replaces it with the label for the next position as tiles are ranked.
			AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(string.Format(Resources.GameWordpadRank, 1.FormatAsRank()), Resources.WordpadHandsetRestart, Resources.WordpadHandsetRankInstruction, true, false, true, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible));
			AddPageIndependentUnit(new JustChipWordpadInterfaceUnit());
		}
	}
}
