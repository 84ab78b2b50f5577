/*
 * Reports the status of one object, given by its index, within a session.
 */
namespace MILATOR.Webgames.Shared
{
    public class ObjectStatusUpdate
    {
        public int SessionId { get; set; }
        public int ObjectIndex { get; set; }
        public ObjectStatusEnum ObjectStatus { get; set; }        
    }
}
