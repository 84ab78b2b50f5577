/*
 * Shows the name a player has picked, with the forename and surname on their own text sprites,
 * along with the player's chip id. A dashboard labels the left key Back and hides the right key.
 * Left is the only key handled, and it sends the player back to the lobby.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Response.Wordpad.Interface.Pages.Registration
{
    public class NamePickedWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        private NamePickedWordpadInterfaceUnit pickNameUnit;
        private DashboardWordpadInterfaceUnit dashboardUnit;

        /// <summary>
        /// Implements IsPackagingEnabled.
        /// </summary>
        public override bool IsPackagingEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Implements AddPageDependentUnits().
        /// </summary>
        public override void AddPageDependentUnits()
        {
            // The reference is kept because the redraw writes into this unit's forename and
            // surname text sprites.
            this.AddDependentUnit(pickNameUnit = new NamePickedWordpadInterfaceUnit());
            
            // The right label is null and the right key status is Hidden, so Back is the only
            // action offered.
            this.AddDependentUnit(this.dashboardUnit = new DashboardWordpadInterfaceUnit(
                Resources.WordpadHandsetBack, null,
                Resources.WordpadHandsetNamePicked, true, true, false,
                DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible, DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden));
        }

        /// <summary>
        /// Implements ProcessKeyPress().
        /// </summary>
        public override void ProcessKeyPress(IWordpadGame game, Device.WordpadDeviceNode node, KeyEnum key)
        {
            // Only Left is handled; any other key does nothing.
            switch (key)
            {
                case KeyEnum.Left:
                    game.OnWordpadCommandLobby(node.WordpadPlayer,true);
                    break;
            }
        }

        /// <summary>
        /// Implements AddToRedrawPaintStream().
        /// </summary>
        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // Both names are drawn white in the medium font with the width value 160 that the
            // other pages also use.
            paintStream.AddChangeText(this.pickNameUnit.ForenameText, new WordpadString(player.Forename, ColourEnum.White, FontSizeEnum.Medium, 160));
            paintStream.AddChangeText(this.pickNameUnit.SurnameText, new WordpadString(player.Surname, ColourEnum.White, FontSizeEnum.Medium, 160));
            EditDashboardHelper.AddChangeChipId(paintStream, this.dashboardUnit, player.ChipId, ColourEnum.BrightBlue, false);
            // The chip id and names appear together in this one redraw.
            paintStream.AddRedraw();
        }
    }
}
