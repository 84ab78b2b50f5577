/*
 * A Player subtype that adds no members or behaviour of its own.
 */
namespace MILATOR.Response.Core
{
    public class VirtualPlayer : Player
    {
        public VirtualPlayer()
        {

        }  
    }
}
