/*
 * Builds web addresses and disk paths for a user's activity files. GetFileNameFromTemplate turns a
 * template id into a file-name prefix, and the thumb and screen builders put the user folder, that
 * prefix, the activity id and a suffix together. The URL builder and the path builder of each pair
 * assemble the name in the same way, so a web address and its disk path always end in the same
 * file name. The activity builders take no template id and use a fixed "activity" prefix with a
 * ".ww" suffix. VersionReader, declared here too, splits dotted version text into three integers.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public static class UrlHelper
    {
        /// <summary>
        /// A pure lookup with no state. Ids 1 to 35 each give a hyphen-terminated prefix, so the
        /// activity id can follow it directly, e.g. 3 gives "match-up-".
        /// </summary>
        public static string GetFileNameFromTemplate(int templateId)
        {
            switch(templateId)
            {
                case 1:
                    return "flip-tiles-";
                case 2:
                    return "group-sort-";
                case 3:
                    return "match-up-";
                case 4:
                    return "rating-scale-";
                case 5:
                    return "quiz-";
                case 6:
                    return "rank-order-";
                case 7:
                    return "simple-tiles-";
                case 8:
                    return "random-wheel-";
                case 9:
                    return "sentence-maker-";
                case 10:
                    return "wordsearch-";
                case 11:
                    return "crossword-";
                case 12:
                    return "seating-plan-";
                case 13:
                    return "word-maker-";
                case 14:
                    return "tiles-in-a-row-";
                case 15:
                    return "image-reveal-";
                case 16:
                    return "connecting-tiles-";
                case 17:
                    return "brainstorm-";
                case 18:
                    return "category-brainstorm-";
                case 19:
                    return "circle-time-";
                case 20:
                    return "spider-";
                case 21:
                    return "sketch-";
                case 22:
                    return "label-";
                case 23:
                    return "conveyor-";
                case 24:
                    return "tally-table-";
                case 25:
                    return "pairs-";
                case 26:
                    return "bar-graph-";
                case 27:
                    return "twitter-";
                case 28:
                    return "pickup-";
                case 29:
                    return "news-";
                case 30:
                    return "number-";
                case 31:
                    return "maths-";
                case 32:
                    return "stack-";
                case 33:
                    return "pad-";
                case 34:
                    return "check-";
                case 35:
                    return "boolean-";
                // Any unknown id, including zero and negatives, yields an empty prefix instead of
                // throwing, so the file name becomes just the id and suffix, e.g. template 0 and
                // activity 42 give "42.jpg".
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The ints are appended in their decimal form. Example: user 7, activity 42, template 3
        /// ends in "user7/match-up-42.thumb.jpg".
        /// </summary>
        public static string BuildThumbUrl(int userId, int activityId, int templateId)
        {
            return "http://user.activityfiles.example/user" + userId + "/" + UrlHelper.GetFileNameFromTemplate(templateId) + activityId + ".thumb.jpg";
        }

        /// <summary>
        /// Same as BuildThumbUrl except for the suffix, so the thumb and the screen image of an
        /// activity sit side by side in one user folder.
        /// </summary>
        public static string BuildScreenUrl(int userId, int activityId, int templateId)
        {
            return "http://user.activityfiles.example/user" + userId + "/" + UrlHelper.GetFileNameFromTemplate(templateId) + activityId + ".jpg";
        }

        /// <summary>
        /// Example: user 7 and activity 42 end in "user7/activity42.ww"; the template plays no
        /// part.
        /// </summary>
        public static string BuildActivityUrl(int userId, int activityId)
        {
            return "http://user.activityfiles.example/user" + userId + "/activity" + activityId + ".ww";
        }

        /// <summary>
        /// Mirrors BuildThumbUrl, with backslash separators under a fixed drive folder, so the file
        /// name matches the URL's.
        /// </summary>
        public static string BuildThumbPath(int userId, int activityId, int templateId)
        {
            return "d:\\user\\user" + userId + "\\" + UrlHelper.GetFileNameFromTemplate(templateId) + activityId + ".thumb.jpg";
        }

        /// <summary>
        /// Mirrors BuildScreenUrl for the disk side.
        /// </summary>
        public static string BuildScreenPath(int userId, int activityId, int templateId)
        {
            return "d:\\user\\user" + userId + "\\" + UrlHelper.GetFileNameFromTemplate(templateId) + activityId + ".jpg";
        }

        /// <summary>
        /// Mirrors BuildActivityUrl for the disk side.
        /// </summary>
        public static string BuildActivityPath(int userId, int activityId)
        {
            return "d:\\user\\user" + userId + "\\activity" + activityId + ".ww";
        }
        /// <summary>
        /// Relative URIs built once when the type is first used and shared by all callers; being
        /// readonly, the references can't be reassigned.
        /// </summary>
        public static readonly Uri PackageThumbnailUri = new Uri("/thumb.jpg", UriKind.Relative);
        public static readonly Uri PackageTemplateUri = new Uri("/template.xml", UriKind.Relative);
    }

    /// <summary>
    /// Parses dotted version text into Major, Minor and Release. Each part is handled on its own,
    /// so one bad part does not stop the others.
    /// </summary>
    public class VersionReader
    {
        /// <summary>
        /// A null argument throws at Split. An empty string splits into one empty part, which fails
        /// to parse, so all three values stay 0.
        /// </summary>
        public VersionReader(string versionText)
        {
            string[] parts = versionText.Split('.');
            // TryParse leaves the property at 0 when a part fails. Example: "2.x.5" gives Major 2,
            // Minor 0, Release 5, and "3" gives 3, 0, 0; a value outside int range also stays 0.
            if (parts.Length > 0 && int.TryParse(parts[0], out int major))
            {
                Major = major;
            }
            if (parts.Length > 1 && int.TryParse(parts[1], out int minor))
            {
                Minor = minor;
            }
            if (parts.Length > 2 && int.TryParse(parts[2], out int release))
            {
                Release = release;
            }
        }

        /// <summary>
        /// The private setters mean these values are fixed once the constructor has run.
        /// </summary>
        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Release { get; private set; }
    }
}
