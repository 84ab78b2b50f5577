using System;
using System.Linq;

namespace MILATOR.Wordwall.Services
{
    internal static class LocaleHelper
    {
        public static bool IsCoreLocale(int localeId)
        {
            // if this is changed, the corresponding code in Settings.js needs to be updated too (getUrlForSettingsHelpPage)
            return localeId == (int)LocaleEnum.English_UnitedKingdom ||
                    localeId == (int)LocaleEnum.English_UnitedStates ||
                    localeId == (int)LocaleEnum.English_Canada ||
                    localeId == (int)LocaleEnum.Welsh;
        }

        public static int GetFromUser(WordwallEntities context, int userId)
        {
            var res = context.Users.Where(u => u.UserId == userId);
            int localeId = 0;
            // A missing user leaves 0, which falls back to en-GB below.
            if (res.Count() != 0)
            {
                // A stored LocaleId of 0 is also replaced with en-GB.
                localeId = res.First().LocaleId;            
            }

            // Make another attempt with default locale, in case there is database corruption in the Users table
            if (localeId == 0)
            {
                localeId = (int)LocaleEnum.English_UnitedKingdom;
            }
            return localeId;
        }
    }
}
