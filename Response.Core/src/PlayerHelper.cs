using System;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Response.Core
{
    /// <summary>
    /// Provides static utility methods for working with Response players.
    /// </summary>
    public static class PlayerHelper
    {
        /// <summary>
        /// The full name to use for players designated as teacher, or null to use Resources settings on the client machine.
        /// </summary>
        public static string TeacherName { get; set; }

        /// <summary>
        /// The full name to use for anonymous students, or null to use Resources settings on the client machine.
        /// </summary>
        public static string AnonymousName { get; set; }

        /// <summary>
        /// The static constructor seeds both names from localized Resources, so they are non-null
        /// until a caller overwrites them; setting null later makes GetFullName return null for
        /// those clickers.
        /// </summary>
        static PlayerHelper()
        {
            AnonymousName = Resources.ClassAnonymous;
            TeacherName = Resources.ClassTeacher;
        }
        

        /// <summary>
        /// Checks whether the specified player is an anonymous clicker, i.e. a player with neither forename nor surname.
        /// </summary>
        /// <param name="player">The player to check.</param>
        /// <returns>Returns true if the specified player has neither forname nor surname, otherwise false.</returns>
        public static bool IsAnonymous(this Player player)
        {
            // Whitespace-only names count as absent; player must not be null, as this dereferences
            // it without a check.
            return string.IsNullOrWhiteSpace(player.Surname) && string.IsNullOrWhiteSpace(player.Forename);
        }

        /// <summary>
        /// Gets the full name of a player from the specified forename and surname.
        /// </summary>
        /// <param name="forename">Player forename.</param>
        /// <param name="surname">Player surname.</param>
        /// <returns>Returns a string that represents the full name of a player.</returns>
        public static string GetFullName(string forename, string surname)
        {
            // Whitespace-only parts count as missing, and the other part is returned untrimmed;
            // both missing gives an empty string, never null.
            if (string.IsNullOrWhiteSpace(surname) && string.IsNullOrWhiteSpace(forename))
            {
                return string.Empty;
            }
            else if (string.IsNullOrWhiteSpace(surname))
            {
                return forename;
            }
            else if (string.IsNullOrWhiteSpace(forename))
            {
                return surname;
            }
            else
            {
                return forename + " " + surname;
            }
        }

        /// <summary>
        /// Gets the full name of the specified player.
        /// </summary>
        /// <param name="player">The player to get the full name of.</param>
        /// <returns>Returns the full name the specified player.</returns>
        public static string GetFullName(this Player player)
        {
            // A null player gives null rather than throwing, unlike IsAnonymous.
            if (player == null)
            {
                return null;
            }
            else if (IsAnonymous(player))
            {
                // ChipId 0 marks the teacher clicker, which only applies when the player has no
                // forename or surname; a named player with ChipId 0 still gets their own name.
                if (player.ChipId == 0)
                {
                    // teacher clicker
                    return TeacherName;
                }
                else
                {
                    // anonymous student clicker
                    if (AnonymousName != null)
                    {
                        // Only the literal "{0}" is replaced, not string.Format, so other braces
                        // in the resource text pass through unchanged; e.g. "Clicker {0}" with
                        // ChipId 12 gives "Clicker 12".
                        return AnonymousName.Replace("{0}", player.ChipId.ToString());
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else if (string.IsNullOrWhiteSpace(player.Surname))
            {
                return player.Forename;
            }
            else if (string.IsNullOrWhiteSpace(player.Forename))
            {
                return player.Surname;
            }
            else
            {
                return player.Forename + " " + player.Surname;
            }
        }

        /// <summary>
        /// Checks whether a player has a surname.
        /// </summary>
        /// <param name="player">The player to check.</param>
        /// <returns>Returns true if the player not null and has a surname, otherwise false.</returns>
        public static bool HasSurname(this Player player)
        {
            if (player == null)
            {                
                return false;
            }
            else
            {
                return !string.IsNullOrWhiteSpace(player.Surname);
            }
        }

        /// <summary>
        /// Checks whether a player has a forename.
        /// </summary>
        /// <param name="player">The player to check.</param>
        /// <returns>Returns true if the player not null and has a forename, otherwise false.</returns>
        public static bool HasForename(this Player player)
        {
            if (player == null)
            {
                return false;
            }
            else
            {
                return !string.IsNullOrWhiteSpace(player.Forename);
            }
        }

        /// <summary>
        /// Checks whether a player has a forename and a surname.
        /// </summary>
        /// <param name="player">The player to check.</param>
        /// <returns>Returns true if the player not null and has a forename and a surname, otherwise false.</returns>
        public static bool HasForenameAndSurname(this Player player)
        {
            if (player == null)
            {
                return false;
            }
            else
            {
                return 
                    !string.IsNullOrWhiteSpace(player.Forename) && 
                    !string.IsNullOrWhiteSpace(player.Surname);
            }
        }

        /// <summary>
        /// Checks whether a player has either a forename or a surname.
        /// </summary>
        /// <param name="player">The player to check.</param>
        /// <returns>Returns true if the player not null and has a forename or a surname, otherwise false.</returns>
        public static bool HasForenameOrSurname(this Player player)
        {
            if (player == null)
            {
                return false;
            }
            else
            {
                return
                    !string.IsNullOrWhiteSpace(player.Forename) ||
                    !string.IsNullOrWhiteSpace(player.Surname);
            }
        }
    }
}
