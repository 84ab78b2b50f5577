/*
 * Data-only tag/value pair scoped by user, template and game ids; the value is stored as a plain
 * string, whatever it holds.
 */
namespace MILATOR.Wordwall.Services
{
    public class Option
    {
        public int OptionId { get; set; }
        public int UserId { get; set; }
        public int TemplateId { get; set; }
        public int GameId { get; set; }
        public string Tag { get; set; }
        public string Value { get; set; }
    }
}
