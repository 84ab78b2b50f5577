/*
 * Converts text into the byte streams a Wordpad displays, and turns received packet bytes back
 * into readable text. The text constructor picks a font size, measures each character from
 * per-size width tables, and wraps at spaces into one byte list per line until the line limit,
 * optionally ending with an ellipsis; the packet constructors copy payload bytes and decode them.
 * SourceText always keeps the readable form, while DataStreams keeps device bytes that
 * GetDataStream hands out one line at a time. Static helpers turn Wordwall markup into inline size
 * codes and filter or validate text for typing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Response.Wordpad.Interface
{
    public class WordpadString
    {
        #region Convert From HTML

        /// <summary>
        /// Element names seen by ConvertFromWordwallXml; only the super and sub forms are matched,
        /// and every other element, "n" and "b" included, falls to the normal case.
        /// </summary>
        private const string xmlNormal = "n";
        private const string xmlBold = "b";
        private const string xmlBoldSuper = "bsup";
        private const string xmlBoldSub = "bsub";
        private const string xmlSuper = "sup";
        private const string xmlSub = "sub";

        private enum FormatEnum
        {
            Super,
            Sub,
            Normal
        }

        // ReSharper disable once InconsistentNaming
        private const char formatControlCode = '\u0001';

        /// <summary>
        /// Device byte codes: a newline ends decoding of a packet, and 126 to 130 stand for £, ×, ÷
        /// and the unchecked and checked boxes.
        /// </summary>
        private const byte newLineCharacter = 10;
        private const byte returnCharacter = 13;
        private const byte tabCharacter = 9;
        private const byte spaceCharacter = 32;
        private const byte poundSignCharacter = 126;
        private const byte multiplyCharacter = 127;
        private const byte divisionCharacter = 128;
        private const byte uncheckedBoxCharacter = 129;
        private const byte checkedBoxCharacter = 130;
        private const char ansiCharacterMax = '\u0082';
        private const byte lookup2 = 0x9E; // the second byte of a two byte character map for Wordpad2 characters
        private const byte lookup1 = 0x9F; // the initial byte of a two byte character map for Wordpad2 characters
        private const int packetStartPosition = 7;
        private const char FontMapMax = '\u0084';


        private static int GetControlCode(int offset, FontSizeEnum size)
        {
            var controlCode = 0;

            switch (size)
            {
                case FontSizeEnum.Small:
                    controlCode = 2;
                    break;

                case FontSizeEnum.Medium:
                    controlCode = 3;
                    break;

                case FontSizeEnum.Large:
                    controlCode = 4;
                    break;

                case FontSizeEnum.Huge:
                    controlCode = 5;
                    break;
            }

            if (offset < 0)
            {
                offset = -offset;
                controlCode |= 8;
            }

            controlCode |= offset << 4;

            return controlCode;
        }


        /// <summary>
        /// Sort these out in the resource string converter before creating the WP2 string, to allow
        /// Wordwall XML data to be used directly with Wordpad2, this is not part of the Wp2 spec any more.
        /// </summary>
        public static string ConvertFromWordwallXml(string wordwallXml, FontSizeEnum size)
        {
            string wp2String;

            try
            {
                wp2String = string.Empty;

                FontSizeEnum newSize;
				// Super and sub text is drawn one size smaller than requested; Small has nothing
				// smaller and stays Small.
				switch (size)
				{
					case FontSizeEnum.Small: newSize = FontSizeEnum.Small; break;
					case FontSizeEnum.Medium: newSize = FontSizeEnum.Small; break;
					case FontSizeEnum.Large: newSize = FontSizeEnum.Medium; break;
					case FontSizeEnum.Huge: newSize = FontSizeEnum.Large; break;

                    default:
                        throw new ArgumentOutOfRangeException("size");
				}

                var formatEnum = FormatEnum.Normal;
                // positionPixelWidth is the current vertical offset, and each control byte carries
                // the change from it. Example: normal to super encodes -1 - 0 = -1, super to sub
                // encodes 5 - (-1) = 6, and sub back to normal encodes 0 - 5 = -5.
                var positionPixelWidth = 0;

				using (var stringReader = new StringReader(String.Format("<?xml version=\"1.0\"?><x>{0}</x>", wordwallXml)))
				using (var xmlReader = new XmlTextReader(stringReader))
				{
					while (xmlReader.Read() == true)
					{
						if (xmlReader.NodeType == XmlNodeType.Element)
						{
							int newPixelWidth;
							switch (xmlReader.Name)
							{
								case xmlBoldSuper:
								case xmlSuper:
									if (formatEnum != FormatEnum.Super)
									{
										newPixelWidth = -1;
										formatEnum = FormatEnum.Super;
										wp2String += formatControlCode;
										wp2String += (char)GetControlCode(newPixelWidth - positionPixelWidth, newSize);
										positionPixelWidth = newPixelWidth;
									}
									break;

								case xmlBoldSub:
								case xmlSub:
									if (formatEnum != FormatEnum.Sub)
									{
										newPixelWidth = 5;
										formatEnum = FormatEnum.Sub;
										wp2String += formatControlCode;
										wp2String += (char)GetControlCode(newPixelWidth - positionPixelWidth, newSize);
										positionPixelWidth = newPixelWidth;
									}
									break;

								// The wrapper element lands here while already normal, so it emits
								// nothing. Only element starts change the format; closing tags
								// leave it as it is. Returning to normal uses the requested size,
								// not the reduced one.
								default:
									if (formatEnum != FormatEnum.Normal)
									{
										newPixelWidth = 0;
										formatEnum = FormatEnum.Normal;
										wp2String += formatControlCode;
										wp2String += (char)GetControlCode(newPixelWidth - positionPixelWidth, size);
										positionPixelWidth = newPixelWidth;
									}
									break;
							}
						}

						// Whitespace-only nodes become one space each; text nodes are copied
						// unchanged.
						if (xmlReader.NodeType == XmlNodeType.Whitespace)
							wp2String += " ";
						if (xmlReader.NodeType == XmlNodeType.Text)
							wp2String += xmlReader.Value;
					}
				}
            }
            catch (Exception)
            {
                wp2String = StringExtensions.StripTags(wordwallXml);
            }

            return wp2String;
        }

        #endregion

        /// <summary>
        /// SourceText is what ToString returns; DataStreams holds one byte list per display line,
        /// and DataStream is always the newest of them.
        /// </summary>
        private StringBuilder SourceText = new StringBuilder();
        private List<List<byte>> DataStreams = new List<List<byte>>();


        public WordpadString(string sourceText, ColourEnum colour = ColourEnum.Default, FontSizeEnum size = FontSizeEnum.Medium, int maximumPixelWidth = 160, int maximumLines = 1, bool endEllipsis = false)
        {
            if (sourceText == null)
                sourceText = String.Empty;

            IsOverrun = false;

            // The first line is created before the colour byte so AppendColourCode has a stream to
            // write to.
            DataStreams.Add(DataStream = new List<byte>());

            this.maximumPixelWidth = maximumPixelWidth;
            this.maximumLines = maximumLines;
            this.endEllipsis = endEllipsis;
            // Set before appending because measuring uses the width table, gap and nybble count
            // the setter chooses; Width later resets to startingFontSize.
            FontSize = startingFontSize = size;

            if (colour != ColourEnum.Default)
                AppendColourCode(colour);

            AppendString(sourceText);
        }

        /// <summary>
        /// Set once appended text needs more lines than maximumLines; nothing clears it afterwards.
        /// </summary>
        public bool IsOverrun { get; private set; }

        // Constructor for Wordpad 2.0 packet encoding only, no wordwall oder bank overloads are used.
        public WordpadString(Device.DataPacket data)
        {
            // Only copies and decodes payload bytes: size, width limit and line limit stay at
            // their defaults, so maximumLines is 0 and any later string append only extends
            // SourceText.
            DataStreams.Add(DataStream = new List<byte>());
            AppendString(data);
        }

		public WordpadString(Device.DataPacket[] data)
		{
            DataStreams.Add(DataStream = new List<byte>());
			AppendString(data);
		}

        public void AppendString(Device.DataPacket data)
        {
            // Payload bytes start at offset 7 and run up to LengthByte + 1 inclusive.
            var length = data.LengthByte + 2;
            // Example: LengthByte 10 gives an end of 12, so positions 7 to 11 are read.
            AppendString(data.Data, 7, length); 
        }

        public void AppendString(Device.DataPacket[] packets)
        {
            // All payloads are joined before decoding, so a 0x9F escape at the end of one packet
            // is paired with the first byte of the next. A packet whose LengthByte + 2 is 7 or
            // less adds nothing.
            List<byte> data = new List<byte>();

            foreach (var packet in packets)
            {
                var length = packet.LengthByte + 2;
                for (int position = 7; position < length; position++ )
                {
                    data.Add(packet.GetByte(position));
                }
            }

            AppendString(data.ToArray(), 0, data.Count); 
        }

        /// <summary>
        /// Inserts 1 and the nybble count at the front of the current line, which is the last line
        /// and not necessarily the first. Example: at Medium the line begins 1, 3.
        /// </summary>
        public void PrependFontSize()
        {
            DataStream.Insert(0, 1);
            DataStream.Insert(1, (byte)nybblesPerCharacter);
        }

        #region Internal

        /// <summary>
        /// appendingPixelWidth is the width used on the current line and appendingLinePosition
        /// counts wraps; both carry over between AppendString calls. dataPosition is the next line
        /// GetDataStream returns.
        /// </summary>
        int maximumPixelWidth;
		bool endEllipsis;
        int maximumLines, dataPosition;
        int appendingPixelWidth, appendingLinePosition;
        List<byte> DataStream;   // the current stream

		/// <summary>
		/// Each byte goes into the current stream and its readable form into SourceText: newline
		/// stops the loop with its byte kept, the three symbol codes map back to £, x and ÷, other
		/// bytes below 132 become their own char code, and higher bytes are font table references.
		/// </summary>
		private void AppendString(byte[] data, int startPosition, int endPosition)
		{
            for (int position = startPosition; position < endPosition; position++)
            {
                var characterValue = data[position];
                DataStream.Add (characterValue);

                switch (characterValue)
                {
                    case newLineCharacter:
                        position = endPosition;
                        continue;

                    case poundSignCharacter:
                        SourceText.Append('£');
                        continue;

                    case multiplyCharacter:
                        SourceText.Append('x');
                        continue;

                    case divisionCharacter:
                        SourceText.Append('÷');
                        continue;
                }
                if (characterValue == spaceCharacter || characterValue < 132 || characterValue == returnCharacter || characterValue == tabCharacter)
                    SourceText.Append ((char)characterValue);

                else // must be in the lookup area
                {
                    char ch;

                    // Bytes 0xA0 and up are single-byte references with index byte - 0xA0, so 0xA0
                    // is 0 and 0xFF is 95, the reverse of the encoder's index + 160. A zero
                    // character from the lookup is not appended. Bytes from 132 to 0x9E go into
                    // the stream but add nothing to SourceText.
                    if (characterValue >= lookup1 + 1)						
                    {
                        ch = FontHelper.FindCharacterByIndex(characterValue - lookup1 - 1);
                        if (ch > 0)
                            SourceText.Append(ch);
                    }
                    else if (characterValue == lookup1)
                    {
                        // 0x9F is an escape: the following byte is the index itself and is also
                        // kept in the stream.
                        characterValue = data[++position];
                        DataStream.Add(characterValue);
                        ch = FontHelper.FindCharacterByIndex(characterValue);
                        if (ch > 0)
                            SourceText.Append(ch);
                    }
                }
            }
        }

        /// <summary>
        ///     Colours the specified colour from the 'default' colour to the specified
        ///     one.
        /// </summary>
        public void AppendColourCode(ColourEnum colour)
        {
            // Example: Red (0x0C) becomes 0x1C. The byte goes into the current line only and is
            // neither counted in the width nor added to SourceText.
            DataStream.Add((byte)((byte)colour | 0x10));
        }

        public void AppendTabs(int tabs)
        {
            for (var index = 0; index < tabs; index++)
                AppendTab();
        }

        /// <summary>
        /// Goes through AppendString(string), so the tab is recorded, encoded and wrapped like any
        /// character; characters below 32 measure zero width.
        /// </summary>
        public void AppendTab()
        {
            AppendString('\t'.ToString());
        }

        /// <summary>
        /// The text always reaches SourceText, even when no more lines may be encoded. For each
        /// character the width is added, an overflowing line wraps or ends the encoding, and then
        /// the character is encoded into the current stream.
        /// </summary>
        public void AppendString(string text)
        {
            SourceText.Append(text);

			if (appendingLinePosition >= maximumLines) return;

            // Where each character's bytes start in the current stream, and the first character of
            // this call on the current line.
            var characterStarts = new int[text.Length];
            var lineStartIndex = 0;

            for (var index = 0; index < text.Length; index++)
            {
                var character = text[index];
                {
                    var pixelWidth = GetCharacterWidth(character);
                    // The width is added before the check, so the character that overflows is the
                    // one that triggers the wrap.
                    appendingPixelWidth += pixelWidth;

                    // A maximumPixelWidth of 0 turns wrapping off. Example: maximumLines 2 allows
                    // one wrap; the second overflow sets IsOverrun and stops.
                    if (maximumPixelWidth != 0 && appendingPixelWidth > maximumPixelWidth)
                    {
                        appendingLinePosition++;
                        if (appendingLinePosition >= maximumLines)
                        {
							// Bytes are removed from the end of the current line until their
							// widths cover three dots and two gaps, or the line is empty, then
							// three '.' bytes (0x2E) are added; each removed byte is measured as
							// the char of the same code.
							if (endEllipsis == true)
							{
								int tsPixelWidth = (GetCharacterWidth('.') * 3) + (characterGap * 2);
								int pixelsTraced;

								for (pixelsTraced = 0; pixelsTraced < tsPixelWidth && DataStream.Count > 0; )
								{
									var lastIndex = DataStream.Count - 1;
									var lastChar = (char)DataStream[lastIndex];
									DataStream.RemoveAt(lastIndex);
									pixelsTraced += GetCharacterWidth(lastChar);
								}

								DataStream.Add(0x2E);
								DataStream.Add(0x2E);
								DataStream.Add(0x2E);
							}

							IsOverrun = true;
                            return;
                        }

                        // The new line becomes current before the old one is trimmed, so
                        // characters moved back are encoded fresh into it.
                        var oldStream = DataStream;
                        DataStreams.Add(DataStream = new List<byte>());
                        const byte wordTerminator = 32;
                        // Breaks at the last space on this line that came from this call. The
                        // characters after it are re-encoded on the new line, and the space itself
                        // is dropped. A space at index 0 does not count as a break.
                        var lastWordTerminatorIndex = oldStream.FindLastIndex(x => x == wordTerminator);

                        // Example: "ab cd" overflowing at 'd' (index 4) on an empty line, with
                        // starts 0, 1, 2, 3: the space is at byte 2, the old line is cut to "ab",
                        // index steps back to 3 because start 3 > 2, and encoding resumes with 'c'
                        // on the new line. Without a usable space, the overflowing character
                        // simply starts the new line.
                        if (lastWordTerminatorIndex > 0 && index > lineStartIndex && characterStarts[lineStartIndex] <= lastWordTerminatorIndex)
                        {
                            oldStream.RemoveRange(lastWordTerminatorIndex, oldStream.Count - lastWordTerminatorIndex);
                            // Steps back to the first character whose bytes started after the space.
                            while (index > lineStartIndex && characterStarts[index - 1] > lastWordTerminatorIndex)
                                index--;
                            character = text[index];
                        }
                        lineStartIndex = index;

                        // The new line's width starts from this character; the characters after it
                        // are added again as the loop revisits them.
                        appendingPixelWidth = GetCharacterWidth(character);
                    }

                    // Records where this character's bytes begin, so a wrap can map a space's byte
                    // position back to a character index.
                    characterStarts[index] = DataStream.Count;
                    switch (character)
                    {
                        // A newline starts a new stream without writing a byte and without
                        // counting toward maximumLines.
                        case (char) newLineCharacter:
                            DataStreams.Add(DataStream = new List<byte>());
                            appendingPixelWidth = 0;
                            lineStartIndex = index + 1;
                            continue;

                        // £, ×, ÷ and the filled and empty squares (U+25A0, U+25A1) have their own
                        // single-byte codes.
                        case (char) 163:
                            DataStream.Add(poundSignCharacter);
                            continue;

                        case (char) 215:
                            DataStream.Add(multiplyCharacter);
                            continue;

                        case (char) 247:
                            DataStream.Add(divisionCharacter);
                            continue;

                        case (char) 9632:
                            DataStream.Add(checkedBoxCharacter);
                            continue;

                        case (char) 9633:
                            DataStream.Add(uncheckedBoxCharacter);
                            continue;
                    }

                    // Below 130 the character code is the byte, except at Huge, which has no width
                    // table and sends every character through the font table. Table indexes 0-95
                    // become one byte (index + 160); 96-255 become 0x9F followed by the index.
                    // Example: index 10 gives 170, index 120 gives 0x9F, 120. Other results,
                    // including negatives, add nothing.
                    if ((character < 130) && (FontSize != FontSizeEnum.Huge))
                    {
                        DataStream.Add((byte) (character & 255));
                    }
                    else
                    {
                        var entrySize = (int) FontSize;
                        var index2 = FontHelper.GetIndexOfCharacter(character, (byte)entrySize, true);
                        if ((index2 >= 0) && (index2 < 96))
                        {
                            DataStream.Add((byte) (index2 + 160));
                        }
                        else if (index2 >= 96 && index2 < 256)
                        {
                            DataStream.Add(lookup1);
                            DataStream.Add((byte) index2);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Counts lines, including the empty line a trailing newline leaves.
		/// </summary>
		public int DataStreamCount
		{
			get {
                return DataStreams.Count;
			}
		}

        public byte[] GetDataStream ()
        {
            if (dataPosition >= DataStreams.Count)
                dataPosition = 0;

			var data = DataStreams[dataPosition++].ToArray();

			return data;
        }

        public override string ToString()
        {
            return SourceText.ToString();
        }

        /// <summary>
        /// Setting picks the width table, the gap after each character and the nybble count, and a
        /// space is as wide as the nybble count. Huge has no table, so its widths come from
        /// FontHelper. A value outside the four sizes changes only currentFontSize.
        /// </summary>
        public FontSizeEnum FontSize
        {
            get
            {
                return currentFontSize;
            }
            set
            {
                currentFontSize = value;

                switch (value)
                {
                    case FontSizeEnum.Small:
                        CurrentFontMap = SmallFontMap;
                        characterGap = 1;
                        nybblesPerCharacter = 2;
                        break;
                    case FontSizeEnum.Medium:
                        CurrentFontMap = MediumFontMap;
                        characterGap = 1;
                        nybblesPerCharacter = 3;
                        break;
                    case FontSizeEnum.Large:
                        CurrentFontMap = LargeFontMap;
                        characterGap = 2;
                        nybblesPerCharacter = 4;
                        break;
                    case FontSizeEnum.Huge:
                        CurrentFontMap = null;
                        characterGap = 2;
                        nybblesPerCharacter = 5;
                        break;
                }

                spaceGap = nybblesPerCharacter;
            }
        }

        /// <summary>
        /// Re-measures SourceText from the starting size, stopping at '\0' or '\r' and just before
        /// the first character that would pass maximumPixelWidth. Example: with a limit of 160, a
        /// running total of 158 and a next character of 5, it returns 158. Format codes in the text
        /// can leave FontSize changed afterwards.
        /// </summary>
        public int Width
        {
            get
            {
                FontSize = startingFontSize;

                var pixels = 0;

                var data = SourceText.ToString();

                for (var i = 0; i < data.Length; i++)
                {
                    char c = data[i];

                    switch (c)
                    {
                        case '\0':
                        case '\r':
                            return pixels;
                    }

                    int pixelWidth = GetCharacterWidth(c);

                    pixels += pixelWidth;

                    if (maximumPixelWidth != 0 && pixels > maximumPixelWidth)
                    {
                        pixels -= pixelWidth;
                        return pixels;
                    }
                }

                return pixels;
            }
        }

        private int GetCharacterWidth(char ch)
        {
            if (ch == formatControlCode)
            {
                isFormatting = true;
                return 0;
            }
            if (isFormatting)
            {
                switch (ch & 7)
                {
                    case 2:
                        FontSize = FontSizeEnum.Small;
                        break;

                    case 3:
                        FontSize = FontSizeEnum.Medium;
                        break;

                    case 4:
                        FontSize = FontSizeEnum.Large;
                        break;

                    case 5:
                        FontSize = FontSizeEnum.Huge;
                        break;
                }
                isFormatting = false;
                return 0;
            }

            if (ch < 32) return 0;                // carriage returns etc.. should not get here anyway.
            if (ch == 32) return spaceGap;    
            if (ch <= 132 && FontSize != FontSizeEnum.Huge)
            {
                ch = (char)(ch - 32);   // jump to Wordpad font zero index.
                return FontHelper.GetCharacterWidth(CurrentFontMap[ch] - CurrentFontMap[ch - 1], nybblesPerCharacter, characterGap);
            }
            else
                return FontHelper.GetCharacterWidth(ch, (byte) FontSize) + characterGap;
        }

        private FontSizeEnum startingFontSize;
        private FontSizeEnum currentFontSize;
        short[] CurrentFontMap;
        private int nybblesPerCharacter;
        private int characterGap;
        private int spaceGap;
        private bool isFormatting;

        /// <summary>
        /// Equals GetPixelHeight for the current size: nybble counts 2, 3, 4, 5 give 8, 12, 16, 20.
        /// </summary>
        public int Height
        {
            get { return nybblesPerCharacter*4; }
        }

        public static int GetPixelHeight(FontSizeEnum fontSize)
        {
            switch (fontSize)
            {
                case FontSizeEnum.Small: return 8;
                case FontSizeEnum.Medium: return 12;
                case FontSizeEnum.Large: return 16;
                case FontSizeEnum.Huge: return 20;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion


        #region Input

		/// <summary>
		/// When non-null, collects each distinct character FilterForTyping removes; left null,
		/// nothing is collected.
		/// </summary>
		public static string FilterForTypingExclusions { get; set; }

		/// <summary>
		/// Removes every character FontHelper.IsCharacterTypable rejects and returns true if any
		/// was removed. The index advances only past kept characters, so the character that slides
		/// into a removed one's place is checked next. Example: if only '#' is rejected, "a##b"
		/// becomes "ab".
		/// </summary>
		public static bool FilterForTyping (ref string data)
		{
			bool wasFiltered = false;

			for (int index = 0; index < data.Length; )
			{
                char c = data[index];

                bool isValid = FontHelper.IsCharacterTypable (c);
                if (isValid == false)
                {
                    wasFiltered = true;

					string left = data.Substring (0, index);
					string right = data.Substring (index + 1);
					data = left + right;

					if (FilterForTypingExclusions != null && FilterForTypingExclusions.IndexOf(c) == -1)
						FilterForTypingExclusions += c;
				}
                else
                {
                    index++;
                }
            }

            return wasFiltered;
        }

		#endregion

		#region Validation

        public static string ValidateForTypingExclusions { get; set; }

        /// <summary>
        /// Accepts space, '!', '£', '%', A-Z, a-z and everything from '\'' to '?', which takes in
        /// digits and marks such as + . / : ; &lt; = &gt;. With ValidateForTypingExclusions null it
        /// returns true at the first invalid character; otherwise it scans the whole text and adds
        /// each new invalid character to that string.
        /// </summary>
        public static bool ValidateForTyping(string data)
        {
            bool wasInvalid = false;

            for (int i = 0; i < data.Length; i++)
            {
                char c = data[i];

                bool isValid =
                    c == ' ' ||
                    c == '!' ||
                    c == '?' ||
                    c == '£' ||
                    c == '%' ||
                    (c >= '\'' && c <= '?') ||  // ' ( ) * - ,
                    (c >= 'A' && c <= 'Z') ||
                    (c >= 'a' && c <= 'z');

                if (isValid == false)
                {
                    wasInvalid = true;

                    if (ValidateForTypingExclusions == null)
                    {
                        return true;
                    }

					if (ValidateForTypingExclusions != null && ValidateForTypingExclusions.IndexOf (c) == -1)
					{
                        ValidateForTypingExclusions += c;
                    }
                }
            }

            return wasInvalid;
        }

		#endregion


		#region Validation Packets

        public static string ValidateForDisplayExclusions { get; set; }

        public static bool ValidateForDisplay (string data)
		{
            return false;
		}

        public static string FilterForDisplayExclusions { get; set; }

		public static bool FilterForDisplay (ref string data)
		{
			return false;
		}

		#endregion

        #region Font Maps

        /// <summary>
        /// GetCharacterWidth indexes these by character code minus 32 and uses the difference
        /// between an entry and the one before it.
        /// </summary>
        private static short[] SmallFontMap = new short[] { 0, 1, 4, 9, 14, 20, 25, 26, 28, 30, 32, 35, 37, 39, 40, 42, 46, 48, 52, 56, 60, 64, 68, 72, 76, 80, 81, 82, 85, 88, 91, 95, 103, 109, 115, 121, 127, 132, 137, 143, 149, 150, 154, 159, 163, 171, 177, 183, 189, 195, 201, 206, 211, 216, 221, 228, 233, 238, 243, 245, 247, 249, 252, 257, 259, 263, 267, 271, 275, 279, 281, 285, 289, 290, 292, 296, 297, 302, 306, 311, 315, 319, 321, 325, 327, 331, 335, 340, 343, 346, 349, 352, 353, 356, 360, 363, 366 };

        private static short[] MediumFontMap = new short[] { 0, 2, 6, 19, 27, 43, 55, 56, 60, 65, 72, 82, 84, 88, 90, 96, 105, 110, 119, 128, 137, 146, 155, 163, 172, 181, 183, 185, 194, 204, 214, 221, 240, 254, 265, 275, 285, 296, 305, 318, 329, 331, 339, 351, 360, 374, 385, 397, 407, 419, 430, 441, 451, 461, 474, 493, 504, 514, 525, 528, 534, 538, 545, 555, 558, 566, 574, 582, 590, 598, 604, 612, 620, 622, 626, 634, 636, 650, 658, 666, 674, 682, 686, 694, 699, 707, 714, 727, 735, 742, 750, 754, 756, 760, 770, 777, 787, 802, 817, 831, 845 };

        private static short[] LargeFontMap = new short[] { 0, 2, 9, 27, 41, 65, 83, 85, 91, 97, 106, 119, 123, 132, 134, 141, 155, 163, 177, 191, 207, 221, 235, 248, 262, 276, 278, 280, 294, 308, 321, 334, 364, 382, 400, 420, 440, 458, 473, 493, 511, 513, 525, 543, 557, 579, 597, 617, 634, 654, 672, 690, 707, 725, 742, 772, 794, 811, 829, 835, 843, 849, 862, 880, 883, 897, 911, 923, 937, 951, 959, 973, 985, 987, 991, 1005, 1007, 1029, 1041, 1055, 1069, 1083, 1090, 1102, 1110, 1122, 1136, 1157, 1171, 1184, 1198, 1212, 1214, 1227, 1246, 1260, 1273 };

        #endregion
    }
}
