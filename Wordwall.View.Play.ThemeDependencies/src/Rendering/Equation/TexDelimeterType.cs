/*
 * Where a delimiter goes: above (Over) or below (Under).
 */
namespace MILATOR.Wordwall.View.Play.Rendering.Equation
{
    public enum TexDelimeterType
    {
        Over,
        Under
    }
}
