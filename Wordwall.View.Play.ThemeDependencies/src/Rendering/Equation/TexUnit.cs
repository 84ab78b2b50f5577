/*
 * Length units: Em, Ex and Mu scale with the font, while Pixel, Point and Pica are fixed sizes.
 */
using System.Windows.Automation;
using System.Windows.Ink;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Markup;

namespace MILATOR.Wordwall.View.Play.Rendering.Equation
{
    public enum TexUnit
    {
        Em,
        Ex,
        Pixel,
        Point,  
        Pica,
        Mu		/* 1 mu = 1/18 em   */
    }
}
