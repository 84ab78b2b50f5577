/*
 * Character class; None is -1, so Numbers starts at zero.
 */
namespace MILATOR.Wordwall.View.Play.Rendering.Equation
{
    internal enum TexCharKind
    {
        None = -1,
        Numbers,
        Capitals,
        Small
    }
}
