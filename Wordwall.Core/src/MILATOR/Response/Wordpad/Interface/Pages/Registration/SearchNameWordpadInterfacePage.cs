/*
 * Text entry page for searching by id or by name. AddPageDependentUnits must run first: it creates
 * the search unit and a dashboard with a Submit label and a mode label. Redraw sets the player's
 * chip id on that dashboard. Non-empty submitted text goes to the game with the field index of the
 * text box it came from.
 */
using System;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration;
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Response.Wordpad.Interface.Pages.Registration
{
    public class SearchNameWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        private SearchNameWordpadInterfaceUnit searchNameUnit;
        private DashboardWordpadInterfaceUnit dashboardUnit;
        private bool areIdentityIdsNumeric;
        private SearchModeEnum searchMode;
        public SearchNameWordpadInterfacePage(SearchModeEnum searchMode, bool areIdentityIdsNumeric)
        {
            this.areIdentityIdsNumeric = areIdentityIdsNumeric;
            this.searchMode = searchMode;
        }
        public override void AddPageDependentUnits()
        {
            string modeDescriptor = null;
            // Any mode other than these two leaves the descriptor null.
            switch (searchMode)
            {
                case SearchModeEnum.SearchById:
                    modeDescriptor = Resources.WordpadHandsetSearchById;
                    break;
                case SearchModeEnum.SearchByName:
                    modeDescriptor = Resources.WordpadHandsetSearchByName;
                    break;
            }
            AddDependentUnit(searchNameUnit = new SearchNameWordpadInterfaceUnit(searchMode, areIdentityIdsNumeric));
            AddDependentUnit(dashboardUnit = new DashboardWordpadInterfaceUnit(null, Resources.WordpadHandsetSubmit, modeDescriptor, true, false, false, DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible));
        }
        public override void ProcessTextSubmit(IWordpadGame game, WordpadDeviceNode node, WordpadString textSubmission, int sourceSpriteId)
        {
            string text = textSubmission.ToString();
            // Null or empty submissions are dropped and not passed to the game.
            if (!string.IsNullOrEmpty(text))
            {
                (game as IWordwallWordpadGame).OnPlayerCommandSubmitText(node.WordpadPlayer, text, GetTextboxFieldIndex(sourceSpriteId));
            }
        }
        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // The chip id is drawn in white from the player each time the page is redrawn, using
            // the dashboard created in AddPageDependentUnits.
            EditDashboardHelper.AddChangeChipId(paintStream, dashboardUnit, player.ChipId, ColourEnum.White, false);
            paintStream.AddRedraw();
        }
        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new Type[0];
        }
    }
}
