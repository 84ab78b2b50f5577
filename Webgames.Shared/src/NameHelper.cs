/*
 * Builds short display names from name parts or an email address. It also converts a list of
 * Identity objects to and from DataHelper's grouped string format, writing one group of four
 * fields per identity.
 */
using System;
using System.Collections.Generic;

namespace MILATOR.Webgames.Shared
{
    public static class NameHelper
    {
        /// <summary>
        /// If both parts are blank the result is an empty string. Otherwise both are trimmed and a
        /// lone part is returned whole, while two parts give the forename's initial, a dot and the
        /// surname; for example, " anna " and "Smith" give "a. Smith".
        /// </summary>
        public static string BuildDisplayName(string forename, string surname)
        {
            if (string.IsNullOrWhiteSpace(forename) && string.IsNullOrWhiteSpace(surname))
                return string.Empty;

            if (surname != null)
                surname = surname.Trim();

            if (forename != null)
                forename = forename.Trim();

            if (string.IsNullOrWhiteSpace(forename))
                return surname; // no first name just use surname
            if (string.IsNullOrWhiteSpace(surname))
                return forename; // no surname just use first name

            // forename initial followed by surname
            return forename[0] + ". " + surname;
        }

        public static string BuildDisplayName(string forename, string surname, string email)
        {
            if (string.IsNullOrWhiteSpace(forename) && string.IsNullOrWhiteSpace(surname))
                return BuildDisplayName(email);

            return BuildDisplayName(forename, surname);
        }

        public static string BuildDisplayName(string email)
        {
            int i = email.IndexOf('@');

            if (i > 0)
                return email.Substring(0, i);

            return email;
        }

        /// <summary>
        /// Fields are written in the order Guid, Forename, Surname, UniqueId, and ParseNameList
        /// reads them back by that position. Null fields become empty strings, and delimiter
        /// characters inside values are removed.
        /// </summary>
        public static string NameListToString(List<Identity> identities)
        {
            //Convert identities to an array of arrays of strings and then data
            int counter = 0;
            string[][] arrayOfArraysOfStrings = new string[identities.Count][];
            foreach (Identity identity in identities)
            {
                string[] arrayOfStrings = new string[] 
                { 
                    identity.Guid,
                    identity.Forename,
                    identity.Surname,
                    identity.UniqueId
                };
                arrayOfArraysOfStrings[counter++] = arrayOfStrings;
            }

            return DataHelper.ArrayOfArraysToData(arrayOfArraysOfStrings);
        }

        /// <summary>
        /// Missing trailing fields become empty strings, and null input returns null. An empty
        /// string input yields one Identity with an empty Guid, because splitting produces one
        /// empty group.
        /// </summary>
        public static List<Identity> ParseNameList(string nameList)
        {
            if (nameList == null)
                return null;

            List<Identity> identities = new List<Identity>();
            string[][] nameListSplitGroups = DataHelper.DataToArrayOfArrays(nameList);
            foreach (string[] nameListSplit in nameListSplitGroups)
            {
                if (nameListSplit != null && nameListSplit.Length > 0)
                {
                    Identity identity = new Identity
                    {
                        Guid = nameListSplit[0],
                        Forename = nameListSplit.Length > 1 ? nameListSplit[1] : string.Empty,
                        Surname = nameListSplit.Length > 2 ? nameListSplit[2] : string.Empty,
                        UniqueId = nameListSplit.Length > 3 ? nameListSplit[3] : string.Empty
                    };

                    identities.Add(identity);
                }
            }

            return identities;
        }
    }
}
