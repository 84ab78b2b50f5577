/*
 * Links a player id with that player's tag and value option pairs.
 */
namespace MILATOR.Webgames.Shared
{
    public class PlayerOptionValue
    {
        public int PlayerId { get; set; }
        public OptionValue[] Data { get; set; }
    }
}
