/*
 * A mutable flag holder that can be shared by reference; it starts with progress marked as
 * ongoing.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
    internal class InProgressTracker
    {
        public InProgressTracker()
        {
            IsInProgress = true;
        }

        public bool IsInProgress { get; set; }
    }
}
