/*
 * Loads four bitmap fonts from embedded resources on a background thread into per-size glyph
 * tables indexed by character code, then builds a shared lookup list of glyphs whose positions are
 * the indices handed to callers. The expected order is LoadFontsIfNotLoaded (optionally
 * WaitForFontsToLoad), then ResetCharacterLookup and GetIndexOfCharacter, then GetCharacterData or
 * a width query by index. The language comes from the current thread's UI culture and selects the
 * extra typable characters, tap maps, preloaded glyphs and poll alphabet. Initialize must run
 * before KeyToIndex or IndexToKey, because it builds the poll maps they read. All state is static
 * and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace MILATOR.Response.Wordpad.Interface.Font
{
    public static class FontHelper
    {
        #region private classes

        /// <summary>
        /// One glyph: its character code, raw bitmap bytes, and a width derived from the byte count
        /// when the font is loaded.
        /// </summary>
        private class Character
        {
            public char Char { get; set; }
            public Byte[] Data { get; set; }
            public int Width { get; set; }
        }

        /// <summary>
        /// These byte values are the fontSize argument callers pass; GetCharacterMap maps them to
        /// the 8, 12, 16 and 20 tables, and any other byte finds no table.
        /// </summary>
        private enum FontSizeEnum : byte
        {
            Small = 0,
            Medium = 64,
            Large = 128,
            Huge = 192
        }

        #endregion

        private const string defaultPollAlphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string russianPollAlphabet = "АБВГДЕЖЗИКЛМНОПРСТУФХЦЧШЩЭЮЯ";
        private const string latvianPollAlphabet = "ABCDEFGHIJKLMNOPRSTUVZ";

        /// <summary>
        /// Marks empty positions in the 40-entry key maps and is returned by FindCharacterByIndex
        /// for a bad index; slot 0 of each font table holds an empty glyph for it.
        /// </summary>
        private const char nc = (char)0;

        private const string russianKeyModeChars = "абвАБВ";

        #region private data

        /// <summary>
        /// Read buffer and cursor shared by the Get readers below; LoadFont resets both for each
        /// resource, and the four fonts are read one after another on the loader thread.
        /// </summary>
        private static Byte[] data;

        private static int pointer;

        /// <summary>
        /// Each table has 65536 slots indexed by character code and stays null until the loader
        /// thread fills it.
        /// </summary>
        private static Character[] fontData8 = null;
        private static Character[] fontData12 = null;
        private static Character[] fontData16 = null;
        private static Character[] fontData20 = null;

        /// <summary>
        /// Maps a key of (fontSize &lt;&lt; 16) | character code to a position in lookupList;
        /// lookupList keeps glyphs in the order they were added, and that position is the index
        /// callers use.
        /// </summary>
        private static Dictionary<int, int> lookupDictionary = new Dictionary<int, int>();
        private static List<Character> lookupList = new List<Character>();

        /// <summary>
        /// Once any of these is set, LoadFontsIfNotLoaded returns without loading again, so a
        /// failed load is not retried by it.
        /// </summary>
        private static bool IsLoadSuccessful = false;
        private static bool IsLoadFailed = false;
        private static bool IsLoadInProgress = false;
        #endregion

        #region reading

        /// <summary>
        /// Copies len bytes from the cursor and advances it; reading past the end throws, which
        /// LoadFont catches, keeping the glyphs read so far.
        /// </summary>
        private static Byte[] GetSTREAM(int len)
        {
            Byte[] data2 = new Byte[len];
            for (int i = 0; i < len; i++)
                data2[i] = data[pointer++];
            return data2;
        }

        /// <summary>
        /// Little-endian: bytes 0x10, 0x02, 0x00, 0x00 give 0x0210, which is 528.
        /// </summary>
        private static int GetDWORD()
        {
            int lowByte = data[pointer++];
            lowByte |= (data[pointer++] << 8);
            lowByte |= (data[pointer++] << 16);
            lowByte |= (data[pointer++] << 24);
            return lowByte;
        }

        private static int GetWORD()
        {
            int lowByte = data[pointer++];
            lowByte |= (data[pointer++] << 8);
            return lowByte;
        }

        private static int GetBYTE()
        {
            return (int)data[pointer++];
        }

        #endregion

        #region loading

        /// <summary>
        /// Polls every 50 ms and returns at once if loading was never started, so call it after
        /// LoadFontsIfNotLoaded; it returns on failure too, which shows up as GetIndexOfCharacter
        /// returning -1.
        /// </summary>
        public static void WaitForFontsToLoad()
        {
            while (IsLoadInProgress)
            {
                Thread.Sleep(50);
            }
        }

        public static void LoadFontsIfNotLoaded()
        {
            if (IsLoadInProgress || IsLoadSuccessful || IsLoadFailed)
                return;

            LoadFonts();
        }

        private static void LoadFonts()
        {
            // Flags are set before the thread starts, so IsLoadInProgress is already true when
            // this returns and WaitForFontsToLoad blocks.
            IsLoadSuccessful = false;
            IsLoadFailed = false;
            IsLoadInProgress = true;

            var thread = new Thread(() =>
            {
                try
                {
                    // The last argument is the nybble count used for each font's width
                    // calculation; an exception in any font marks the load failed, though tables
                    // read before it stay filled.
                    LoadFont("Wordpad2Font8", ref fontData8, 2);
                    LoadFont("Wordpad2Font12", ref fontData12, 3);
                    LoadFont("Wordpad2Font16", ref fontData16, 4);
                    LoadFont("Wordpad2Font20Ansi", ref fontData20, 5);

                    // Reached only after all four fonts have been read.
                    IsLoadSuccessful = true;
                }
                catch (Exception)
                {
                    IsLoadFailed = true;
                }
                finally
                {
                    IsLoadInProgress = false;
                }
            });

            thread.Start();
        }

        private static void LoadFont(string dataName, ref Character[] chars, int nybblesPerLine)
        {
            // A missing resource gives a null stream, and the resulting exception is caught by the
            // thread in LoadFonts, which marks the load failed.
            Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream("MILATOR.Response.Wordpad.Interface.Font." + dataName);

            Byte[] data2 = new Byte[str.Length];
            str.Read(data2, 0, (int)str.Length);

            pointer = 0;
            data = data2;

            // Resource layout: a 32-bit glyph count, then per glyph a 16-bit code, an 8-bit data
            // length and that many bitmap bytes.
            int charcount = GetDWORD();

            // There is one slot for every code in the char range, so glyphs with high codes are
            // kept as well.
            int maxlen = 65536;

            chars = new Character[maxlen];

            // Slot 0 gets an empty zero-width glyph, so a lookup of nc always finds a glyph once
            // fonts are loaded.
            chars[0] = new Character
            {
                Char = nc,
                Width = 0,
                Data = new byte[0]
            };

            try
            {
                for (int i = 0; i < charcount; ++i)
                {
                    int character = GetWORD();
                    int datalen = GetBYTE();

                    Character c = new Character
                    {
                        Char = (char)character,
                        Data = GetSTREAM(datalen),
                        Width = GetCharacterWidth(datalen, nybblesPerLine, 0),
                    };

                    if (character < maxlen)
                    {
                        chars[character] = c;
                    }
                }
            }
            catch (Exception)
            { }

            str.Close();
        }

        private static Character[] GetCharacterMap(byte fontSize)
        {
            switch (fontSize)
            {
                case (byte)FontSizeEnum.Small:
                    return fontData8;
                case (byte)FontSizeEnum.Medium:
                    return fontData12;
                case (byte)FontSizeEnum.Large:
                    return fontData16;
                case (byte)FontSizeEnum.Huge:
                    return fontData20;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the size has no table, the code is outside the table, or the font has
        /// no glyph for it.
        /// </summary>
        private static Byte[] GetCharacter(int unicode, byte fontSize)
        {
            var mapsource = GetCharacterMap(fontSize);

            if (mapsource == null)
                return null;

            if (unicode < 0 || unicode >= mapsource.Length)
                return null;

            if (mapsource[unicode] == null)
                return null;

            return mapsource[unicode].Data;
        }

        private static int GetCharacterWidth(int index)
        {
            // Returns 0 rather than throwing for an index outside the lookup list.
            if (index < 0 || index >= lookupList.Count)
                return 0;

            return lookupList[index].Width;
        }

        #endregion

        #region extra character handling

        private static readonly string punctuationTapChars = "√²±→≠≤≥≡";

        private static string extraCharacters = null;

        public static bool IsCharacterTypable(char c)
        {
            // The set is built on first use from the language at that moment and then cached;
            // LoadHungarian also overwrites it.
            if (extraCharacters == null)
            {
                switch (Language)
                {
                    case LanguageEnum.Latvian:
                        // ToUpper and ToLower leave the math symbols at the end of the Latvian set
                        // unchanged, so they appear twice.
                        extraCharacters = latvianTapChars2.ToUpper() + latvianTapChars2.ToLower();
                        break;
                    case LanguageEnum.Russian:
                        // The Russian map contains nc entries, so the null character ends up in
                        // this set as well.
                        var builder = new System.Text.StringBuilder();
                        foreach (var e in russianExtendedChars)
                        {
                            builder.Append(Char.ToLower(e));
                            builder.Append(Char.ToUpper(e));
                        }
                        builder.Append(latvianTapChars1.ToUpper());
                        builder.Append(latvianTapChars1.ToLower());
                        extraCharacters = builder.ToString();
                        break;
                    case LanguageEnum.Hungarian:
                        extraCharacters = hungarianTapChars.ToUpper() + hungarianTapChars.ToLower();
                        break;
                    default:
                        extraCharacters = String.Empty;
                        break;
                }
            }

            if (extraCharacters.Contains(c))
                return true;

            // The range from apostrophe to question mark (0x27 to 0x3F) covers the digits and
            // punctuation such as ( ) , - . / : ; < = >.
            if (c == ' ' ||
                c == '!' ||
                c == '?' ||
                c == '£' ||
                c == '%' ||
                (c >= '\'' && c <= '?') ||
                (c >= 'A' && c <= 'Z') ||
                (c >= 'a' && c <= 'z'))
                return true;

            return false;
        }

        #endregion

        #region character lookup

        public static void ResetCharacterLookup(bool isExtendedRequired, bool isTapMapRequired)
        {
            // Clearing both restarts indices at 0, so glyphs preloaded below get predictable
            // positions as long as every glyph exists.
            lookupDictionary.Clear();
            lookupList.Clear();

            switch (Language)
            {
                case LanguageEnum.Russian:
                case LanguageEnum.Latvian:
                    // Russian and Latvian share both branches. For Russian with both flags and
                    // every glyph present: the six key-mode letters take indices 0 to 5, the 40
                    // uppercase extended entries (nc included) 6 to 45, the 40 lowercase ones 46
                    // to 85, then the Latvian set follows. A missing glyph adds nothing and shifts
                    // every later index down.
                    if (isExtendedRequired)
                        LoadRussian();
                    if (isTapMapRequired)
                        LoadLatvian();
                    break;
                case LanguageEnum.Hungarian:
                    if (isTapMapRequired)
                        LoadHungarian();
                    break;
                case LanguageEnum.Estonian:
                    break;
            }
        }

        public static int CharacterCount
        {
            get
            {
                return lookupList.Count;
            }
        }

        /// <summary>
        /// Returns nc instead of throwing for an index outside the list.
        /// </summary>
        public static char FindCharacterByIndex(int index)
        {
            if (index < 0 || index >= lookupList.Count)
                return nc;
            return lookupList[index].Char;
        }

        /// <summary>
        /// Returns -1 if the fonts are not loaded, or if the font of that size has no glyph for the
        /// character.
        /// </summary>
        public static int GetIndexOfCharacter(char c, byte fontSize, bool dontAddToIndexIfAlreadyExists, bool? isUpperCase = null)
        {
            if (!IsLoadSuccessful)
            {
                // don't even try if data has not been / failed to load
                return -1;
            }

            // if bit map font requires uppercase and lowercase variants to be the same bitmap
            // use the 'isUpperCase' param
            if (isUpperCase != null && !punctuationTapChars.Contains(c)) // leave punctuation alone !
            {
                // ToUpper and ToLower leave nc unchanged, so empty map positions still map to the
                // empty glyph.
                if (isUpperCase.Value == true)
                {
                    c = Char.ToUpper(c);
                }

                if (isUpperCase.Value == false)
                {
                    c = Char.ToLower(c);
                }
            }

            // generate unique key by concatenating font size and character code
            int key = (int)fontSize;
            // Sizes are at most 192, so the size sits above the 16-bit character code without
            // overlap: Large (128) and 'A' (0x41) give 0x800041.
            key <<= 16;
            key |= c;

            // test to see if character already exists in current charmap
            int ix = -1;
            // With the flag false, or for nc, a new entry is appended even if the same glyph is
            // already listed; the dictionary then points at the newest index.
            if (dontAddToIndexIfAlreadyExists && c != nc && lookupDictionary.TryGetValue(key, out ix))
            {
                // character already exists in lookup, return existing index
                return ix;
            }

            // else try and find character in correct charmap
            var source = GetCharacterMap(fontSize);

            // Fails when the size byte has no table or the font has no glyph for that code.
            if (source == null || c >= source.Length || source[c] == null)
                return -1;

            // add character to the lookup and record it's index
            ix = lookupList.Count;
            lookupDictionary[key] = ix;
            lookupList.Add(source[c]);

            return ix;
        }

        public static Byte[] GetCharacterData(int index)
        {
            // Unlike the width and find methods, this has no range check and throws for a bad
            // index.
            return lookupList[index].Data;
        }

        public static int GetCharacterWidth(char c, byte fontSize)
        {
            // The first width query for a character appends it to the lookup list; later queries
            // reuse that entry.
            int index = GetIndexOfCharacter(c, fontSize, true);
            if (index == -1)
                return 0;

            return GetCharacterWidth(index);
        }

        /// <summary>
        /// Rounds up the nybble count divided by nybblesPerCharacter and adds the gap: 7 bytes with
        /// 3 per character gives 14 nybbles, 14 / 3 = 4 with remainder 2, so the width is 5.
        /// </summary>
        public static int GetCharacterWidth(int characterBytes, int nybblesPerCharacter, int characterGap)
        {
            int nybbleCount = characterBytes * 2;

            int partial = nybbleCount % nybblesPerCharacter;
            int width = characterGap;

            if (partial != 0)
                width++;

            width += nybbleCount / nybblesPerCharacter;

            return width;
        }

        #endregion

        #region language & keyboard modes

        public enum LanguageEnum
        {
            Default = 0,
            Russian = 1,
            Hungarian = 2,
            Estonian = 3,
            Latvian = 4,
            Swedish = 5,
            Finnish = 6
        }

        public static LanguageEnum Language
        {
            get
            {
                // Read on every access from the calling thread's UI culture, so threads with
                // different cultures can see different languages. Only the culture IDs for
                // Russian, Latvian and Hungarian are recognised; anything else gives Default.
                int lcid = Thread.CurrentThread.CurrentUICulture.LCID;
                switch (lcid)
                {
                    case 0x0419:
                        return LanguageEnum.Russian;
                    case 0x0426:
                        return LanguageEnum.Latvian;
                    case 0x040e:
                        return LanguageEnum.Hungarian;
                    default:
                        return LanguageEnum.Default;
                }
            }
        }
        
        public static int CurrencyCharacter
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only by Initialize; a value of 1 selects the short Latvian tap map and character
        /// set.
        /// </summary>
        public static int KeyboardMode
        {
            get;
            private set;
        }

        public static bool IsExtendedAllowed
        {
            get
            {
                return KeyboardMode == 1 || Language == LanguageEnum.Russian;
            }
        }

        public static bool IsExtendedDefault
        {
            get
            {
                return Language == LanguageEnum.Russian;
            }
        }

        public static bool IsTapMapped
        {
            get
            {
                return Language == LanguageEnum.Hungarian || Language == LanguageEnum.Russian || Language == LanguageEnum.Latvian;
            }
        }

        /// <summary>
        /// Builds a 40-bit mask, one bit per position in the Russian key map, with position i in
        /// byte i / 8 at bit i % 8, set where the map has a letter; the first row (nc, Й, Ф, Ё, nc,
        /// Э, Ъ, З) sets bits 1, 2, 3, 5, 6 and 7, giving 0xEE.
        /// </summary>
        private static byte[] GetKeyExtendMask(char[] extendedChars)
        {
            var result = new byte[5];

            int ix = 0, bitIndex = 0;

            foreach (var c in russianExtendedChars)
            {
                if (c != 0)
                    result[ix] |= (byte)(1 << bitIndex);

                bitIndex++;
                if (bitIndex == 8)
                {
                    bitIndex = 0;
                    ix++;
                }
            }

            return result;
        }

        public static byte[] ExtendedMapData
        {
            get
            {
                switch (Language)
                {
                    case LanguageEnum.Russian:
                        return GetKeyExtendMask(russianExtendedChars);

                    default:
                        // Only Russian has extended keyboard data, so any other language throws
                        // here.
                        throw new InvalidOperationException("missing extended keyboard data for " + Language);
                }
            }
        }

        public  static byte[] TapMapData
        {
            get
            {
                switch (Language)
                {
                    case LanguageEnum.Russian:
                    case LanguageEnum.Latvian:
                        // Russian shares the Latvian tap maps; KeyboardMode 1 selects the shorter
                        // map.
                        return (KeyboardMode == 1 ? latvianTapMap1 : latvianTapMap2);

                    case LanguageEnum.Hungarian:
                        return hungarianTapMap;

                    default:
                        throw new InvalidOperationException("missing tap map data for " + Language);
                }
            }
        }

        #endregion

        #region keyboard polling

        /// <summary>
        /// 40 key positions in five rows of eight; the array position is the key scan code used by
        /// KeyToIndex, and nc marks a key with no letter.
        /// </summary>
        private static readonly char[] defaultCharacterMap =
        {
            nc, 'Q', 'A', nc, nc, nc, nc, 'P',
            nc, 'W', 'S', nc, 'Z', nc, 'L', 'O',
            nc, 'E', 'D', nc, 'X', 'M', 'K', 'I',
            nc, 'R', 'F', nc, 'C', 'N', 'J', 'U',
            nc, 'T', 'G', nc, 'V', 'B', 'H', 'Y'
        };

        /// <summary>
        /// Same 40-position layout as defaultCharacterMap, giving the Cyrillic letter for each key.
        /// </summary>
        private static readonly char[] russianExtendedChars =
        {
            nc, 'Й', 'Ф', 'Ё', nc, 'Э', 'Ъ', 'З',
            nc, 'Ц', 'Ы', 'Ю', 'Я', 'Х', 'Д', 'Щ',
            nc, 'У', 'В', 'Б', 'Ч', 'Ь', 'Л', 'Ш',
            nc, 'К', 'А', 'Ж', 'С', 'Т', 'О', 'Г',
            nc, 'Е', 'П', nc, 'М', 'И', 'Р', 'Н'
        };

        private static readonly byte[] hungarianTapMap =
        {
            0x02,0x11,0x0F,0x0F,0x0F,0x1F,0x1F,0x1F,0x17
        };

        private static readonly string hungarianTapChars = "áéöóőüúűí";

        private static readonly byte[] latvianTapMap1 =
        {
            0x02,0x11,0x17,0x1F
        };

        private static readonly byte[] latvianTapMap2 =
        {
            0x02,0x1C,0x11,0x22,0x17,0x16,0x0E,0x1D,0x0A,0x1F,0x0C,0x18,
            0x18,0x18,0x18,0x1B,0x1B,0x1B,0x1B
        };

        private static readonly string latvianTapChars1 = "ĀĒĪŪ";

        private static readonly string latvianTapChars2 = "ĀČĒĢĪĶĻŅŠŪŽ√²±→≠≤≥≡";

        /// <summary>
        /// Poll maps are built here, so KeyToIndex and IndexToKey fail until this has run.
        /// </summary>
        public static void Initialize(int keyboardMode)
        {
            KeyboardMode = keyboardMode;

            AlphabetToPollMaps(FontHelper.defaultPollAlphabet, defaultCharacterMap, out defaultPollMap, out reverseDefaultPollMap);
            AlphabetToPollMaps(FontHelper.latvianPollAlphabet, defaultCharacterMap, out latvianPollMap, out reverseLatvianPollMap);
            AlphabetToPollMaps(FontHelper.russianPollAlphabet, russianExtendedChars, out russianPollMap, out reverseRussianPollMap);
        }

        /// <summary>
        /// For each alphabet letter at position ix it finds the first key position j holding that
        /// letter, then sets reversePollMap[j] = ix and pollMap[ix] = j. For the default alphabet,
        /// 'A' (ix 0) is found at position 2, so reversePollMap[2] = 0 and pollMap[0] = 2. Every
        /// letter must appear in the map; otherwise j reaches 40 and the assignment throws.
        /// </summary>
        private static void AlphabetToPollMaps(string pollAlphabet, char[] characterMap, out byte[] pollMap, out int[] reversePollMap)
        {
            reversePollMap = new int[40];
            int i;
            for (i = 0; i < 40; i++)
                reversePollMap[i] = -1;

            int ix = 0;
            foreach (var c in pollAlphabet)
            {
                int j = 0;
                foreach (var c2 in characterMap)
                {
                    if (c2 == c)
                        break;
                    j++;
                }

                reversePollMap[j] = ix;
                ix++;
            }

            pollMap = new byte[pollAlphabet.Length];

            i = 0;
            foreach (var j in reversePollMap)
            {
                if (j != -1)
                    pollMap[j] = (byte)i;
                i++;
            }
        }

        /// <summary>
        /// Returns -1 for a key position with no alphabet letter; the scan code must be below 40.
        /// </summary>
        public static int KeyToIndex(byte keyScanCode)
        {
            switch (Language)
            {
                case LanguageEnum.Russian:
                    return reverseRussianPollMap[keyScanCode];
                case LanguageEnum.Latvian:
                    return reverseLatvianPollMap[keyScanCode];
                default:
                    return reverseDefaultPollMap[keyScanCode];
            }
        }

        /// <summary>
        /// pollIndex must be below the length of the current PollAlphabet, because each poll map
        /// has exactly that many entries.
        /// </summary>
        public static byte IndexToKey(int pollIndex)
        {
            switch (Language)
            {
                case LanguageEnum.Russian:
                    return russianPollMap[pollIndex];
                case LanguageEnum.Latvian:
                    return latvianPollMap[pollIndex];
                default:
                    return defaultPollMap[pollIndex];
            }
        }

        public static string PollAlphabet
        {
            get
            {
                switch (Language)
                {
                    case LanguageEnum.Russian:
                        return FontHelper.russianPollAlphabet;
                    case LanguageEnum.Latvian:
                        return FontHelper.latvianPollAlphabet;
                    default:
                        return FontHelper.defaultPollAlphabet;
                }
            }
        }

        private static byte[] defaultPollMap;
        private static byte[] russianPollMap;
        private static byte[] latvianPollMap;

        private static int[] reverseDefaultPollMap;
        private static int[] reverseLatvianPollMap;
        private static int[] reverseRussianPollMap;

        /// <summary>
        /// Key-mode letters go in at Small size; the extended letters go in at Large, all uppercase
        /// first, then all lowercase.
        /// </summary>
        private static void LoadRussian()
        {
            foreach (var c in russianKeyModeChars)
            {
                GetIndexOfCharacter(c, (byte)FontSizeEnum.Small, false);
            }

            foreach (var c in russianExtendedChars)
            {
                GetIndexOfCharacter(c, (byte)FontSizeEnum.Large, false, true);
            }

            foreach (var c in russianExtendedChars)
            {
                GetIndexOfCharacter(c, (byte)FontSizeEnum.Large, false, false);
            }
        }

        private static void LoadHungarian()
        {
            // Replaces the cached typable set built by IsCharacterTypable.
            extraCharacters = hungarianTapChars.ToLower() + hungarianTapChars.ToUpper();

            foreach (var c in hungarianTapChars)
            {
                GetIndexOfCharacter(c, (byte)FontSizeEnum.Large, false, true);
            }

            foreach (var c in hungarianTapChars)
            {
                GetIndexOfCharacter(c, (byte)FontSizeEnum.Large, false, false);
            }
        }

        private static void LoadLatvian()
        {
            // KeyboardMode 1 loads only the four long vowels; any other mode loads the full
            // 19-character set, including the symbols.
            var chars = KeyboardMode == 1 ? FontHelper.latvianTapChars1 : FontHelper.latvianTapChars2;

            foreach (var c in chars)
            {
                GetIndexOfCharacter(c, (byte)FontSizeEnum.Large, false, true);
            }

            // Each character is added twice, uppercase then lowercase, even where both cases give
            // the same symbol.
            foreach (var c in chars)
            {
                GetIndexOfCharacter(c, (byte)FontSizeEnum.Large, false, false);
            }
        }

        #endregion
    }
}
