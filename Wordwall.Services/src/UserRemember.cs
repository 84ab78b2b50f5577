/*
 * Data-only record tying a user id to an SID string and a remember-me flag, with lookup,
 * auto-login and manual-login counts.
 */
namespace MILATOR.Wordwall.Services
{
    public class UserRemember
    {
        public int UserRememberId { get; set; }
        public int UserId { get; set; }
        public string SID { get; set; }
        public bool RememberMe { get; set; }
        public int LookupCount { get; set; }
        public int AutoLoginCount { get; set; }
        public int ManualLoginCount { get; set; }
    }
}
