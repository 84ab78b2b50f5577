/*
 * Classifies and checks keys: GetKeyType normalises a key with Clean and picks a format from its
 * length and characters, and ValidateKey dispatches to a per-format check, classifying first when
 * no type is given. Eight- or nine-digit numbers are tested by digit-hash rules, ten-character hex
 * strings by an XOR of overlapping hex fields, and 18-character keys by a letter, digit and hex
 * pattern. FindKeySaharaLynx reads a stored key from the Windows registry, and the GetFallback
 * methods return fixed strings. The class holds no state.
 */
using System;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace MILATOR.Wordwall.Services
{
    public static class KeyHelper
    {
        /// <summary>
        /// Keeps only letters and digits and lowercases the result, so "AB-12 cd" becomes "ab12cd";
        /// a null key throws on the foreach, which is why GetKeyType checks for blank input first.
        /// </summary>
        public static string Clean(string key)
        {
            var cleaned = string.Empty;

            foreach (char c in key)
            {
                if (char.IsLetterOrDigit(c))
                    cleaned += c;
            }

            cleaned = cleaned.ToLower();

            return cleaned;
        }

        /// <summary>
        /// Only GetKeyType's local copy of key is cleaned; the chosen validator receives key
        /// exactly as passed, separators and case included. Viewer keys and keys still Unknown
        /// after classification both return false.
        /// </summary>
        public static bool ValidateKey(string key, KeyTypeEnum keyType = KeyTypeEnum.Unknown)
        {
            if (keyType == KeyTypeEnum.Unknown)
            {
                keyType = GetKeyType(key);
            }

            switch (keyType)
            {
                case KeyTypeEnum.Viewer: 
                    {
                        return false;
                    }
                case KeyTypeEnum.Wordwall1: 
                    {
                        return ValidateKeyAsWordwall1(key);
                    }
                case KeyTypeEnum.Wordwall2: 
                    {
                        return ValidateKeyAsWordwall2(key);
                    }
                case KeyTypeEnum.SaharaLynx4: 
                    {
                        return ValidateKeyAsSaharaLynx(key);
                    }
                default: 
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Classification goes by length after Clean: "12-34-5678" cleans to "12345678", eight
        /// digits, and is Wordwall1; ten characters of digits and a to f make Wordwall2; any other
        /// length is SaharaLynx4 only if it passes that pattern. Blank or symbol-only input is
        /// Viewer, and a string of the right length with a wrong character is Unknown.
        /// </summary>
        public static KeyTypeEnum GetKeyType(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                return KeyTypeEnum.Viewer;

            key = Clean(key);

            if (string.IsNullOrWhiteSpace(key))
                return KeyTypeEnum.Viewer;

            if (key.Length == 9 || key.Length == 8)
            {
                foreach (char c in key)
                {
                    if (!char.IsDigit(c))
                    {
                        return KeyTypeEnum.Unknown;
                    }
                }

                return KeyTypeEnum.Wordwall1;
            }
            else if (key.Length == 10)
            {
                foreach (char c in key)
                {
                    if (!char.IsDigit(c) && (c < 'a' || c > 'f'))
                    {
                        return KeyTypeEnum.Unknown;
                    }
                }

                return KeyTypeEnum.Wordwall2;
            }
            else
            {
                if (ValidateKeyAsSaharaLynx(key))
                {
                    return KeyTypeEnum.SaharaLynx4;
                }
            }

            return KeyTypeEnum.Unknown;
        }

        private static bool ValidateKeyAsWordwall1(string key)
        {
            // digits is filled back to front, so digits[0] is the last character and digits[8] the
            // first; for "123456789", digits[8] is 1 and digits[0] is 9.
            var digits = new int[9];
            var hashes = new int[9];

            // 8 digit rollnumbers can happen if at convert from text to int happens in a previous life, must assume they begin with a 0
            if (key.Length == 8)
            {
                key = "0" + key;
            }

            // Chop out the characters
            for (int i = 0; i < 9; i++)
                digits[8 - i] = (key[i] - '0') % 10;

            // Hash them
            hashes[8] = Math.Min(9, (digits[1] * 10 + digits[0]) % 11);
            // Adding 50 keeps each operand positive so that % 10 yields 0 to 9, since C# % keeps
            // the sign of a negative operand; the largest subtraction, 7 plus a digit of 9, is
            // only 16. The % 11 hashes are capped with Math.Min so a remainder of 10 still fits
            // one digit.
            hashes[7] = (50 + digits[7] - 2) % 10;
            hashes[6] = (50 + digits[6] - 7 - digits[3]) % 10;
            hashes[5] = Math.Min(9, (digits[4] * 10 + digits[3]) % 11);
            hashes[4] = (50 + digits[4] - 3 - digits[1]) % 10;
            hashes[3] = (50 + digits[3] - 9 - digits[0]) % 10;
            hashes[2] = Math.Min(9, (digits[7] * 10 + digits[6]) % 11);
            hashes[1] = (50 + digits[1] - 1 - digits[0]) % 10;
            hashes[0] = (50 + digits[0] - 3 - digits[7]) % 10;

            if (!int.TryParse(key, out int fullKeyNumber))
                return false;

            // Adjust for offset and sanity check
            var checkNumber = hashes[0] + 10 * hashes[6] + 100 * hashes[4] + 1000 * hashes[3] + 10000 * hashes[7];

            // The first, fourth and seventh characters (digits[8], [5], [2]) must equal their
            // hashes: for "123456789", hashes[8] = min(9, 89 % 11) = 1 matches the leading 1, but
            // hashes[5] = min(9, 56 % 11) = 1 differs from digits[5] = 4, so the key fails. A
            // padded key such as "01234567" parses to 1234567 and fails the range test, and
            // checkNumber is 0 only when hashes 0, 3, 4, 6 and 7 are all 0.
            if (hashes[8] == digits[8] && digits[5] == hashes[5] && hashes[2] == digits[2] && fullKeyNumber >= 10000000 && fullKeyNumber <= 999999999 && checkNumber > 0)
            {
                return true;
            }

            return false;
        }

        private static bool ValidateKeyAsWordwall2(string key)
        {
            // Version character 1
            // Local serial number characters 2 to 5
            // Expiry date in days characters 6 to 8
            // Checksum characters 9 and 10

            // Create checksum
            string part1 = key.Substring(0, 1) + key.Substring(9, 1) + key.Substring(5, 1);

            // Create two halves of hash
            string part2 = key.Substring(1, 4) + key.Substring(6, 3);
            // part3 reorders six of part2's seven characters (indices 1, 4, 6, 5, 2, 0) into a hex
            // number that must still exceed zero after 123456 is subtracted.
            string part3 = part2.Substring(1, 1) + part2.Substring(4, 1) + part2.Substring(6, 1) + part2.Substring(5, 1) + part2.Substring(2, 1) + part2.Substring(0, 1);

            // checksum reads key positions 0, 9 and 5 as one three-digit hex number, 0 to 4095; a
            // non-hex character makes Convert.ToInt32 throw FormatException, and a key shorter
            // than ten characters makes Substring throw.
            var checksum = Convert.ToInt32(part1, 16);
            var hashValue = Convert.ToInt32(part3, 16) - 123456;

            // Original serial number characters 2 to 4
            var firstNum = Convert.ToInt32(part2.Substring(0, 3), 16);

            // Mixed serial number characters 2 to 4
            var secondNum = Convert.ToInt32(part2.Substring(2, 3), 16);

            // Expiry date characters 6 to 8
            var thirdNum = Convert.ToInt32(part2.Substring(4, 3), 16);

            // Decrypt all three keys
            var localSerialNum = firstNum ^ secondNum ^ thirdNum;
            var expiryDateNum = Convert.ToInt32(key.Substring(4, 1), 16);

            // Compare checksum and check the hash value
            if (checksum == localSerialNum && hashValue > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries the LocalMachine location first and the CurrentUser one second, returning the
        /// first non-blank value found as text or an empty string when neither has one; the value
        /// is returned without being validated.
        /// </summary>
        public static string FindKeySaharaLynx()
        {
            const string lynxOrgDefaultRegKey = @"Software\Sahara\Lynx 4\OrganizationDefaults";
            RegistryKey keyOrgDefaults = Registry.LocalMachine.OpenSubKey(lynxOrgDefaultRegKey);
            if (keyOrgDefaults != null)
            {
                var lynxKeyObj = keyOrgDefaults.GetValue("Lynx4Code");
                if (lynxKeyObj != null)
                {
                    string lynxKeyString = lynxKeyObj.ToString();
                    if (!string.IsNullOrWhiteSpace(lynxKeyString))
                    {
                        return lynxKeyString;
                    }
                }
            }

            const string lynxRegKeyDefault = "Software\\Lynx\\4";
            RegistryKey rkLynx4 = Registry.CurrentUser.OpenSubKey(lynxRegKeyDefault);
            if (rkLynx4 != null)
            {
                var rootKeyObj = rkLynx4.GetValue("Lynx4Code");
                if (rootKeyObj != null)
                {
                    string rootKeyString = rootKeyObj.ToString();
                    if (!string.IsNullOrWhiteSpace(rootKeyString))
                    {
                        return rootKeyString;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// After '-' and ' ' are stripped, exactly 18 characters must remain: three letters, three
        /// numeric characters, three letters and nine hex digits in either case, so
        /// "ABC-123-DEF-012345678" passes. char.IsLetter and char.IsNumber accept any Unicode
        /// letter or numeric character, not only ASCII.
        /// </summary>
        private static bool ValidateKeyAsSaharaLynx(string key)
        {
            key = key.Replace("-", string.Empty);
            key = key.Replace(" ", string.Empty);

            if (key.Length != 18)
                return false;

            // Validate first part
            for (int i = 0; i < 3; ++i)
            {
                char c = key[i];
                if (!char.IsLetter(c)) return false;
            }

            // Validate second part
            for (int i = 3; i < 6; ++i)
            {
                char c = key[i];
                if (!char.IsNumber(c)) return false;
            }

            // Validate third part
            for (int i = 6; i < 9; ++i)
            {
                char c = key[i];
                if (!char.IsLetter(c)) return false;
            }

            // Validate fourth part
            for (int i = 9; i < 18; ++i)
            {
                char c = char.ToLower(key[i]);
                if (!char.IsNumber(c) && c != 'a' && c != 'b' && c != 'c' && c != 'd' && c != 'e' && c != 'f') return false;
            }

            return true;
        }

        /// <summary>
        /// Each GetFallback method ignores keyType and returns one fixed string, so every key type
        /// gets the same comma-separated numbers and dash ranges.
        /// </summary>
        public static string GetFallbackFeatures(KeyTypeEnum keyType)
        {
            return "1-3";
        }

        public static string GetFallbackThemes(KeyTypeEnum keyType)
        {
            return "1-2,41-45,22-23"; 
        }

        public static string GetFallbackGames(KeyTypeEnum keyType)
        { 
            return "1-999,x343";
        }

        public static string GetFallbackTemplates(KeyTypeEnum keyType)
        {
            return "17,1,3,5,8,6,4,12,9,7"; 
        }

        public static string GetFallbackLocales(KeyTypeEnum keyType)
        {
            return "2057";
        }
    }
}
