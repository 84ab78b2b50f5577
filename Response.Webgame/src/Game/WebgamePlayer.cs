using MILATOR.Response.Core;

namespace MILATOR.Response.Webgame.Game
{
    /// <summary>
    /// Represents a player within a webgame.
    /// </summary>
    public class WebgamePlayer : Player
    {
        /// <summary>
        /// Get or set if the player has joined the roster, but not yet started play.
        /// </summary>
        public bool IsJoined { get; set; }

        /// <summary>
        /// A backing field lets the setter raise a change notification only when the value actually
        /// changes.
        /// </summary>
        private bool isStarted;

        /// <summary>
        /// Get or set if the player has started game play.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return isStarted;
            }
            set
            {
                // No notification is raised when the same value is set again.
                if (isStarted != value)
                {
                    isStarted = value;
                    NotifyPropertyChanged("IsStarted");
                }
            }
        }
    }
}
