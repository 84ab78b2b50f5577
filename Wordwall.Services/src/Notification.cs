/*
 * Data-only record of a notification's description and its default on/off value.
 */
namespace MILATOR.Wordwall.Services
{
    public class Notification
    {
        public int NotificationId { get; set; }
        public string Description { get; set; }
        public bool DefaultValue { get; set; }
    }
}
