/*
 * Style values go up in steps of two, from Display 0 to ScriptScript 6.
 */
namespace MILATOR.Wordwall.View.Play.Rendering.Equation
{
    public enum TexStyle
    {
        Display = 0,

        Text = 2,

        Script = 4,

        ScriptScript = 6,
    }
}
