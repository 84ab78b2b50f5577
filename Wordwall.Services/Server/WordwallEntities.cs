using System.Data.Entity;

namespace MILATOR.Wordwall.Services
{
    /// <summary>
    /// The web server's Entity Framework context over its database; the connection string comes
    /// from the server's config file under the name WordwallEntities.
    /// </summary>
    public class WordwallEntities : DbContext
    {
        public WordwallEntities()
            : base("name=WordwallEntities")
        {
        }

        public DbSet<Activity> Activities { get; set; }
        public DbSet<ActivityUseful> ActivityUsefuls { get; set; }
        public DbSet<AgeBand> AgeBands { get; set; }
        public DbSet<Capability> Capabilities { get; set; }
        public DbSet<Demonstrator> Demonstrators { get; set; }
        public DbSet<DeviceRule> DeviceRules { get; set; }
        public DbSet<Device> Devices { get; set; }
        public DbSet<FeaturedActivity> FeaturedActivities { get; set; }
        public DbSet<Job> Jobs { get; set; }
        public DbSet<Key> Keys { get; set; }
        public DbSet<LicenceFail> LicenceFails { get; set; }
        public DbSet<Licence> Licences { get; set; }
        public DbSet<Login> Logins { get; set; }
        public DbSet<News> News { get; set; }
        public DbSet<Option> Options { get; set; }
        public DbSet<School> Schools { get; set; }
        public DbSet<Search> Searches { get; set; }
        public DbSet<Subject> Subjects { get; set; }
        public DbSet<UserAgeBand> UserAgeBands { get; set; }
        public DbSet<UserJob> UserJobs { get; set; }
        public DbSet<UserSubject> UserSubjects { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Version> Versions { get; set; }
        public DbSet<Webgame> Webgames { get; set; }
    }

    /// <summary>
    /// A school; ids above 1,000,000 are schools that users entered.
    /// </summary>
    public class School
    {
        public int SchoolId { get; set; }
        public bool IsUserAdded { get; set; }
    }

    /// <summary>
    /// Joins a user to one job.
    /// </summary>
    public class UserJob
    {
        public int UserJobId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// A news item shown to the users of one licence.
    /// </summary>
    public class News
    {
        public int NewsId { get; set; }
        public int LicenceId { get; set; }
    }

    /// <summary>
    /// How a device found on a user's machine bears on the licence's capabilities.
    /// </summary>
    public enum DeviceInfluenceEnum
    {
        NeitherBlackOrWhitelisted = 0,
        Whitelisted = 1,
        Blacklisted = 2
    }

    /// <summary>
    /// Capability classes that the device rules name by id. No number is given for
    /// the Mimio class: it is the row after the five classes CapabilityHelper names.
    /// </summary>
    public enum CapabilityEnum
    {
        Mimio = 6
    }

    /// <summary>
    /// Windows locale ids (LCID) of the core locales.
    /// </summary>
    public enum LocaleEnum
    {
        English_UnitedStates = 1033,
        English_UnitedKingdom = 2057,
        English_Canada = 4105,
        Welsh = 1106
    }
}
