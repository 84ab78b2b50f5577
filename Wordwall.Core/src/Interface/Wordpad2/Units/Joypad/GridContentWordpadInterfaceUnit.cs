/*
 * Builds one grid cell's drawing commands into a single broadcast: an optional bordered label, an
 * optional textbox strip at the bottom, then an image with optional caption or, failing that, text
 * alone. The cell rectangle is shrunk step by step as each part claims space, so the order of
 * those steps decides every later coordinate. Two static packet counters are shared by all
 * instances: one caps the image packets requested, the other sums the packets actually used.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    using System;
    using Response.Wordpad.Interface;
    using Response.Wordpad.Interface.Font;
    using Response.Wordpad.Interface.Image;
    using Response.Wordpad.Interface.Units;
    using Toolbox.Xml;

    public class GridContentWordpadInterfaceUnit :
        WordpadInterfaceUnit
    {
        #region Fields (2)

        /// <summary>
        /// These caps apply only to resizable images, so an alternative image is sized to the full
        /// space left in the cell.
        /// </summary>
        private const int maxImageWidth = 48;
        private const int maxImageHeight = 36;
        #endregion Fields

        #region Properties (4)

        public ResourceReference TextBox { get; set; }
        public ResourceReference TextCursor { get; set; }
        /// <summary>
        /// Shared by all instances and passed as the packet limit to each image request; nothing
        /// here sets it.
        /// </summary>
        public static int MaxPacketCount { get; set; }
        /// <summary>
        /// Each image drawn adds its packet estimate, so this total grows across every cell built;
        /// nothing here resets it.
        /// </summary>
        public static int ActualPacketCount { get; set; }

        #endregion Properties

        #region Constructors (1)

        public GridContentWordpadInterfaceUnit(string text, IWp2ImageResource image, IWp2ImageResource altImage, string label, int x1, int y1, int x2, int y2,
            bool showTextbox = false, bool isTextboxNumber = false, bool isBorderVisible = true)
        {
            this.CreateBroadcasts(1);

            bool isImageResizable;

            // An alternative image replaces both the main image and the text, so the cell shows
            // that image alone at its unshrunk size.
            if (altImage != null)
            {
                text = null;
                image = altImage;
                isImageResizable = false;
            }
            else
            {
                isImageResizable = true;
            }

            // A label claims a strip at the top: the border and label text use the original y1,
            // then y1 drops 10 so the content sits below the label.
            if (!string.IsNullOrWhiteSpace(label))
            {
                if (isBorderVisible)
                {
                    this.Broadcast.AddCreateRectangle(this.Sprite(), x1, y1, x2 - x1, y2 - y1, ColourEnum.Black, false);
                }

                this.Broadcast.AddCreateText(this.Sprite(), new WordpadString(label, ColourEnum.BrightYellow, FontSizeEnum.Small, 160), (x1 + x2) / 2, y1 + 4, false, TextAlignEnum.Center);
                y1 += 10;
            }

            // Insets the content area by 3 horizontally and 4 vertically; for example x1 0 and x2
            // 80 become 3 and 77.
            x1 += 3;
            y1 += 4;
            x2 -= 3;
            y2 -= 4;

            if (showTextbox)
            {
                // The textbox strip takes the bottom 19 pixels, and y2 moves up so the image and
                // text stay above it.
                y2 -= 19;
                this.Broadcast.AddCreateRectangle(this.Sprite(), x1 + 1, y2 + 1, x2 - x1 - 2, 18, ColourEnum.DarkGrey, false);
                this.Broadcast.AddCreateTextMode(this.Textbox(), x2 - 18, y2 + 4);
                this.Broadcast.AddCreateTextbox(this.TextBox = this.Textbox(), FontSizeEnum.Large, x1 + 2, y2 + 2, x2 - x1 - 20, 100, true, true, FontHelper.IsExtendedAllowed,
                    isTextboxNumber ? PaintStream.TextboxDefaultEnum.Number : PaintStream.TextboxDefaultEnum.LowerCase);
                this.TextCursor = this.Cursor();
            }

            Wp2Image temporaryImage = null;

            var actualTextBottomY = 0;

            if (image != null)
            {
                // With an image, 14 pixels at the bottom are kept for a caption, but only when the
                // stripped text has visible content; otherwise the image uses the whole height.
                actualTextBottomY = y2 - 14;

                if (!string.IsNullOrWhiteSpace(text) && !string.IsNullOrWhiteSpace(text.StripTags()))
                {
                    actualTextBottomY = y2 - 14;
                    this.AddTextToBroadcast(text, x1, actualTextBottomY, x2, y2);
                }
                else
                {
                    actualTextBottomY = y2;
                }

                // For example, x1 3 and x2 77 give width 74, which a resizable image caps to 48.
                var actualImageWidth = x2 - x1;
                var actualImageHeight = actualTextBottomY - y1;

                if (isImageResizable)
                {
                    actualImageWidth = Math.Min(maxImageWidth, actualImageWidth);
                    actualImageHeight = Math.Min(maxImageHeight, actualImageHeight);
                }

                // The image may come back smaller than the requested size, which is why placement
                // below uses its own width and height.
                temporaryImage = image.GetWordpadImage(actualImageWidth, actualImageHeight, MaxPacketCount);
            }

            if (temporaryImage != null)
            {
                // Centres the image within the space above the caption: with x1 3, x2 77 and width
                // 48 the left edge is (3 + 77 - 48) / 2 = 16.
                this.Broadcast.AddCreateImage(
                    this.Sprite(), 
                    this.Palette(),
                    (x1 + x2 - temporaryImage.Width) / 2, 
                    (actualTextBottomY + y1 - temporaryImage.Height) / 2, 
                    temporaryImage);
                ActualPacketCount += temporaryImage.PacketEstimate;
            }
            else
            {
                // Reached when there is no image or the image request returned null, so the text
                // gets the whole remaining cell.
                this.AddTextToBroadcast(text, x1, y1, x2, y2);
            }

            this.Broadcast.DebugName = "gridText";
            this.AddMainEntryCall(this.Broadcast);
        }

        /// <summary>
        /// Picks the largest font whose layout fits the box: Large is tried only when the box is at
        /// least 16 high, then Medium limited to height / 14 lines, then Small limited to height /
        /// 10 lines. For a height of 30, Large is tried first, then Medium with 2 lines, then Small
        /// with 3. Text that is empty, or empty once tags are stripped, draws nothing.
        /// </summary>
        private void AddTextToBroadcast(string wordwallXml, int x1, int y1, int x2, int y2)
        {
            if (string.IsNullOrWhiteSpace(wordwallXml))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(wordwallXml.StripTags()))
            {
                return;
            }

            string convertedText;

            var potentialTextWidth = x2 - x1;
            var potentialTextHeight = y2 - y1;
            WordpadString wordpadString = null;

            if (potentialTextHeight >= 16)
            {
                convertedText = WordpadString.ConvertFromWordwallXml(wordwallXml, FontSizeEnum.Large);
                wordpadString = new WordpadString(convertedText, ColourEnum.Black, FontSizeEnum.Large, potentialTextWidth);
            }

            if (wordpadString == null || wordpadString.IsOverrun)
            {
                convertedText = WordpadString.ConvertFromWordwallXml(wordwallXml, FontSizeEnum.Medium);
                wordpadString = new WordpadString(convertedText, ColourEnum.Black, FontSizeEnum.Medium, potentialTextWidth,
                    potentialTextHeight / 14);

                if (wordpadString.IsOverrun)
                {
                    convertedText = WordpadString.ConvertFromWordwallXml(wordwallXml, FontSizeEnum.Small);
                    // Small is the last fallback, so it is kept even if it still overruns.
                    wordpadString = new WordpadString(convertedText, ColourEnum.Black, FontSizeEnum.Small, potentialTextWidth,
                        potentialTextHeight / 10, true);
                }
            }

            // Each data stream gets its own row of text height plus 2, and the block is centred
            // vertically. For a height of 8 with two streams, slots are 10 high and the total is
            // 20; with y1 4 and y2 40 the rows start at (44 - 20) / 2 = 12 and 22.
            var slotHeight = wordpadString.Height + 2;

            var totalTextHeight = slotHeight * wordpadString.DataStreamCount;

            for (var dataStreamIndex = 0; dataStreamIndex < wordpadString.DataStreamCount; dataStreamIndex++)
            {
                this.Broadcast.AddCreateText(this.Sprite(), wordpadString, (x1 + x2) / 2, dataStreamIndex * slotHeight + (y1 + y2 - totalTextHeight) / 2,
                    align: TextAlignEnum.Center);
            }
        }

        #endregion Constructors
    }
}
