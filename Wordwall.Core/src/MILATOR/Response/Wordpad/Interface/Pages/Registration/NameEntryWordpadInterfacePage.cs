/*
 * Name-entry page with forename and surname fields, a dashboard whose left key submits or edits,
 * and an optional Start key on the right. Two paint streams are built once. The first locks both
 * fields, blocks editing, hides the cursor, labels the left key Edit and shows Start. The second
 * reverses this and labels the left key Submit. A flip-flop unit holds both streams. A redraw
 * applies the locked state directly when a name is already entered, and extra paint streams refill
 * the text boxes with any stored names. Submitted text is forwarded with the field index of its
 * source sprite.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Response.Wordpad.Interface.Pages.Registration
{
    public class NameEntryWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        /// <summary>
        /// Controls the dashboard's right button and key status, the Start steps in both
        /// subroutines, and whether a key press can start the game.
        /// </summary>
        private bool includeStartButton;
        private FieldWordpadInterfaceUnit forenameEntry;
        private FieldWordpadInterfaceUnit surnameEntry;
        private DashboardWordpadInterfaceUnit dashboardUnit;
        /// <summary>
        /// Built once in AddPageDependentUnits and then handed to the flip-flop unit; subroutine1
        /// locks the page and subroutine2 unlocks it.
        /// </summary>
        private PaintStream subroutine1;
        private PaintStream subroutine2;

        /// <summary>
        /// Implements IsPackagingEnabled.
        /// </summary>
        public override bool IsPackagingEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public NameEntryWordpadInterfacePage(bool includeStartButton)
        {
            this.includeStartButton = includeStartButton;
        }

        /// <summary>
        /// Implements AddPageDependentUnits().
        /// </summary>
        public override void AddPageDependentUnits()
        {
            this.AddDependentUnit(new NameEntryWordpadInterfaceUnit());
            // The last argument is the right key's status: Visible when the Start button is
            // included, Hidden otherwise.
            this.AddDependentUnit(dashboardUnit = new DashboardWordpadInterfaceUnit(Resources.WordpadHandsetSubmit, string.Empty,
                Resources.WordpadHandsetNameEntry, true, false,
                this.includeStartButton,
                DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible,
                this.includeStartButton ? DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible : DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden
                ));
            
            // The forename sits in the top field and the surname in the bottom one. Their text
            // boxes are later filled by GetExtraPaintStreams.
            this.AddDependentUnit(forenameEntry = new FieldWordpadInterfaceUnit(Resources.ClassForename, FieldEnum.Top, true));
            this.AddDependentUnit(surnameEntry = new FieldWordpadInterfaceUnit(Resources.ClassSurname, FieldEnum.Bottom, false));

            // subroutine1 : player not entered name yet...
            subroutine1 = new PaintStream("subroutine1");
            // Redraw is true here, so each field's rectangle update is queued inside the
            // subroutine.
            this.AddFieldLock(this.forenameEntry, this.subroutine1, true);
            this.AddFieldLock(this.surnameEntry, this.subroutine1, true);
            // Edit lock on; subroutine2 sends the same call with false.
            this.subroutine1.AddEditLock(true, false, false);
            this.subroutine1.AddMotionClear();
            this.subroutine1.AddChangeVisibility(this.forenameEntry.TextCursor, false, true);
            this.subroutine1.AddTextboxReturnAll();
            // The left label reads Edit while the fields are locked and goes back to Submit in
            // subroutine2.
            EditDashboardHelper.AddChangeLeftText(this.subroutine1, this.dashboardUnit, Resources.WordpadHandsetEdit, true);
            // The Start steps are added only when the button is included. subroutine2 hides the
            // right side again under the same condition.
            if (this.includeStartButton)
            {
                EditDashboardHelper.AddRightAction(this.subroutine1, this.dashboardUnit);
                EditDashboardHelper.AddChangeRightText(this.subroutine1, this.dashboardUnit, Resources.WordpadHandsetStart, false);
                EditDashboardHelper.AddChangeRightVisible(this.subroutine1, this.dashboardUnit, true, true);
            }

            // subroutine2 : player has entered name...
            subroutine2 = new PaintStream("subroutine2");
            this.RemoveFieldLock(this.forenameEntry, this.subroutine2, true);
            this.RemoveFieldLock(this.surnameEntry, this.subroutine2, true);
            this.subroutine2.AddEditLock(false, false, false);
            this.subroutine2.AddMotionStandardBlink(this.forenameEntry.TextCursor);
            EditDashboardHelper.AddChangeLeftText(this.subroutine2, this.dashboardUnit, Resources.WordpadHandsetSubmit, true);
            if (this.includeStartButton)
            {
                EditDashboardHelper.AddChangeRightVisible(this.subroutine2, this.dashboardUnit, false, true);
            }

            // add flipflop...
            this.AddDependentUnit(new FlipFlopSubroutineWordpadInterfaceUnit(subroutine1, subroutine2, true, true));
        }

        /// <summary>
        /// Private method for setting a field's lock.
        /// </summary>
        private void AddFieldLock(FieldWordpadInterfaceUnit field, PaintStream paint, bool redraw)
        {
            // Greys the field's rectangle, updates it only when asked, and hides the text-mode
            // sprite if the field has one; a field with no text-mode sprite skips that step.
            paint.AddChangeColour(field.Rectangle, ColourEnum.Grey);
            if (redraw) paint.AddUpdate(field.Rectangle);
            if (field.TextMode != null) paint.AddChangeVisibility(field.TextMode, false, redraw);
        }

        /// <summary>
        /// Private method for removing a field's lock.
        /// </summary>
        private void RemoveFieldLock(FieldWordpadInterfaceUnit field, PaintStream paint, bool redraw)
        {
            // Mirror of AddFieldLock: the rectangle goes back to Black and the text-mode sprite is
            // shown again.
            paint.AddChangeColour(field.Rectangle, ColourEnum.Black);
            if (redraw) paint.AddUpdate(field.Rectangle);
            if (field.TextMode != null) paint.AddChangeVisibility(field.TextMode, true, redraw);
        }

        /// <summary>
        /// Implements AddToRedrawPaintStream().
        /// </summary>
        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // A player who has already entered a name gets the same locked state that subroutine1
            // produces. It is built straight into this stream, mostly with redraw set to false, so
            // the page opens locked.
            if (player.NameEntered)
            {
                this.AddFieldLock(this.forenameEntry, paintStream, false);
                this.AddFieldLock(this.surnameEntry, paintStream, false);
                EditDashboardHelper.AddChangeLeftText(paintStream, this.dashboardUnit, Resources.WordpadHandsetEdit, false);
                if (this.includeStartButton)
                {
                    EditDashboardHelper.AddChangeRightText(paintStream, this.dashboardUnit, Resources.WordpadHandsetStart, false);
                    EditDashboardHelper.AddChangeRightVisible(paintStream, this.dashboardUnit, true, true);
                }
                paintStream.AddEditLock(true, false, false);
                paintStream.AddMotionClear();
                paintStream.AddChangeVisibility(this.forenameEntry.TextCursor, false, false);
            }

            // The chip id is written for every player. Only anonymous players get the redraw here,
            // because for named players the extra streams from GetExtraPaintStreams end with their
            // own AddRedraw.
            EditDashboardHelper.AddChangeChipId(paintStream, this.dashboardUnit, player.ChipId, ColourEnum.BrightBlue, false);
            if (player.IsAnonymous()) paintStream.AddRedraw();
        }

        /// <summary>
        /// Implements GetExtraPaintStreams().
        /// </summary>
        protected override PaintStream[] GetExtraPaintStreams(WordpadPlayer player)
        {
            // Anonymous players get no extra streams, so their text boxes are not filled.
            if (player.IsAnonymous())
            {
                return null;
            }
            else if (player.HasForenameAndSurname())
            {
                // Both names are stored, so there are two streams. Only the second carries
                // AddRedraw, so both boxes are set before the single redraw.
                PaintStream[] streams = new PaintStream[2] { new PaintStream("forenameData"), new PaintStream("surnameData") };

                streams[0].AddTextboxSet(this.forenameEntry.TextBox, true,
                    new WordpadString(player.Forename, ColourEnum.White, FontSizeEnum.Large, 0));
                streams[1].AddTextboxSet(this.surnameEntry.TextBox, true,
                    new WordpadString(player.Surname, ColourEnum.White, FontSizeEnum.Large, 0));
                streams[1].AddRedraw();

                return streams;
            }
            else if (player.HasForename())
            {
                // Only one name is known, so a single stream fills that field and ends with the
                // redraw.
                PaintStream[] streams = new PaintStream[1] { new PaintStream("forenameData") };

                streams[0].AddTextboxSet(this.forenameEntry.TextBox, true,
                    new WordpadString(player.Forename, ColourEnum.White, FontSizeEnum.Large, 0));
                streams[0].AddRedraw();

                return streams;
            }
            else if (player.HasSurname())
            {
                PaintStream[] streams = new PaintStream[1] { new PaintStream("surnameData") };

                streams[0].AddTextboxSet(this.surnameEntry.TextBox, true,
                    new WordpadString(player.Surname, ColourEnum.White, FontSizeEnum.Large, 0));
                streams[0].AddRedraw();

                return streams;
            }

            // A non-anonymous player with neither name stored gets no extra streams.
            return null;
        }

        /// <summary>
        /// Implements ProcessKeyPress().
        /// </summary>
        public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            // The key value itself is not checked. Any key starts the game, but only when the
            // Start button is included and the player's name is already entered.
            if (this.includeStartButton && ((WordpadPlayer)node.Player).NameEntered)
            {
                game.OnWordpadCommandStart(node.WordpadPlayer);
            }
        }

        /// <summary>
        /// Implements ProcessTextSubmit().
        /// </summary>
        public override void ProcessTextSubmit(IWordpadGame game, WordpadDeviceNode node, WordpadString text, int sourceSpriteId)
        {
            (game as IWordwallWordpadGame).OnPlayerCommandSubmitText(node.WordpadPlayer, text.ToString(), GetTextboxFieldIndex(sourceSpriteId));
        }
    }
}
