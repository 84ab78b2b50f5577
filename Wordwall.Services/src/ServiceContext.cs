namespace MILATOR.Wordwall.Services
{
    /// <summary>
    /// Where data is looked up from when asked for
    /// </summary>
    public enum KeyLookupEnum
    {
        /// <summary>
        /// Do not lookup: the key's licence needs nothing more
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Allow edit of the licence's school details
        /// </summary>
        CreateLicence = 1,

        /// <summary>
        /// Allow review
        /// </summary>
        Review = 2,

        /// <summary>
        /// Lookup a school for the key
        /// </summary>
        CreateSchool = 3,

        /// <summary>
        /// Block: the key is refused
        /// </summary>
        Error = 4
    }

    /// <summary>
    /// What the key is used for
    /// </summary>
    public enum KeyTypeEnum
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Wordwall 1.0
        /// </summary>
        Wordwall1 = 1,

        /// <summary>
        /// Wordwall 2.0 is a full users version
        /// </summary>
        Wordwall2 = 2,

        /// <summary>
        /// Viewer have restrictions
        /// </summary>
        Viewer = 100,

        /// <summary>
        /// Personal trial invitation
        /// </summary>
        PersonalInvite = 200,

        /// <summary>
        /// Group trial invitation
        /// </summary>
        GroupInvite = 201,

        /// <summary>
        /// Sahara Lynx 4 command line control
        /// </summary>
        SaharaLynx4 = 300
    }

    /// <summary>
    /// What created the activity
    /// </summary>
    public enum SourceEnum
    {
        /// <summary>
        /// Not been defined
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// From a search result list
        /// </summary>
        SearchLink = 1,

        /// <summary>
        /// From a search result document
        /// </summary>
        Search = 2,

        /// <summary>
        /// From a news feed document
        /// </summary>
        NewsFeed = 3,

        /// <summary>
        /// From a news document
        /// </summary>
        Page = 4,

        /// <summary>
        /// From the already uploaded version of an activity
        /// </summary>
        Recent = 5,

        /// <summary>
        /// Posting to the server
        /// </summary>
        Upload = 6,

        /// <summary>
        /// Reviewing
        /// </summary>
        Review = 7
    }
}
