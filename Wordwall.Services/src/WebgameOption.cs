/*
 * Data-only tag/value pair attached to a web game id; both parts are strings.
 */
namespace MILATOR.Wordwall.Services
{
    public class WebgameOption
    {
        public int WebgameOptionId { get; set; }
        public int WebgameId { get; set; }
        public string Tag { get; set; }
        public string Value { get; set; }
    }
}
