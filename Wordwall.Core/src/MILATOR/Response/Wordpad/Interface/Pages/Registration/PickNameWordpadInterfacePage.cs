/*
 * Lets a player scroll through identity choices and pick one. Up and Down ask the game for the
 * previous or next choice, Right selects the current one, and Left goes back to the lobby.
 * Non-empty text submissions are passed to the game. A redraw handles three states: a name already
 * entered (the chosen name is shown with the selection controls hidden), no choices (the player's
 * own names are shown with the cursors hidden), and a list of choices (the entry at IdentityIndex
 * is shown). Every state ends with the chip id and a redraw.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Response.Wordpad.Interface.Pages.Registration
{
    public class PickNameWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        private PickNameWordpadInterfaceUnit pickNameUnit;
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
            // The unit's text and cursor sprites are updated in AddToRedrawPaintStream.
            this.AddDependentUnit(pickNameUnit = new PickNameWordpadInterfaceUnit());
            
            // Back on the left and Select on the right, with both keys Visible; the redraw later
            // hides the right button once a name is entered.
            this.AddDependentUnit(this.dashboardUnit = new DashboardWordpadInterfaceUnit(
                Resources.WordpadHandsetBack, Resources.WordpadHandsetSelect,
                Resources.WordpadHandsetPickName, true, true, true,
                DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible));
        }

        /// <summary>
        /// Implements ProcessKeyPress().
        /// </summary>
        public override void ProcessKeyPress(IWordpadGame game, Device.WordpadDeviceNode node, KeyEnum key)
        {
            // Keys not listed here are ignored.
            switch (key)
            {
                case KeyEnum.Left:
                    game.OnWordpadCommandLobby(node.WordpadPlayer, true);
                    break;
                // Right confirms the choice on screen, while Up and Down only move through the
                // list. The new position comes back through IdentityIndex on the next redraw.
                case KeyEnum.Right:
                    (game as IWordwallWordpadGame).OnPlayerCommandSelect(node.WordpadPlayer, SelectEnum.Select);
                    break;
                case KeyEnum.Up:
                    (game as IWordwallWordpadGame).OnPlayerCommandSelect(node.WordpadPlayer, SelectEnum.Previous);
                    break;
                case KeyEnum.Down:
                    (game as IWordwallWordpadGame).OnPlayerCommandSelect(node.WordpadPlayer, SelectEnum.Next);
                    break;
            }
        }

        /// <summary>
        /// Implements ProcessTextSubmit().
        /// </summary>
        public override void ProcessTextSubmit(IWordpadGame game, Device.WordpadDeviceNode node, WordpadString textSubmission, int sourceSpriteId)
        {
            string text = textSubmission.ToString();
            // A null or empty string, such as a blank submit, is dropped before it reaches the
            // game.
            if (!string.IsNullOrEmpty(text))
            {
                (game as IWordwallWordpadGame).OnPlayerCommandSubmitText(node.WordpadPlayer, text, GetTextboxFieldIndex(sourceSpriteId));
            }
        }

        /// <summary>
        /// Implements AddToRedrawPaintStream().
        /// </summary>
        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // Once a name is entered there is nothing left to pick, so the Select button, its
            // label and both scroll cursors are hidden.
            if (player.NameEntered)
            {
                paintStream.AddChangeText(this.pickNameUnit.ForenameText, new WordpadString(player.Forename, ColourEnum.White, FontSizeEnum.Medium, 160));
                paintStream.AddChangeText(this.pickNameUnit.SurnameText, new WordpadString(player.Surname, ColourEnum.White, FontSizeEnum.Medium, 160));
                paintStream.AddChangeVisibility(this.dashboardUnit.RightButton, false, false);
                paintStream.AddChangeVisibility(this.dashboardUnit.RightText, false, false);
                paintStream.AddChangeVisibility(this.pickNameUnit.RightCursor, false, false);
                paintStream.AddChangeVisibility(this.pickNameUnit.LeftCursor, false, false);
            }
            else if (player.IdentityChoices == null)
            {
                // With no choice list, the player's own stored names are shown and the cursors are
                // hidden because there is nothing to scroll.
                paintStream.AddChangeText(this.pickNameUnit.ForenameText, new WordpadString(player.Forename, ColourEnum.White, FontSizeEnum.Medium, 160));
                paintStream.AddChangeText(this.pickNameUnit.SurnameText, new WordpadString(player.Surname, ColourEnum.White, FontSizeEnum.Medium, 160));
                paintStream.AddChangeVisibility(this.pickNameUnit.RightCursor, false, false);
                paintStream.AddChangeVisibility(this.pickNameUnit.LeftCursor, false, false);
            }
            else
            {
                // Bounds check on the index. For example, with 3 choices and IdentityIndex 3 the
                // name text is left as it was, while IdentityIndex 1 shows the second choice.
                if (player.IdentityChoices.Length > player.IdentityIndex)
                {
                    var identityChoice = player.IdentityChoices[player.IdentityIndex];
                    paintStream.AddChangeText(this.pickNameUnit.ForenameText, new WordpadString(identityChoice.Forename, ColourEnum.White, FontSizeEnum.Medium, 160));
                    paintStream.AddChangeText(this.pickNameUnit.SurnameText, new WordpadString(identityChoice.Surname, ColourEnum.White, FontSizeEnum.Medium, 160));
                }

                // With one choice, or none, there is nothing to scroll to, so both cursors are
                // hidden. With two or more they stay as they are.
                if (player.IdentityChoices.Length < 2)
                {
                    paintStream.AddChangeVisibility(this.pickNameUnit.LeftCursor, false, false);
                    paintStream.AddChangeVisibility(this.pickNameUnit.RightCursor, false, false);
                }
            }

            // Reached in all three states, so the chip id and the final redraw always follow the
            // name changes.
            EditDashboardHelper.AddChangeChipId(paintStream, this.dashboardUnit, player.ChipId, ColourEnum.BrightBlue, false);
            paintStream.AddRedraw();
        }
    }
}
