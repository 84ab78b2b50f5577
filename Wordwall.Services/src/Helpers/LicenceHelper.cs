/*
 * Merges duplicate school licence records and logs failed licence attempts. CollateSimilarTo finds
 * stored licences in the same locale whose names and postcodes match after AreNamesSimilar,
 * ArePostcodesSimilar and SimplifyName normalise them. It keeps the match with the lowest
 * LicenceId and passes each other match to DatabaseHelper.SubstituteLicence. LogFailedLicence
 * opens its own WordwallEntities context, guesses a licence from logins that share the caller's
 * IP, and stores a LicenceFail row.
 */
using System;
using System.Linq;

namespace MILATOR.Wordwall.Services.Helpers
{
    // This code is too school-oriented to go into our generic library.
    internal static class LicenceHelper
    {
        public static Licence CollateSimilarTo(WordwallEntities context, Licence licence)
        {
            // A blank name or postcode skips the search and returns the input unchanged.
            if (!String.IsNullOrWhiteSpace(licence.Name) && !String.IsNullOrWhiteSpace(licence.Postcode))
            {
                // All stored licences are loaded and filtered in memory; their Name and Postcode
                // must be non-null, because the helpers call Replace on them.
                var allLicences = DatabaseHelper.GetLicences(context);
                var similarLicences = allLicences.FindAll(l => l.LocaleId == licence.LocaleId && AreNamesSimilar(l.Name, licence.Name) && ArePostcodesSimilar(l.Postcode, licence.Postcode));
                // With one match or none there is nothing to merge, and the input licence is
                // returned rather than the single match.
                if (similarLicences.Count > 1)
                {
                    // Sorting by LicenceId makes the lowest id the survivor, e.g. matches 12, 7
                    // and 30 keep 7, and 12 and 30 are substituted by 7.
                    similarLicences.Sort((l1, l2) => l1.LicenceId.CompareTo(l2.LicenceId));
                    var correctLicence = similarLicences[0];
                    for (int i = 1; i < similarLicences.Count; i++)
                    {
                        var incorrectLicence = similarLicences[i];
                        DatabaseHelper.SubstituteLicence(context, incorrectLicence.LicenceId, correctLicence.LicenceId);
                    }
                    return correctLicence;
                }
                return licence;
            }
            return licence;
        }

        private static bool ArePostcodesSimilar(string postcode1, string postcode2)
        {
            // Spaces are removed and case is ignored, so "AB1 2CD" and "ab12cd" match.
            string p1 = postcode1.Replace(" ", String.Empty);
            string p2 = postcode2.Replace(" ", String.Empty);
            return p1.Equals(p2, StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool AreNamesSimilar(string name1, string name2)
        {
            string n1 = SimplifyName(name1);
            string n2 = SimplifyName(name2);
            return n1.Equals(n2, StringComparison.InvariantCultureIgnoreCase);
        }

        private static string SimplifyName(string name)
        {
            // Spaces are removed before the words school, college and academy are dropped, so
            // "Hill Top Academy" and "Hilltop School" both become "hilltop".
            string spl = name.Replace(" ", String.Empty).ToLower();
            string simple = spl.Replace("school", String.Empty).Replace("college", String.Empty).Replace("academy", String.Empty).Replace("church of england", "ce").Replace("voluntary controlled", "vc");
            return simple;
        }

        public static void LogFailedLicence(string error, string email, string forename, string surname, string ip, int errorCode, string key)
        {
            using (var db = new WordwallEntities())
            {
                // 0 means no licence could be guessed, and it stays 0 when no IP is given.
                int likelyLicence = 0;

                if (!String.IsNullOrWhiteSpace(ip))
                {
                    var logins = from l in db.Logins
                                 where l.Ip == ip && l.LicenceId != 0
                                 select l.LicenceId;
                    // At most 50 rows with no ordering, so which rows come back depends on the
                    // database.
                    var top50 = logins.Take(50);
                    int sameLoginNum = 0;
                    int total = 0;
                    foreach (var l in top50)
                    {
                        total++;
                        if (likelyLicence == 0)
                        {
                            likelyLicence = l;
                        }
                        else if (likelyLicence != l)
                        {
                            // Counts rows whose licence differs from the first row's licence.
                            sameLoginNum++;
                        }
                    }
                    // Integer percentage: with at most 50 rows, a single differing row gives at
                    // least 1*100/50 = 2, so the guess survives only when every row has the same
                    // licence.
                    if (total > 0 && sameLoginNum * 100 / total != 0)
                    {
                        likelyLicence = 0;
                    }
                }

                LicenceFail failedLicence = new LicenceFail()
                {
                    Email = email,
                    Error = error,
                    Forename = forename,
                    Ip = ip,
                    LicenceId = likelyLicence,
                    Surname = surname,
                    TimeStamp = DateTime.Now,
                    ErrorId = errorCode,
                    LicenceKey = key
                };
                db.LicenceFails.Add(failedLicence);
                db.SaveChanges();
            }
        }
    }
}
