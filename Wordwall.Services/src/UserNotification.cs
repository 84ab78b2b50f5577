/*
 * Data-only record linking a notification id to an email, with a checked flag and created and
 * edited times.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class UserNotification
    {
        public int UserNotificationId { get; set; }
        public int NotificationId { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Only LastUsed is nullable; Created and Edited read as DateTime.MinValue until set.
        /// </summary>
        public DateTime? LastUsed { get; set; }
        public DateTime Created { get; set; }
        public DateTime Edited { get; set; }
        public bool Checked { get; set; }
    }
}
