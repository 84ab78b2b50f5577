/*
 * Static data-access helpers over a WordwallEntities context: login and device recording, licence
 * merging, capability resolution, invitation-key lookup, locale-based reference lists and activity
 * usefulness votes. Most methods take the caller's context, and only some of them call
 * SaveChanges, so callers of ClearPreferences must save for themselves. LookupVersionId and
 * ReadOptions instead open and dispose their own context, so their reads and inserts commit
 * independently of the caller's pending changes. Many lookups return a sentinel (null, 0, empty
 * string) when nothing matches or an exception is caught, while others use First and let a missing
 * row throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MILATOR.Wordwall.Localization;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Services
{
    internal static class DatabaseHelper
    {
        /// <summary>
        /// Writes one Login row and commits it at once with its own SaveChanges call, stamped with
        /// the server's local time from DateTime.Now.
        /// </summary>
        public static void AddLoginRecord(WordwallEntities context,
            int userId, int licenceId, string machineId, int localeId, string versionText, 
            string ip, LoginResponseCodeEnum responseCode, int deviceRuleId)
        {
            // LookupVersionId runs in its own context, so if the version text is new its Version
            // row is inserted and saved before this login is added, even if the later save here
            // fails.
            Login login = new Login
            {
                UserId = userId,
                LicenceId = licenceId,
                TimeStamp = DateTime.Now,
                MachineId = machineId,
                LocaleId = localeId,
                VersionId = LookupVersionId(versionText),
                ResponseCodeId = (int)responseCode,
                Ip = ip,
                DeviceRuleId = deviceRuleId
            };

            context.Logins.Add(login);
            context.SaveChanges();
        }

        /// <summary>
        /// Adds any recognised devices in the list (exluding any existing devices) to the database
        /// and ignores all others.
        /// </summary>
        public static void AddNewUsbDevices(WordwallEntities context, string devices, int userId, string machineId)
        {
            // The whole parse sits in one try with SaveChanges in finally, so devices added before
            // a bad line are still stored. The first line that throws, for example one with fewer
            // than three comma-separated fields, ends the loop, and the lines after it are not
            // read.
            try
            {
                // Records are separated by carriage return (char 13); within a record the fields
                // are expected in the order full system id, name, manufacturer.
                string[] deviceArray = devices.Split((char)13);
                foreach (String deviceLine in deviceArray)
                {
                    String[] fields = deviceLine.Split(',');
                    String fullSystem = fields[0].Trim();
                    String name = fields[1];
                    String manufacturer = fields[2];

                    // A new DeviceHelper is built per line on the same context; SimplifyDeviceId
                    // reduces the full id to the form stored in System, which is what duplicates
                    // are matched on.
                    DeviceHelper dh = new DeviceHelper(context);
                    String system = dh.SimplifyDeviceId(fullSystem);

                    // The comparison lowercases both sides, so a stored System differing only in
                    // letter case counts as already known and is not added again.
                    string systemLower = system.ToLower();
                    var found = context.Devices.Where(u => u.System.ToLower() == systemLower);
                    if (found.Count() == 0)
                    {
                        // If this device is not yet known, store it. 
                        Device newDevice = new Device
                        {
                            System = system,
                            FullSystem = fullSystem, 
                            Name = name,
                            Manufacturer = manufacturer,
                            UserId = userId,
                            MachineId = machineId
                        };
                        context.Devices.Add(newDevice);
                    }
                }
            }
            // Ignore all errors as this must not prevent the service
            catch (Exception) { }
            finally
            {
                // Store the recognised devices.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Merges the licence oldId into newId: every Users, Logins, Activities, Keys, News,
        /// Searches and Webgames row pointing at the old licence is re-pointed, the school and
        /// expiry date are merged onto the new licence, the old licence is removed, and all of it
        /// is committed by the single SaveChanges at the end.
        /// </summary>
        public static void SubstituteLicence(WordwallEntities context, int oldId, int newId)
        {
            // Get the licences
            var oldLicences = context.Licences.Where(u => u.LicenceId == oldId);
            // First throws if no licence has oldId, and likewise for newId below, so both licences
            // must exist before anything is changed.
            var oldLicence = oldLicences.First();
            var newLicences = context.Licences.Where(u => u.LicenceId == newId);
            var newLicence = newLicences.First();

            // Substitute Users that match the old licence
            var users = context.Users.Where(u => u.LicenceId == oldId);
            foreach (var user in users)
            {
                user.LicenceId = newId;
            }
            // Substitute Logins that match the old licence
            var logins = context.Logins.Where(u => u.LicenceId == oldId);
            foreach (var login in logins)
            {
                login.LicenceId = newId;
            }
            // Substitute Activities that match the old licence
            var activities = context.Activities.Where(u => u.LicenceId == oldId);
            foreach (var activity in activities)
            {
                activity.LicenceId = newId;
            }
            // Substitute Keys that match the old licence
            var keys = context.Keys.Where(u => u.LicenceId == oldId);
            foreach (var key in keys)
            {
                key.LicenceId = newId;
            }
            // Substitute News that match the old licence
            var news = context.News.Where(u => u.LicenceId == oldId);
            foreach (var n in news)
            {
                n.LicenceId = newId;
            }
            // Substitute Searches that match the old licence
            var searches = context.Searches.Where(u => u.LicenceId == oldId);
            foreach (var search in searches)
            {
                search.LicenceId = newId;
            }
            // Substitute Webgames that match the old licence
            var webgames = context.Webgames.Where(u => u.LicenceId == oldId);
            foreach (var webgame in webgames)
            {
                webgame.LicenceId = newId;
            }

            // A school id of 0 counts as no school; when the old licence has none, the new licence
            // keeps its own school untouched.
            if (oldLicence.SchoolId != 0)
            {
                // Retain the school ID on the new licence (used by User Logins and any 
                // other unauthenticated requests).
                if (newLicence.SchoolId == 0)
                {
                    newLicence.SchoolId = oldLicence.SchoolId;
                }
                else if (newLicence.SchoolId != oldLicence.SchoolId)
                {
                    // Keep the oldest school id for the new licence.
                    // Schools with ids of more than 1,000,000 are user-entered; lower ids are inbuilt.
                    int oldestSchoolId = Math.Min(newLicence.SchoolId, oldLicence.SchoolId);
                    int newestSchoolId = Math.Max(newLicence.SchoolId, oldLicence.SchoolId);
                    var newestSchools = context.Schools.Where(u => u.SchoolId == newestSchoolId);
                    // Both school rows are fetched with First before any change, so a school id on
                    // either licence that has no Schools row throws here and nothing is saved.
                    var newestSchool = newestSchools.First();
                    var oldestSchools = context.Schools.Where(u => u.SchoolId == oldestSchoolId);
                    var oldestSchool = oldestSchools.First();

                    newLicence.SchoolId = oldestSchoolId;
                    if (newestSchoolId > 1000000)
                    {
                        // This is an on-line user-entered school
                        if (newestSchool.IsUserAdded)
                        {
                            // Don't remove user-entered status from the school that we're keeping.
                            oldestSchool.IsUserAdded = true;
                        }
                        context.Schools.Remove(newestSchool);
                    }
                    else
                    {
                        // This is an inbuilt school - don't remove it from the database.
                        // Mark it as system added.
                        newestSchool.IsUserAdded = false;
                    }
                }
            }

            // The later date wins; when only one licence has a date, that date is kept, and the
            // result is null only when neither has one.
            DateTime? expiryDate = SelectLatestExpiryDate(oldLicence.ExpiryDate, newLicence.ExpiryDate);
            newLicence.ExpiryDate = expiryDate;

            // Remove the old licence from the database
            context.Licences.Remove(oldLicence);
            context.SaveChanges();
        }

        /// <summary>
        /// Returns the latest expiry date.
        /// </summary>
        /// <param name="firstDate">First date - null for no expiry date.</param>
        /// <param name="secondDate">Second date - null for no expiry date.</param>
        private static DateTime? SelectLatestExpiryDate(DateTime? firstDate, DateTime? secondDate)
        {
            // The null checks come first because Value on an empty nullable would throw.
            if (!firstDate.HasValue && !secondDate.HasValue)
            {
                return null;
            }
            if (!firstDate.HasValue)
            {
                return secondDate.Value;
            }
            if (!secondDate.HasValue)
            {
                return firstDate.Value;
            }
            // Compare returns zero for equal dates, so a tie returns firstDate.
            if (DateTime.Compare(firstDate.Value, secondDate.Value) >= 0)
            {
                return firstDate;
            }
            return secondDate;
        }

        /// <summary>
        /// Returns true if the email matches an existing demonstrator substring. 
        /// </summary>
        /// <param name="context">Context to use</param>
        /// <param name="email">Email address to examine</param>
        public static bool IsMatchToDemonstrator(WordwallEntities context, string email)
        {
            // Null, empty or whitespace-only input returns false without querying.
            if (String.IsNullOrWhiteSpace(email))
            {
                return false;
            }
            
            // The test runs in reverse: a demonstrator matches when its EmailMatch fragment occurs
            // anywhere inside the given email, so one fragment can match many addresses.
            int found = context.Demonstrators.Where(k => email.Contains(k.EmailMatch)).Count();            
            return (found != 0);
        }

        /// <summary>
        /// Return an optional class for the capability of the given licence.        
        /// </summary>
        public static string GetCapabilityClass(WordwallEntities context, Licence licence)
        {            
            // Returns null when the licence has no capability. When it has one, First throws if no
            // Capabilities row carries that id.
            if (licence.CapabilityId != null)
            {
                int capabilityId = licence.CapabilityId.Value;
                var capability = context.Capabilities.First(c => c.CapabilityId == capabilityId);
                return capability.Class;
            }
            return null;
        }

        /// <summary>
        /// Return the capability for the given capability identifier. 
        /// </summary>
        public static Capability GetCapability(WordwallEntities context, int capabilityId)
        {
            // Count and First run as two separate queries; a missing id returns null instead of
            // throwing.
            var found = context.Capabilities.Where(k => k.CapabilityId == capabilityId);
            if (found.Count() == 0)
            {
                return null;
            }
            return found.First();
        }

        /// <summary>
        /// Return the capability identifier for the given capability class. 
        /// </summary>
        public static int GetCapabilityId(WordwallEntities context, string capabilityClass)
        {
            // 0 stands for "no capability with this class", so callers must treat 0 as not found
            // rather than as a real identifier.
            var found = context.Capabilities.Where(k => k.Class == capabilityClass);
            if (found.Count() == 0)
            {
                return 0;
            }
            return found.First().CapabilityId;
        }

        /// <summary>
        /// Return all licences.
        /// </summary>
        public static List<Licence> GetLicences(WordwallEntities context)
        {
            // Loads every licence row into memory in one list, with no filtering or paging.
            var found = from k in context.Licences select k;
            return found.ToList();
        }

        /// <summary>
        /// Return the licence for the given licence identifier.
        /// </summary>
        public static Licence GetLicence(WordwallEntities context, int licenceId)
        {
            // Returns null when the id is unknown; UpdateLicenceUserCount and SetLicenceCapability
            // rely on this to skip missing licences.
            var found = context.Licences.Where(k => k.LicenceId == licenceId);
            if (found.Count() == 0)
            {
                return null;
            }
            return found.First();
        }

        /// <summary>
        /// Return the keys for the given licence identifier.
        /// </summary>
        public static List<Key> GetKeys(WordwallEntities context, int licenceId)
        {
            // An unknown licence gives an empty list, never null.
            var found = context.Keys.Where(k => k.LicenceId == licenceId);
            return found.ToList();
        }

        /// <summary>
        /// Return the key for the given key string.
        /// </summary>
        public static Key GetKey(WordwallEntities context, string key)
        {
            // The match on Value is exact; unlike LookupInvite, the text is not passed through
            // KeyHelper.Clean first.
            var found = context.Keys.Where(k => k.Value == key);
            if (found.Count() == 0)
            {
                return null;
            }
            return found.First();
        }

        /// <summary>
        /// Update the licence user count to the current number of users
        /// for the licence.
        /// </summary>        
        public static void UpdateLicenceUserCount(WordwallEntities context, int licenceId)
        {
            Licence licence = GetLicence(context, licenceId);
            if (licence != null)
            {
                // Users flagged UnderConstruction are left out of the stored count, and the new
                // count is saved immediately.
                var users = context.Users.Where(u => u.LicenceId == licenceId && ! u.UnderConstruction);
                licence.UserCount = users.Count();
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Set the capability identifier in the given licence.
        /// </summary>
        public static void SetLicenceCapability(WordwallEntities context, string licenceClass, int licenceId)
        {
            // First throws when no capability has this class, so an unknown class fails here
            // before the licence is looked up and nothing is saved.
            var capabilityFound = context.Capabilities.Where(c => c.Class == licenceClass);
            int capabilityId = capabilityFound.First().CapabilityId;

            Licence licence = GetLicence(context, licenceId);
            if (licence != null)
            {
                licence.CapabilityId = capabilityId;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Set the capability identifier in the user record given the capability.
        /// </summary>
        public static void SetUserCapability(WordwallEntities context, string licenceClass, int userId)
        {
            // As in SetLicenceCapability, an unknown class throws; an unknown user id makes the
            // method return without saving.
            var capabilityFound = context.Capabilities.Where(c => c.Class == licenceClass);
            int capabilityId = capabilityFound.First().CapabilityId;

            User user = context.Users.FirstOrDefault(u => u.UserId == userId);
            if (user != null)
            {
                user.CapabilityId = capabilityId;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Plain holder for the five capability lists filled in by ReadCapabilityIds, after any
        /// blacklist or whitelist override has been applied.
        /// </summary>
        public class Capabilities
        {
            public string Templates { get; set; }
            public string Features { get; set; }
            public string Games { get; set; }
            public string Themes { get; set; }
            public string Locales { get; set; }
        }

        /// <summary>
        /// Returns true if the name given is a valid invitation key, and
        /// returns information about the invitation.
        /// </summary>
        public static bool LookupInvite(WordwallEntities context, string keyText, out int keyId, out KeyTypeEnum keyType, out bool isClosed)
        {
            // Clean up the inputs
            keyText = KeyHelper.Clean(keyText);

            // Only unblocked keys whose type is PersonalInvite or GroupInvite are considered;
            // closed keys still match, and their state is reported through isClosed.
            var keysFound = context.Keys.Where(
                k => k.Value == keyText &&
                    !k.IsBlocked &&
                    (k.KeyTypeId == (int)KeyTypeEnum.PersonalInvite || k.KeyTypeId == (int)KeyTypeEnum.GroupInvite));

            try
            {
                // First throws when nothing matches, and the catch turns that into a false result.
                // Every out parameter is assigned on both paths; the bare catch also reports a
                // database error as "not found".
                Key key = keysFound.First();
                keyId = key.KeyId;
                keyType = (KeyTypeEnum)key.KeyTypeId;
                isClosed = key.IsClosed;
                return true;
            }
            catch
            {
                keyId = 0;
                keyType = KeyTypeEnum.Unknown;
                isClosed = false;
                return false;
            }
        }

        public static int LookupLicenceId(WordwallEntities context, int userId)
        {
            var found = context.Users.Where(u => u.UserId == userId);
            try
            {
                // Returns 0 when the user does not exist or the query fails, so 0 means no
                // licence.
                User u = found.First();
                return u.LicenceId;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Lookup the number of revisions of the given activity.
        /// </summary>
        public static int LookupRevisionCount(WordwallEntities context, string guid)
        {
            var found = context.Activities.Where(u => u.ActivityGuid == guid);
            try
            {
                // Every revision of an activity is its own row sharing the same ActivityGuid, so
                // the count of rows is the revision count; any error gives 0.
                return found.Count();
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Clear user preferences.
        /// </summary>
        public static void ClearPreferences(WordwallEntities context, int userId)
        {
            // Only marks rows for deletion; nothing here calls SaveChanges, so the caller's later
            // save is what removes them.
            var userJobs = context.UserJobs.Where(u => u.UserId == userId);
            try
            {
                foreach (var userJob in userJobs)
                {
                    context.UserJobs.Remove(userJob);
                }
            }
            catch (Exception) { }

            // Each preference table is cleared inside its own try, so a failure on one table does
            // not stop the tables after it from being cleared.
            var userSubjects = context.UserSubjects.Where(u => u.UserId == userId);
            try
            {
                foreach (var userSubject in userSubjects)
                {
                    context.UserSubjects.Remove(userSubject);
                }
            }
            catch (Exception) { }

            var userAgeBands = context.UserAgeBands.Where(u => u.UserId == userId);
            try
            {
                foreach (var userAgeBand in userAgeBands)
                {
                    context.UserAgeBands.Remove(userAgeBand);
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Lookup the user name for the user matching the id given.        
        /// </summary>
        public static string LookupDisplayName(WordwallEntities context, int userId)
        {
            // The id -1 is a special case that never reaches the database and returns the
            // localized Resources.CommunityResourcesOldFormat text.
            if (userId == -1)
            {
                return Resources.CommunityResourcesOldFormat;
            }

            var found = context.Users.Where(u => u.UserId == userId);
            try
            {
                // A missing user or a failing query gives an empty string, not null.
                User u = found.First();
                return NameHelper.BuildDisplayName(u.Forename, u.Surname, u.Email);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Lookup the capability of the given user.
        /// </summary>
        public static int LookupCapabilities(WordwallEntities context, int userId, int licenceId)
        {
            // Set the licence capability 
            int capabilityId = 0;

            // The starting value is the licence's capability, or 0 when the licence is missing or
            // has no capability.
            var licence = context.Licences.FirstOrDefault(l => l.LicenceId == licenceId);
            if (licence != null)
            {
                if (licence.CapabilityId != null)
                {
                    capabilityId = licence.CapabilityId.Value;
                }
            }

            // User capability overrides licence capability only if higher.
            var user = context.Users.FirstOrDefault(u => u.UserId == userId);
            if (user != null)
            {
                if (user.CapabilityId != null)
                {
                    int userCapabilityId = user.CapabilityId.Value;

                    // Only change the capability of it's of higher priority (and hence lower priority
                    // number)
                    Capability userCapability = GetCapability(context, capabilityId);
                    Capability capabilityCapability = GetCapability(context, userCapabilityId);
                    if (capabilityCapability != null && userCapability != null)
                    {
                        // Example: licence capability Priority 5 and user capability Priority 2
                        // gives 2 < 5, so the user's id is returned; with equal priorities the
                        // licence's id is kept.
                        if (capabilityCapability.Priority < userCapability.Priority)
                        {
                            capabilityId = userCapabilityId;
                        }
                    }
                }
            }

            return capabilityId;
        }

        public static int LookupVersionId(string versionText)
        {
            // Opens and disposes its own context, so the new version row is saved independently of
            // any caller context.
            using (WordwallEntities context = new WordwallEntities())
            {
                var found = context.Versions.Where(u => u.FullVersion.Equals(versionText));
                try
                {
                    // First throws when no row has this FullVersion text, and the catch then
                    // inserts one. Any other query failure also lands in the catch and tries an
                    // insert.
                    Version version = found.First();
                    return version.VersionId;
                }
                catch
                {
                    Version newVersion = new Version();
                    newVersion.FullVersion = versionText;
                    context.Versions.Add(newVersion);
                    context.SaveChanges();
                    // VersionId is read only after SaveChanges, once the database has assigned the
                    // new row its key.
                    return newVersion.VersionId;
                }
            }
        }

        public static IdNamePair[] LookupSubjects(WordwallEntities context, int localeId)
        {
            // Fall back to English subjects for locales without their own.
            if (localeId < 1000)
            {
                // Every locale id below 1000 is mapped to the single fallback locale before
                // querying.
                localeId = 2057;
            }

            var found = context.Subjects.Where(u => u.LocaleId == localeId);
            try
            {
                // The array is sized by a count query and then filled by a second query; any
                // exception from either, including an out-of-range index if the two disagree,
                // returns null rather than a partial array.
                var output = new IdNamePair[found.Count()];

                int i = 0;
                foreach (var row in found)
                {
                    output[i++] = new IdNamePair { Id = row.SubjectId, Name = row.Name };
                }
                return output;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Return the display name for the licence given, or null if not found.
        /// </summary>
        public static string LookupLicenceName(WordwallEntities context, int licenceId)
        {
            // Projects just the Name column, so the full licence row is not loaded.
            var found = context.Licences.Where(u => u.LicenceId == licenceId).Select(u => u.Name);
            try
            {
                return found.First();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same shape and locale fallback as LookupSubjects, but reading AgeBands.
        /// </summary>
        public static IdNamePair[] LookupAgeBands(WordwallEntities context, int localeId)
        {
            // Fall back to English age bands for locales without their own.
            if (localeId < 1000)
            {
                localeId = 2057;
            }

            var found = context.AgeBands.Where(u => u.LocaleId == localeId);
            try
            {
                var output = new IdNamePair[found.Count()];

                int i = 0;
                foreach (var row in found)
                {
                    output[i++] = new IdNamePair { Id = row.AgeBandId, Name = row.Name };
                }
                return output;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike subjects and age bands, there is no fallback locale here: a locale with no jobs
        /// gives an empty array.
        /// </summary>
        public static IdNamePair[] LookupJobs(WordwallEntities context, int localeId)
        {
            var found = context.Jobs.Where(u => u.LocaleId == localeId);
            try
            {
                var output = new IdNamePair[found.Count()];

                int i = 0;
                foreach (var row in found)
                {
                    output[i++] = new IdNamePair { Id = row.JobId, Name = row.Name };
                }
                return output;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens its own context, so it reads only committed rows; any failure returns null instead
        /// of an empty array.
        /// </summary>
        public static OptionValue[] ReadOptions(int userId, int templateId, int gameId)
        {
            try
            {
                using (WordwallEntities context = new WordwallEntities())
                {
                    // A templateId or gameId of 0 works as a wildcard. Example: templateId 0 with
                    // gameId 7 returns all of the user's options for game 7 across every template.
                    var found = context.Options.Where(u => u.UserId == userId &&
                        (u.TemplateId == templateId || templateId == 0) &&
                        (u.GameId == gameId || gameId == 0));

                    var output = new OptionValue[found.Count()];

                    int i = 0;
                    foreach (var row in found)
                    {
                        output[i++] = new OptionValue { GameId = row.GameId, Tag = row.Tag, TemplateId = row.TemplateId, Value = row.Value };
                    }

                    return output;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Return the capability identifiers for the given capability identifier and
        /// device influence code.
        /// </summary>
        public static Capabilities ReadCapabilityIds(WordwallEntities context, int capabilityId, DeviceInfluenceEnum deviceInfluence)
        {
            // An unknown capability id returns null, not an empty Capabilities object.
            Capability capability = GetCapability(context, capabilityId);            
            if (capability == null)
            {
                return null;
            }
            
            Capabilities result = new Capabilities
            {
                Templates = capability.Templates,
                Features = capability.Features,
                Games = capability.Games,
                Themes = capability.Themes,
                Locales = capability.Locales
            };
            
            // Blacklisted and Whitelisted replace each list only where the matching Black or White
            // column is non-null, so a null column keeps the base value. Locales is never
            // replaced, and any other device influence returns the base lists unchanged.
            switch (deviceInfluence)
            {
                case DeviceInfluenceEnum.Blacklisted:
                    {
                        if (capability.BlackTemplates != null)
                        {
                            result.Templates = capability.BlackTemplates;
                        }
                        if (capability.BlackFeatures != null)
                        {
                            result.Features = capability.BlackFeatures;
                        }
                        if (capability.BlackGames != null)
                        {
                            result.Games = capability.BlackGames;
                        }
                        if (capability.BlackThemes != null)
                        {
                            result.Themes = capability.BlackThemes;
                        }
                    } break;
                case DeviceInfluenceEnum.Whitelisted:
                    {
                        if (capability.WhiteTemplates != null)
                        {
                            result.Templates = capability.WhiteTemplates;
                        }
                        if (capability.WhiteFeatures != null)
                        {
                            result.Features = capability.WhiteFeatures;
                        }
                        if (capability.WhiteGames != null)
                        {
                            result.Games = capability.WhiteGames;
                        }
                        if (capability.WhiteThemes != null)
                        {
                            result.Themes = capability.WhiteThemes;
                        }
                    } break;
            }
            return result;
        }

        /// <summary>
        /// Records or changes one user's vote on an activity and keeps the activity's
        /// UsefulnessScore (useful votes minus not-useful votes) and LikeCount (useful votes) in
        /// step. An unknown activity returns without any change.
        /// </summary>
        public static void SetUsefulness(WordwallEntities context, int activityId, int userId, bool isUseful)
        {
            var activity = context.Activities.FirstOrDefault(a => a.ActivityId == activityId);
            if (activity == null)
            {
                return;
            }
            var row = context.ActivityUsefuls.FirstOrDefault(
                l => l.ActivityId == activityId && l.UserId == userId);
            if (row == null)
            {
                // There is no previous entry for this activity/user pair                
                row = new ActivityUseful 
                { 
                    ActivityId = activityId, 
                    UserId = userId, 
                    IsUseful = isUseful,
                    TimeStamp = DateTime.Now
                };
                context.ActivityUsefuls.Add(row);
            }
            else
            {
                // Change an existing entry - if there's no change then nothing to do.
                if (row.IsUseful == isUseful)
                {
                    return;
                }
                // Unmark existing
                if (row.IsUseful)
                {
                    activity.UsefulnessScore -= 1;
                    activity.LikeCount -= 1;
                }
                else
                    activity.UsefulnessScore += 1;
                row.IsUseful = isUseful;
            }
            // This block is shared by new and changed votes: a first-time useful vote gives score
            // +1 and LikeCount +1, and a first-time not-useful vote gives score −1.
            if (isUseful)
            {
                activity.UsefulnessScore += 1;
                activity.LikeCount += 1;
            }
            else
                activity.UsefulnessScore -= 1;

            context.SaveChanges();
        }

    }
}
