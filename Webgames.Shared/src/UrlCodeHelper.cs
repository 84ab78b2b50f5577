/*
 * Turns a session id into a short letter code and back again. The code is two checksum letters
 * followed by the id in base 16, least significant digit first, with each digit written as one of
 * the 16 letters in decodeLookupTable. TryDecode splits off the checksum, converts both parts back
 * to numbers and accepts the id only if the checksum recomputed from it matches. Both lookup
 * tables are built lazily on first use and then shared by all later calls.
 */
using System;

namespace MILATOR.Webgames.Shared
{
    public static class UrlCodeHelper
    {
        const int baseMod = 256;
        const int baseValue = 16;
        const int baseShift = 4;
        const int baseMask = 15;
        const int encodeLookupTableLength = 128;
        const int encodeLookupTableUpper = 127;
        /// <summary>
        /// A digit's value is its position in this array, and decoding accepts both upper-case and
        /// lower-case forms of each letter.
        /// </summary>
        static readonly char[] decodeLookupTable = new char[] { 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'k', 'n', 'p', 'r', 't', 'w', 'x', 'y' };
        static int[] encodeLookupTable;
        static UInt16[] crcTable;

        public static bool TryDecode(string urlCode, out int sessionId)
        {
            if (string.IsNullOrWhiteSpace(urlCode))
            {
                sessionId = 0;
                return false;
            }

            // This reverse table is indexed by character code and holds -1 for characters outside
            // the alphabet. ConvertBaseToInt depends on it, so it has to be built before the
            // conversions below.
            if (encodeLookupTable == null)
            {
                encodeLookupTable = new int[encodeLookupTableLength];
                int index = 0;
                for (int i = 0; i < encodeLookupTableLength; i++)
                    encodeLookupTable[i] = -1;

                foreach (char character in decodeLookupTable)
                {
                    encodeLookupTable[character] = index;
                    encodeLookupTable[char.ToUpper(character)] = index;
                    index++;
                }
            }

            // The first two characters are the checksum, so at least one id character is needed.
            // Encode(0) produces only the two checksum letters and is therefore rejected here.
            if (urlCode.Length < 3)
            {
                sessionId = 0;
                return false;
            }

            string checkSumString = urlCode.Substring(0, 2);
            string mainString = urlCode.Substring(2);
            int main;
            int checkSum = ConvertBaseToInt(checkSumString);
            sessionId = main = ConvertBaseToInt(mainString);

            return ValidateCheckSum(main, checkSum);
        }

        public static string Encode(int sessionId)
        {
            int checkSumInt = GenerateCheckSum(sessionId);
            string checkSum = ConvertIntToBase(checkSumInt);
            //The checksum part of the code is always 2 characters long
            if (checkSum.Length == 0)
                checkSum = decodeLookupTable[0].ToString() + decodeLookupTable[0].ToString();

            // A one-letter checksum is padded with the zero digit at its high end, so checksum 5
            // becomes "fa", which still decodes to 5.
            if (checkSum.Length == 1)
                checkSum += decodeLookupTable[0].ToString();

            string main = ConvertIntToBase(sessionId);

            return checkSum + main;
        }

        static bool ValidateCheckSum(int main, int checkSum)
        {
            int newCheckSum = GenerateCheckSum(main);
            return newCheckSum == checkSum;
        }

        static int GenerateCheckSum(int main)
        {
            int crc = 0;
            if (crcTable == null)
            {
                crcTable = new UInt16[baseMod];
                UInt16 crc16Polynomial = 0xA001; //Refers to XOR or reflected polynomial

                for (UInt16 i = 0; i < crcTable.Length; ++i)
                {
                    UInt16 temp = 0;
                    UInt16 indexValue = i;

                    for (byte j = 0; j < 8; ++j)
                    {
                        if (((temp ^ indexValue) & 0x0001) != 0)
                            temp = (UInt16)((temp >> 1) ^ crc16Polynomial);
                        else
                            temp >>= 1;

                        indexValue >>= 1;
                    }
                    crcTable[i] = temp;
                }
            }

            // Consumes the id four bits at a time from the low end. The unsigned shift lets
            // negative ids also reach zero. The final modulo cuts the result to 0–255, so it
            // always fits in two base-16 letters.
            while (main != 0)
            {
                byte index = (byte)(main & baseMask);
                byte temp = (byte)(crc ^ index); /* Table index into crc 16 table */

                /* Calculates the checksum */
                crc = (UInt16)((crc >> 4) ^ crcTable[temp]);
                main = (int)((uint)main >> baseShift);
            }
            return crc % baseMod;
        }

        static int ConvertBaseToInt(string encodedText)
        {
            int retVal = 0;
            int power = 1;

            for (int i = 0; i < encodedText.Length; i++)
            {
                char character = encodedText[i];

                // Characters outside the alphabet are skipped without advancing the digit
                // position.
                int value = character <= encodeLookupTableUpper ? encodeLookupTable[character] : -1;
                if (value != -1)
                {
                    retVal += value * power;
                    power = power * baseValue;
                }
            }

            return retVal;
        }

        static string ConvertIntToBase(int integer)
        {
            string retVal = string.Empty;

            int t = integer;

            // Digits are emitted least significant first. For example, 18 gives 'c' (2) and then
            // 'b' (1), making "cb", which ConvertBaseToInt reads back as 2 + 1×16 = 18. An input
            // of 0 gives an empty string.
            while (t != 0)
            {
                int temp = t % baseValue;
                retVal += decodeLookupTable[temp];

                t /= baseValue;
            }
            return retVal;
        }
    }
}
