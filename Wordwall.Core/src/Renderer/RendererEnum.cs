/*
 * Renderer kinds numbered from Text as 0 to Float as 5, with Unknown fixed at -1, outside that
 * range.
 */
namespace MILATOR.Wordwall.Core.Renderer
{
    public enum RendererEnum
    {
        Text,
        Equation,
        Integer,
        Tally,
        Marks,
        Float,
        Unknown = -1,
    }
}
