/*
 * Lays out the name-picking screen in one broadcast: forename and surname labels with empty value
 * texts beneath them, and left and right cursor bitmaps at the top right. The sprite references
 * are kept as public properties so the value texts and cursors can be changed after creation. Two
 * cursor palettes are built from the left cursor image, and both cursors start with the dull one.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration
{
    using Response.Wordpad.Interface;
    using Response.Wordpad.Interface.Units;
    using Wordwall.Localization;

    public class PickNameWordpadInterfaceUnit :
        WordpadInterfaceUnit
    {
        #region Fields (2)

        /// <summary>
        /// Built from the left cursor's alternative palette; it is created here but not applied to
        /// either cursor.
        /// </summary>
        private ResourceReference brightCursorPalette;
        /// <summary>
        /// Built from the left cursor's normal palette and applied to both cursors, so they start
        /// dull.
        /// </summary>
        private ResourceReference dullCursorPalette;

        #endregion Fields

        #region Properties (6)

        /// <summary>
        /// Set while the broadcast is built, so each holds the sprite its matching text or bitmap
        /// was created on.
        /// </summary>
        public ResourceReference LeftCursor { get; set; }
        public ResourceReference RightCursor { get; set; }
        public ResourceReference ForenameText { get; set; }
        public ResourceReference ForenameLabel { get; set; }
        public ResourceReference SurnameText { get; set; }
        public ResourceReference SurnameLabel { get; set; }

        #endregion Properties

        #region Constructors (1)

        public PickNameWordpadInterfaceUnit()
        {
            this.CreateBroadcasts(1);

            // Each label is followed 16 pixels lower by an empty Large value text, for the
            // forename at y 23 and 39 and the surname at y 69 and 85. The 130 width keeps the text
            // clear of the cursors at x 133 and 145.
            this.Broadcast.AddCreateText(this.ForenameLabel = this.Sprite(), new WordpadString(Resources.ClassForename, ColourEnum.DarkGrey, FontSizeEnum.Medium, 130), 2, 23, false,
                TextAlignEnum.Left);
            this.Broadcast.AddCreateText(this.ForenameText = this.Sprite(), new WordpadString(string.Empty, ColourEnum.Black, FontSizeEnum.Large, 130), 2, 39, false, TextAlignEnum.Left);

            this.Broadcast.AddCreateText(this.SurnameLabel = this.Sprite(), new WordpadString(Resources.ClassSurname, ColourEnum.DarkGrey, FontSizeEnum.Medium, 130), 2, 69, false,
                TextAlignEnum.Left);
            this.Broadcast.AddCreateText(this.SurnameText = this.Sprite(), new WordpadString(string.Empty, ColourEnum.Black, FontSizeEnum.Large, 130), 2, 85, false, TextAlignEnum.Left);
            this.Broadcast.AddCreateBitmap(this.LeftCursor = this.Sprite(), 133, 20, WordpadInterface.FlatLeftCursor.GetBitmap());
            this.Broadcast.AddCreateBitmap(this.RightCursor = this.Sprite(), 145, 20, WordpadInterface.FlatRightCursor.GetBitmap());

            // The right cursor also takes palettes derived from the left cursor's image, so both
            // cursors share the same colours.
            this.Broadcast.AddCreatePalette(this.dullCursorPalette = this.Palette(), WordpadInterface.FlatLeftCursor.GetPalette());
            this.Broadcast.AddCreatePalette(this.brightCursorPalette = this.Palette(), WordpadInterface.FlatLeftCursor.GetAlternativePalette());
            this.Broadcast.AddChangePalette(this.LeftCursor, this.dullCursorPalette);
            this.Broadcast.AddChangePalette(this.RightCursor, this.dullCursorPalette);

            this.Broadcast.DebugName = "pickName";
            this.AddMainEntryCall(this.Broadcast);
        }

        #endregion Constructors
    }
}
