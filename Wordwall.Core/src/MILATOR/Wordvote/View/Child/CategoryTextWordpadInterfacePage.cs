/*
 * Handset page where a player types entries for one category. The content area shows the category
 * text and a position/total counter. A half-text unit enforces the character and submission
 * limits, and a press-button subroutine gathers the typed text on submit. Non-empty submissions go
 * to the game with the index of the source text field. Redraws show the player's submit count.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Text;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordvote.View.Child
{
    public class CategoryTextWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        private PaintStream submitBehaviour;
        private GridContentWordpadInterfaceUnit contentUnit;
        private HalfTextWordpadInterfaceUnit textUnit;
        private DashboardWordpadInterfaceUnit dashboardUnit;

        private int submissionLimit;
        private int characterLimit;
        private string categoryText;
        private int progressPosition;
        private int progressTotal;

        public override bool IsPackagingEnabled
        {
            get { return true; }
        }
        

        public CategoryTextWordpadInterfacePage(string categoryText, int characterLimit, int submissionLimit, int progressPosition, int progressTotal)
        {
            this.categoryText = categoryText;
            this.characterLimit = characterLimit;
            this.submissionLimit = submissionLimit;
            this.progressPosition = progressPosition;
            this.progressTotal = progressTotal;
        }

        public override void AddPageDependentUnits()
        {
            // The progress label is position and total joined by a slash; for example 3 and 10
            // give "3/10".
            AddDependentUnit(contentUnit = new GridContentWordpadInterfaceUnit(categoryText, null, null, progressPosition.ToString() + "/" + progressTotal.ToString(), WordpadInterface.ContentX, WordpadInterface.ContentY, WordpadInterface.ContentWidth, WordpadInterface.ContentHeight, false, false, false));

            dashboardUnit = (DashboardWordpadInterfaceUnit)FindPageIndependentUnit( typeof(DashboardWordpadInterfaceUnit));

            textUnit = new HalfTextWordpadInterfaceUnit(characterLimit, submissionLimit);
            AddDependentUnit(textUnit);

            // Submit sequence: it runs under a condition on the text box, locks editing, clears
            // motion, hides the cursor, returns all text, whitens the box and updates it.
            submitBehaviour = new PaintStream("submitBehaviour");
            submitBehaviour.AddTextboxCondition(textUnit.TextBox, true);
            submitBehaviour.AddEditLock(true, false, false);
            submitBehaviour.AddMotionClear();
            submitBehaviour.AddChangeVisibility(textUnit.TextCursor, false, true);
            submitBehaviour.AddTextboxReturnAll();
            submitBehaviour.AddChangeColour(textUnit.TextBox, ColourEnum.White);
            submitBehaviour.AddUpdate(textUnit.TextBox);
            AddDependentUnit(new PressButtonSubroutineWordpadInterfaceUnit(submitBehaviour, true));
        }

        public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            // Unlike the opinion and rank pages, RightSpecial here asks the game to move to the
            // next item rather than restart.
            if (KeyEnum.RightSpecial == key)
            {
                game.OnWordpadCommandNext(node.WordpadPlayer);
            }
        }

        /// <summary>
        /// Empty or null text is dropped. The sprite id of the source is mapped to a text-field
        /// index so the game knows which box sent the text.
        /// </summary>
        public override void ProcessTextSubmit(IWordpadGame game, WordpadDeviceNode node, WordpadString textSubmission, int sourceSpriteId)
        {
            string text = textSubmission.ToString();
            if (string.IsNullOrEmpty(text) == false)
            {
                ((IWordwallWordpadGame)game).OnPlayerCommandSubmitText(node.WordpadPlayer, text, GetTextboxFieldIndex(sourceSpriteId));
            }
        }

        protected override void AddToRedrawPaintStream(PaintStream paintStream, Response.Wordpad.Game.WordpadPlayer player, WordpadInterface parentInterface)
        {
            // TextSubmit can be null, in which case only the redraw command is sent. Otherwise it
            // shows the player's SubmitCount.
            if (textUnit.TextSubmit != null)
            {
                paintStream.AddChangeText(textUnit.TextSubmit, new WordpadString(player.SubmitCount.ToString(), ColourEnum.DarkGrey, FontSizeEnum.Medium, WordpadInterface.ControlPanelWidth, 1, false));
            }

            paintStream.AddRedraw();
        }

        protected override Type[] ListRequiredInterfaceUnits()
        {
            // The dashboard is listed as required because the page looks it up by type, although
            // only the text and content units are drawn here.
            return new[] { typeof(DashboardWordpadInterfaceUnit) };
        }
    }
}
