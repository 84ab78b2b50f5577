/*
 * A single tag and value string pair, the unit that OptionsHelper searches and reads.
 */
namespace MILATOR.Webgames.Shared
{
    public class OptionValue
    {
        public string Tag { get; set; }
        public string Value { get; set; }
    }
}
