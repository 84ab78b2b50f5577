namespace MILATOR.Wordwall.View.Play.Rendering
{
    /// <summary>
    /// Stand-in for the TeX equation renderer, whose engine is not part of this program: it draws
    /// the formula's source text (without its &lt;e&gt; tags) as plain text, on tiles, in the
    /// editor preview and in handset (Wordpad) images.
    /// </summary>
    public class EquationRenderer : TextRenderer
    {
        /// <summary>
        /// The TeX engine loaded its fonts and settings here; the plain-text stand-in needs none.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
