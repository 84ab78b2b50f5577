/*
 * Builds a group picker. It shows one lettered label per group in a centred row, and a blinking
 * descriptor that shows the chosen group's name. Broadcast 0 builds the screen. Broadcasts 1 to n
 * are selectors, one per group, started by that letter's key. Broadcasts n+1 to 2n each hold one
 * group name as a list item, and the selectors and AddSelection copy the descriptor text from
 * them.
 */
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Group
{
    public class GroupWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference DescriptorText { get; private set; }
        public ResourceReference brightCursorPalette { get; private set; }
        public ResourceReference dullCursorPalette { get; private set; }
        public ResourceReference LeftCursor { get; private set; }
        public ResourceReference RightCursor { get; private set; }
        public ResourceReference[] GroupLetters { get; private set; }
        public PaintStream[] Selectors { get; private set; }
        private string[] groups;
        public GroupWordpadInterfaceUnit(string[] groups)
        {
            this.groups = groups;
            // For 3 groups this gives 1 + 3*2 = 7 broadcasts: 0 is the base, 1 to 3 are selectors
            // and 4 to 6 are names.
            int required = 1 + groups.Length * 2;
            CreateBroadcasts(required);
            int basisIndex = 1;
            int descriptorsIndex = 1 + groups.Length;
            // Letters are 16 pixels apart, so n letters start at 80 - 8n; with 4 groups the row
            // begins at x 48.
            int startPosition = 80 - groups.Length * 8;
            ResourceReference baseCursor = Sprite();
            DescriptorText = Sprite();
            Broadcast.AddCreateText(DescriptorText, new WordpadString(Resources.WordpadHandsetNoSelection, ColourEnum.Grey, FontSizeEnum.Medium, 160, 1), 80, 86, false, TextAlignEnum.Center);
            // The descriptor blinks with the no-selection text until a selector clears the motion.
            Broadcast.AddMotionStandardBlink(DescriptorText);
            Selectors = new PaintStream[groups.Length];
            GroupLetters = new ResourceReference[groups.Length];
            for (int i = 0; i < groups.Length; i++)
            {
                GroupLetters[i] = Sprite();
                WordpadString letter = new WordpadString(i.ToLetter(FontHelper.PollAlphabet), ColourEnum.White, FontSizeEnum.Medium, 160, 1);
                // Subtracting the letter's width and aligning left puts each letter's right edge
                // at startPosition + 16i + 12.
                Broadcast.AddCreateText(GroupLetters[i], letter, startPosition + (i * 16) + 12 - letter.Width, 65, false, TextAlignEnum.Left);
                // The letter key for index i starts selector broadcast 1 + i.
                Broadcast.AddKeyAction((KeyEnum)FontHelper.IndexToKey(i), Broadcasts[1 + i], false);
            }
            // The bright blue bar, 152 wide at y 86, is the band the descriptor text is drawn on.
            Broadcast.AddCreateRectangle(baseCursor, 4, 86, 152, 12, ColourEnum.BrightBlue, true);
            Broadcast.DebugName = "groupBase";
            for (int i = 0; i < groups.Length; i++)
            {
                int selectionIndex = basisIndex + i;
                int groupIndex = descriptorsIndex + i;
                Broadcasts[selectionIndex].AddMotionClear();
                // The descriptor takes its text from this group's name broadcast at n + 1 + i.
                Broadcasts[selectionIndex].AddChangeText(DescriptorText, Broadcasts[groupIndex]);
                for (int j = 0; j < groups.Length; j++)
                {
                    // Only the chosen letter turns black, and all the others go back to white.
                    Broadcasts[selectionIndex].AddChangeColour(GroupLetters[j], j == i ? ColourEnum.Black : ColourEnum.White);
                    Broadcasts[selectionIndex].AddUpdate(GroupLetters[j]);
                }
                Broadcasts[selectionIndex].AddUpdate(baseCursor);
                Broadcasts[selectionIndex].AddChangeVisibility(DescriptorText, true, true);
                // The report carries the zero-based group index i.
                Broadcasts[selectionIndex].AddAppReport(i);
                Selectors[i] = Broadcasts[selectionIndex];
                Broadcasts[selectionIndex].DebugName = "groupSelector" + i.ToString();
            }
            for (int i = 0; i < groups.Length; i++)
            {
                int groupIndex = descriptorsIndex + i;
                Broadcasts[groupIndex].DebugName = "groupText" + i.ToString();
                // The names are black and 152 wide, which matches the bar, so they can be read on
                // top of it.
                Broadcasts[groupIndex].AddListItem(new WordpadString(groups[i], ColourEnum.Black, FontSizeEnum.Medium, 152, 1, true), false);
            }
            AddMainEntryCall(0);
        }

        /// <summary>
        /// Adds to another stream the look of a selection already made. groupIndex must be from 0
        /// to n-1. Unlike a selector, it does not turn the other letters white, update sprites or
        /// send an app report.
        /// </summary>
        public void AddSelection(PaintStream stream, int groupIndex)
        {
            const int descriptorsIndex = 1;
            // This is the same name broadcast a selector uses: with 3 groups, group 1 maps to 1 +
            // 3 + 1 = 5.
            int index = descriptorsIndex + groups.Length + groupIndex;
            stream.AddChangeText(DescriptorText, Broadcasts[index]);
            stream.AddChangeColour(GroupLetters[groupIndex], ColourEnum.Black);
            stream.AddMotionClear();
            stream.AddChangeVisibility(DescriptorText, true, true);
        }
    }
}
