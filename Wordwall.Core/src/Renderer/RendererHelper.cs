/*
 * Picks a renderer from the tag a piece of text starts with, and checks whether text is wrapped in
 * one of six recognised formatting tags.
 */
using System;
using System.Linq;

namespace MILATOR.Wordwall.Core.Renderer
{
    public static class RendererHelper
    {
        /// <summary>
        /// Only the second character decides the renderer. For example, "&lt;i&gt;5&lt;/i&gt;"
        /// gives Integer and "&lt;f&gt;" gives Float. Text shorter than three characters, text not
        /// starting with '&lt;', or an unlisted letter gives Text.
        /// </summary>
        public static RendererEnum GetRendererType(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return RendererEnum.Text;
            if (text.Length < 3)
                return RendererEnum.Text;

            if (text[0] == '<')
            {
                switch (text[1])
                {
                    case 't':
                        return RendererEnum.Tally;
                    case 'm':
                        return RendererEnum.Marks;
                    case 'n':
                    case 'b':
                    case 's':
                        return RendererEnum.Text;
                    case 'i':
                        return RendererEnum.Integer;
                    case 'f':
                        return RendererEnum.Float;
                    case 'e':
                        return RendererEnum.Equation;
                }

                return RendererEnum.Text;
            }
            else
                return RendererEnum.Text;
        }

        /// <summary>
        /// Returns true only when the text starts with one of the six opening tags and contains the
        /// matching closing tag somewhere. For example, "&lt;b&gt;x&lt;/b&gt;" is true but
        /// "&lt;i&gt;5&lt;/i&gt;" is false. Null gives false.
        /// </summary>
        public static bool IsValidWordwallXml(string text)
        {
            if (text == null)
                return false;

            if (text.StartsWith("<"))
            {
                if ((text.StartsWith("<n>") && text.Contains("</n>")) ||
                    (text.StartsWith("<b>") && text.Contains("</b>")) ||
                    (text.StartsWith("<bsup>") && text.Contains("</bsup>")) ||
                    (text.StartsWith("<bsub>") && text.Contains("</bsub>")) ||
                    (text.StartsWith("<sub>") && text.Contains("</sub>")) ||
                    (text.StartsWith("<sup>") && text.Contains("</sup>")))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
