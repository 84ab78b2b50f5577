/*
 * Builds a labelled text-entry field inside one broadcast stream: a dark grey rectangle, a label,
 * a large textbox with its cursor, and optionally a text-mode sprite. The field sits at one of
 * three vertical positions chosen by the position value. Every broadcast of the unit is then
 * registered as a main entry call.
 */
using MILATOR.Response.Wordpad.Interface.Font;

namespace MILATOR.Response.Wordpad.Interface.Units
{
    public class FieldWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        /// <summary>
        /// Indexed by the position enum cast to int, so the order of these three values must follow
        /// the enum's numbering.
        /// </summary>
        static private readonly int[] VerticalPosition = { 23, 69, 46 };

        public FieldWordpadInterfaceUnit(string label, FieldEnum position, bool addTextMode)
        {
            CreateBroadcasts(1);

            // For example, an index of 0 gives v = 23, which puts the label at y 23, the rectangle
            // at y 37 and the textbox at y 39.
            var v = VerticalPosition[(int)position];

            Broadcast.AddCreateRectangle(Rectangle = Sprite(), 1, v + 14, 158, 20, ColourEnum.DarkGrey, true);
            Broadcast.AddCreateText(Sprite(), new WordpadString(label, ColourEnum.White, FontSizeEnum.Medium, 160), 2, v);

            // Textbox takes a sprite slot and also records it as a textbox field. Cursor takes a
            // slot in both the cursor list and the sprite list.
            TextBox = Textbox();
            TextCursor = Cursor();

            // The extended-character flag and the default character set both follow
            // FontHelper.IsExtendedAllowed.
            Broadcast.AddCreateTextbox(TextBox, FontSizeEnum.Large, 3, v + 16, 154, 50, true, true, FontHelper.IsExtendedAllowed,
                FontHelper.IsExtendedAllowed ? PaintStream.TextboxDefaultEnum.LowerCaseExtended : PaintStream.TextboxDefaultEnum.LowerCase);

            if (addTextMode)
                Broadcast.AddCreateTextMode(TextMode = Sprite(), 140, v + 2);

            Broadcast.DebugName = "field." + label;

            AddMainEntryCalls();
        }

        public ResourceReference TextCursor { get; private set; }
        
        public ResourceReference TextBox { get; private set; }
        
        public ResourceReference TextMode { get; private set; }
        
        public ResourceReference Rectangle { get; private set; }
    }
}
