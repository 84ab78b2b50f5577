/*
 * Holds one player's identity, name, machine and GUID fields, plus a change flag declared volatile
 * so writes are seen across threads.
 */
namespace MILATOR.Response.Webgame.Device.Offline
{
    class Player
    {
        public int PlayerId{ get; set; }
        public string Machine { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        
        public string UniqueId { get; set; }
        public string PickGuid { get; set; }
        public string LastSubmitGuid { get; set; }

        public volatile bool HasChanged;
    }
}
