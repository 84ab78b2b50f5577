/*
 * One enum holds both the horizontal and the vertical alignment options.
 */
using System.Windows;


namespace MILATOR.Wordwall.View.Play.Rendering.Equation
{
    public enum TexAlignment
    {
        Left,
        Right,

        Center,

        Top,
        Bottom,
    }
}
