/*
 * Creates a multiline texting area with up and down arrows, a character count, a text-mode
 * indicator and an optional submission counter, all in one broadcast. The resource references are
 * kept in properties so visibility can later be switched through a supplied paint stream.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Text
{
    using System;
    using Response.Wordpad.Interface;
    using Response.Wordpad.Interface.Font;
    using Response.Wordpad.Interface.Units;

    public class TextWordpadInterfaceUnit :
        WordpadInterfaceUnit
    {
        #region Properties (9)
        
        /// <summary>
        /// Each reference is set once in the constructor and read by SetVisibility and by outside
        /// code.
        /// </summary>
        public ResourceReference TextRect { get; private set; }
        public ResourceReference UpArrow { get; private set; }
        public ResourceReference DownArrow { get; private set; }
        public ResourceReference TextBox { get; private set; }
        public ResourceReference ScrollBar { get; private set; }
        public ResourceReference TextCursor { get; private set; }
        public ResourceReference TextMode { get; private set; }
        public ResourceReference TextCount { get; private set; }
        public ResourceReference TextSubmit { get; private set; }

        #endregion Properties

        #region Constructors (1)

        public TextWordpadInterfaceUnit(int maxCharacters, int maxSubmissions)
        {
            this.CreateBroadcasts(1);

            // Each arrow gets two palettes and a key, so pressing Up or Down switches that arrow's
            // image.
            this.Broadcast.AddCreateImage(this.UpArrow = this.Sprite(), this.Palette(), this.Palette(), x: 151, y: 12, image: WordpadInterface.FlatUpCursor, keyToFlipImage: KeyEnum.Up);
            this.Broadcast.AddCreateImage(this.DownArrow = this.Sprite(), this.Palette(), this.Palette(), x: 151, y: 97, image: WordpadInterface.FlatDownCursor, keyToFlipImage: KeyEnum.Down);
            this.Broadcast.AddCreateRectangle(this.TextRect = this.Sprite(), 0, 12, 150, 93, ColourEnum.DarkGrey, false);

            this.Broadcast.AddCreateTextCount(this.TextCount = this.Sprite(), 2, 1);
            this.Broadcast.AddCreateTextMode(this.TextMode = this.Sprite(), 140, 1);
            // The textbox, scroll bar and cursor references are allocated before the multiline
            // textbox is created, so they exist as resources even though only the textbox is
            // passed to that call.
            this.TextBox = this.Textbox();
            this.ScrollBar = this.Sprite();
            this.TextCursor = this.Cursor();

            // The character limit is capped at 250, so a maxCharacters of 400 gives 250 while 100
            // stays 100.
            this.Broadcast.AddCreateMultilineTextbox(
                this.TextBox,
                FontSizeEnum.Large,
                4,
                19,
                140,
                Math.Min(250, maxCharacters),
                5,
                true,
                true,
                FontHelper.IsExtendedAllowed,
                FontHelper.IsExtendedAllowed ? PaintStream.TextboxDefaultEnum.LowerCaseExtended : PaintStream.TextboxDefaultEnum.LowerCase,
                151,
                22,
                159,
                95,
                ColourEnum.Yellow,
                true);

            // A submission limit of 0 leaves out the counter; otherwise a count starting at "0" is
            // drawn at x 67, followed by "/ " and the limit at x 77.
            if (maxSubmissions != 0)
            {
                this.Broadcast.AddCreateText(this.TextSubmit = this.Sprite(), new WordpadString("0", ColourEnum.Black, FontSizeEnum.Small, 160), 67, 1, false, TextAlignEnum.Left);
                this.Broadcast.AddCreateText(this.Sprite(), new WordpadString("/ " + maxSubmissions, ColourEnum.Black, FontSizeEnum.Small, 160), 77, 1, false, TextAlignEnum.Left);
            }

            this.Broadcast.DebugName = "textingUnit";
            this.AddMainEntryCalls();
        }

        /// <summary>
        /// Adds commands to the given paint stream rather than to the unit's own broadcast. It
        /// toggles six resources; the text count, text mode and submission count are left as they
        /// are.
        /// </summary>
        public void SetVisibility(PaintStream paintStream, bool visible, bool update)
        {
            paintStream.AddChangeVisibility(this.TextBox, visible, update);
            paintStream.AddChangeVisibility(this.UpArrow, visible, update);
            paintStream.AddChangeVisibility(this.DownArrow, visible, update);
            paintStream.AddChangeVisibility(this.TextCursor, visible, update);
            paintStream.AddChangeVisibility(this.TextRect, visible, update);
            paintStream.AddChangeVisibility(this.ScrollBar, visible, update);

            if (visible)
            {
                // Showing the unit restarts the cursor blink, because the cursor is switched back
                // on with the other resources.
                paintStream.AddMotionStandardBlink(this.TextCursor);
            }
            else
            {
                // Hiding calls AddMotionClear with no resource argument instead of stopping the
                // cursor blink by reference.
                paintStream.AddMotionClear();
            }
        }

        #endregion Constructors
    }
}
