/*
 * Encrypts and decrypts strings with Rijndael under a key that Rfc2898DeriveBytes derives from a
 * shared secret and salt, optionally prefixed by the current Windows user's SID so the key differs
 * per account. Encrypt emits Base64 of a length-prefixed IV followed by the ciphertext, Decrypt
 * reads that layout back through ReadByteArray, and the UrlSafe pair wraps both with character
 * swaps for query strings. Salt hashes text with SHA-256 after appending a fixed suffix;
 * CreateSecurityToken builds that text from selected argument types, and TestSecurityToken
 * recomputes it and compares with FixedTimeEquals. CreatePassword joins a word with a random
 * two-digit number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace MILATOR.Wordwall.Services
{
    public static class SecurityHelper
    { 
        /// <summary>
        /// fixedSharedSecret and encryptionSalt together determine the derived key, so changing
        /// either leaves previously encrypted strings unreadable.
        /// </summary>
        static string fixedSharedSecret = "PLACEHOLDER_SHARED_SECRET";
        static byte[] encryptionSalt = Encoding.ASCII.GetBytes("PLACEHOLDER_ENCRYPTION_SALT");
        /// <summary>
        /// Appended to the input of every Salt call, so changing it changes every hash and every
        /// security token.
        /// </summary>
        private const string wordwallSalt = @"PLACEHOLDER_HASH_SALT";
        const int maxSecurityTokenStringLength = 25; // We wouldn't expect string values in securitry tokens to be greater than this length (and it limits csrf / third party security issues)

        /// <summary>
        /// Only lower-case words, so generated passwords consist of lower-case letters followed by
        /// two digits.
        /// </summary>
        static readonly string[] passwordRoots = {
            "book", "page", "paper", "dog", "cat", "rubber", "pencil", "rug", "mouse", "crayon", "window", "apple", "orange", 
            "hammer", "wood", "nail", "finger", "dress", "skirt", "ant", "butterfly", "flower", "printer", "ink", "house", "button",
            "needle", "elephant", "desk", "girl", "boy", "ribbon", "door", "box", "fairy", "trees", "church", "school"
        };

        /// <summary>
        /// Before escaping, '+', '/' and '=' become '-', '_' and ','; for example "ab+/cd=="
        /// becomes "ab-_cd,,", and Uri.EscapeDataString then percent-escapes the commas.
        /// </summary>
        public static string EncryptUrlSafe(string plainText)
        {
            string cipherText = Encrypt(plainText);
            // Note: Some HTTP routers will silently split long GET querystrings at / characters
            // This breaks our encryption and decryption.
            // Safest fix: Replace / characters with URL safe version: _, for example.
            // Also url-escape the get string to ensure these are safe to transmit
            // Note: == needs unescaping when we receive back.
            // NB. A-Za-z0-9+/ are considered oaque characters and do not need url-escaping
            cipherText = cipherText.Replace('+', '-');
            cipherText = cipherText.Replace('/', '_');
            cipherText = cipherText.Replace('=', ',');
            return Uri.EscapeDataString(cipherText);
        }

        /// <summary>
        /// Only the character swaps are reversed, so the text must already be percent-decoded; '~'
        /// is also accepted for '=', and empty input gives an empty string.
        /// </summary>
        public static string DecryptUrlSafe(string cipherText)
        {
            cipherText = cipherText.Replace('-', '+');
            cipherText = cipherText.Replace('_', '/');
            cipherText = cipherText.Replace(',', '=');
            // some browsers sometimes swiftly truncate = from end of query string as part of their autocomplete 'optimisation' given it will always appear at end.
            cipherText = cipherText.Replace('~', '=');

            return Decrypt(cipherText);
        }

        /// <summary>
        /// validForThisUserOnly must match between Encrypt and Decrypt, because prefixing the SID
        /// changes the password fed to Rfc2898DeriveBytes.
        /// </summary>
        public static string Encrypt(string plainText, bool validForThisUserOnly = false)
        {
            // Null or empty input gives an empty string rather than an encrypted value, and
            // Decrypt maps an empty string back to empty.
            if (string.IsNullOrEmpty(plainText)) return string.Empty;

            // If key is for the current user, prepend users sid to the key to make it more secure.
            string secret = validForThisUserOnly ?
                WindowsIdentity.GetCurrent().User.Value + fixedSharedSecret :
                fixedSharedSecret;

            string result = null;
            RijndaelManaged rijndaelManaged = null;

            try
            {
                Rfc2898DeriveBytes rfc2898DeriveBytes =
                    new Rfc2898DeriveBytes(secret, encryptionSalt);
                rijndaelManaged = new RijndaelManaged();
                // RijndaelManaged defaults to a 256-bit KeySize, so 32 bytes are derived; the IV
                // used next is generated randomly on first access, so two encryptions of the same
                // text differ.
                rijndaelManaged.Key = rfc2898DeriveBytes.GetBytes(rijndaelManaged.KeySize / 8);
                ICryptoTransform transform = rijndaelManaged.CreateEncryptor(rijndaelManaged.Key, rijndaelManaged.IV);

                using (MemoryStream memoryStream = new MemoryStream()) {
                    // Layout is a four-byte IV length in BitConverter's machine byte order, the IV
                    // itself, then the ciphertext; with the default 16-byte IV that is a 20-byte
                    // header, which ReadByteArray expects in exactly this order.
                    memoryStream.Write(BitConverter.GetBytes(rijndaelManaged.IV.Length), 0, 4);
                    memoryStream.Write(rijndaelManaged.IV, 0, rijndaelManaged.IV.Length);

                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write)) {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream)) {
                            streamWriter.Write(plainText);
                        }
                    }

                    // The bytes are read only after the writer and CryptoStream are disposed,
                    // because disposal writes the final padded block; MemoryStream.ToArray still
                    // works once that disposal has closed the stream.
                    result = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            finally
            {
                if (rijndaelManaged != null)
                {
                    // Clear releases the algorithm object's resources in the finally block, so it
                    // also runs when encryption throws.
                    rijndaelManaged.Clear();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string for empty input and for any exception, such as malformed Base64,
        /// a truncated header or a decryption error, so an empty result does not distinguish
        /// failure from empty plaintext.
        /// </summary>
        public static string Decrypt(string cipherText, bool validForThisUserOnly = false)
        {
            if (string.IsNullOrEmpty(cipherText)) return string.Empty;
           
            // If key is for the current user, prepend users sid to the key to make it more secure.
            string secret = validForThisUserOnly ?
                WindowsIdentity.GetCurrent().User.Value + fixedSharedSecret :
                fixedSharedSecret;

            RijndaelManaged rijndaelManaged = null;
            string plainText = null;


            try { 


            Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(secret, encryptionSalt);

            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
            {
                rijndaelManaged = new RijndaelManaged();
                rijndaelManaged.Key = rfc2898DeriveBytes.GetBytes(rijndaelManaged.KeySize / 8);
                // Reading the IV consumes the length-prefixed header and leaves the stream
                // positioned at the ciphertext for the CryptoStream.
                rijndaelManaged.IV = ReadByteArray(memoryStream);
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream,
                           rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV),
                           CryptoStreamMode.Read))
                {
                    using (StreamReader streamReader = new StreamReader(cryptoStream))
                    {
                        // StreamReader decodes UTF-8 by default, matching StreamWriter's default
                        // in Encrypt, so an encoding change has to be made on both sides.
                        plainText = streamReader.ReadToEnd();
                    }
                }
            }
            }
            catch(Exception)
            {
                return string.Empty;
            }
            finally
            {
                if (rijndaelManaged != null)
                {
                    rijndaelManaged.Clear();
                }            
            }

            return plainText;
            
        }

        /// <summary>
        /// Reads a four-byte length and then that many bytes; a short read throws SystemException,
        /// and a negative length from corrupt data throws when the array is allocated, and Decrypt
        /// turns both into an empty string.
        /// </summary>
        private static byte[] ReadByteArray(Stream s)
        {
            byte[] rawLength = new byte[sizeof(int)];
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length) {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }

            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new SystemException("Did not read byte array properly");
            }

            return buffer;
        }

        /// <summary>
        /// Appends wordwallSalt to plainText and casts each character to a byte, keeping only its
        /// low eight bits ('A' becomes 65); the 32-byte SHA-256 digest is returned as 44 Base64
        /// characters, and a null plainText throws.
        /// </summary>
        public static string Salt(string plainText)
        {
            HashAlgorithm algorithm = new SHA256Managed();
            byte[] bytValue = new byte [plainText.Length + wordwallSalt.Length];
            int i;
            for (i = 0; i < plainText.Length; i++) {
                bytValue[i] = (byte)plainText[i];
            }
            for (i = 0; i < wordwallSalt.Length; i++) {
                bytValue[plainText.Length+i] = (byte)wordwallSalt[i];
            }
           
            byte[] bytEncrypted = algorithm.ComputeHash(bytValue);
            return Convert.ToBase64String(bytEncrypted);
        }

        /// <summary>
        /// Output such as "desk42" is one word from passwordRoots plus a number from 11 to 98,
        /// because NextSecureInt excludes its upper bound.
        /// </summary>
        public static string CreatePassword()
        {
            var root = passwordRoots[NextSecureInt(0, passwordRoots.Length)];
            var suffix = NextSecureInt(11, 99);
            return root + suffix;
        }

        /// <summary>
        /// Draws four random bytes on each call and maps them into [minValue, maxValue) by modulo;
        /// maxValue must exceed minValue, because a zero range divides by zero.
        /// </summary>
        private static int NextSecureInt(int minValue, int maxValue)
        {
            var bytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            uint value = BitConverter.ToUInt32(bytes, 0);
            return minValue + (int)(value % (uint)(maxValue - minValue));
        }

        /// <summary>
        /// Builds the hash input from the arguments in order, appending text only for Guid, int,
        /// string, OptionValue and sequences of OptionValue, with nulls and other types adding
        /// nothing. GetSecurityToken and TestSecurityToken both route here, so a token verifies
        /// only when the same values are passed in the same order.
        /// </summary>
        static string CreateSecurityToken(object[] objects)
        {
            var src = string.Empty;
            foreach (var o in objects)
            { 
                if (o != null)
                {
                    if (o is Guid)
                    {
                        src += o.ToString();
                    }

                    if (o is int)
                    {
                        src += o.ToString();
                    }

                    if (o is string)
                    {
                        // Truncating the strings to some maximum fixed length creates a weakness in the security mechanism, in that two different strings could hash to the same security token
                        // However, we do so to prevent Cross Site Request Forgery attacks (http://www.veracode.com/security/csrf)
                        string s = (string)o;
                        // A 30-character string contributes only its first 25 characters, while
                        // strings shorter than 25 go in whole.
                        if (s.Length < maxSecurityTokenStringLength)
                        {
                            src += s;
                        }
                        else
                        {
                            src += s.Substring(0, maxSecurityTokenStringLength);
                        }
                    }

                    if (o is OptionValue)
                    {
                        src += ((OptionValue)o).Tag;
                    }

                    // An OptionValue array or list matches here and adds each entry's Tag in
                    // enumeration order, so TemplateId, GameId and Value never affect the token; a
                    // null entry in the sequence throws.
                    if (o is IEnumerable<OptionValue>)
                    {
                        foreach(var item in (IEnumerable<OptionValue>)o)
                        {
                            src += item.Tag;
                        }
                    }
                }
            }
            return Salt(src);        
        }

        public static string GetSecurityToken(params object[] objects)
        {
            return CreateSecurityToken(objects);
        }

        public static bool TestSecurityToken(string token, params object[] objects)
        {
            // The token is recomputed from the supplied values and compared with FixedTimeEquals
            // instead of ==.
            return FixedTimeEquals(token, CreateSecurityToken(objects));
        }

        /// <summary>
        /// ORs together the XOR of the lengths and of each character pair up to the shorter length,
        /// so the loop never stops at the first mismatch; for "ab" and "ac", 'b' ^ 'c' is 1 and the
        /// result is false. Two nulls are equal, while null against a string is not.
        /// </summary>
        private static bool FixedTimeEquals(string a, string b)
        {
            if (a == null || b == null) return a == b;
            int diff = a.Length ^ b.Length;
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                diff |= a[i] ^ b[i];
            }
            return diff == 0;
        }
    }
}
