/*
 * Data-only record pairing a locale id with a name and a local name.
 */
namespace MILATOR.Wordwall.Services
{
    public class Locale
    {
        public int LocaleId { get; set; }
        public string Name { get; set; }
        public string LocalName { get; set; }
    }
}
