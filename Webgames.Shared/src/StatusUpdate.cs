/*
 * Reports one player's game status within a session.
 */
namespace MILATOR.Webgames.Shared
{
    public class StatusUpdate
    {
        public int SessionId { get; set; }
        public int PlayerId { get; set; }
        public GameStatusEnum Status { get; set; }
    }
}
