 /*
  * Converts between a tag-based markup string and WPF flow content. ToFlowParagraph and
  * ToFlowDocument wrap the markup in a XAML Paragraph or FlowDocument, let SubstituteTags rewrite
  * each markup tag into a Run with a set font size, weight, style and baseline, and parse the
  * result with XamlReader. ToWordwallXml goes the other way: it walks the document's runs,
  * classifies each through GetFormatType and writes the matching tag around escaped text. Both
  * directions share one encoding, where size 16 marks full-size text and size 10 with a top
  * baseline marks superscript. IsRichText only inspects the raw string.
  */
 using System;
using System.Globalization;
using System.Text;
using System.Windows.Documents;
using System.Windows.Markup;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Toolbox.Xml
{
    /// <summary>
    /// Format classes that GetFormatType can report; ToWordwallXml writes a tag for all of them
    /// except Integer.
    /// </summary>
    public enum NormerexXmlEnum
    {
        Normal,
        Superscript,
        Subscript,
        Bold,
        BoldSuperscript,
        BoldSubscript,
        Integer
    }

    public static class WordwallXml
    {
        /// <summary>
        /// Substrings searched by IsRichText. Without a leading angle bracket, "sup&gt;" also
        /// matches "&lt;sup&gt;", "&lt;/sup&gt;", "&lt;bsup&gt;" and "&lt;/bsup&gt;", and "sub&gt;"
        /// matches the same way. The &lt;n&gt;, &lt;i&gt; and &lt;f&gt; tags are not listed, so
        /// text that uses only those is not treated as rich text.
        /// </summary>
        private static readonly string[] richTextTags =
            {
                "<b>",
                "sup>",
                "sub>"
            };

        /// <summary>
        /// Reads the markup type back from the run properties set in SubstituteTags. Size 16 means
        /// a full-size run; anything else counts as a small run. Italic 16pt runs, from &lt;i&gt;
        /// or &lt;f&gt;, map to Integer, which ToWordwallXml does not write out.
        /// </summary>
        public static NormerexXmlEnum GetFormatType(Run run)
        {
            // This is an exact comparison, so only runs of exactly size 16 take this branch, as
            // the <n>, <b>, <i> and <f> substitutions produce. Italic is tested before bold, so a
            // run that is both maps to Integer.
            if (run.FontSize == 16.0)
            {
                if (run.FontStyle == System.Windows.FontStyles.Italic)
                    return NormerexXmlEnum.Integer;

                if (run.FontWeight == System.Windows.FontWeights.Bold)
                    return NormerexXmlEnum.Bold;

                return NormerexXmlEnum.Normal;
            }

            // A top baseline is what the <sup> and <bsup> substitutions set. Any other run not at
            // size 16, even one at 12pt, falls through to the subscript cases below.
            if (run.BaselineAlignment == System.Windows.BaselineAlignment.Top)
            {
                if (run.FontWeight == System.Windows.FontWeights.Bold)
                    return NormerexXmlEnum.BoldSuperscript;

                return NormerexXmlEnum.Superscript;
            }

            if (run.FontWeight == System.Windows.FontWeights.Bold)
                return NormerexXmlEnum.BoldSubscript;

            return NormerexXmlEnum.Subscript;
        }

        /// <summary>
        /// Wraps the markup in a Paragraph that carries the WPF presentation namespace, so
        /// XamlReader can resolve Run. Any exception inside the try yields an empty Paragraph
        /// instead of propagating. For "&lt;b&gt;x&lt;/b&gt;" the result holds one bold 16pt Run
        /// with the text "x".
        /// </summary>
        public static System.Windows.Documents.Paragraph ToFlowParagraph(string normerexXml)
        {
            try
            {
                var buffer = new StringBuilder();
                buffer.Append(
                    "<Paragraph xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">");
                buffer.Append(normerexXml);
                buffer.Append("</Paragraph>");
                SubstituteTags(buffer);

                return (Paragraph)XamlReader.Parse(buffer.ToString());
            }
            catch (Exception)
            {
                var emptyParagraph =
                    "<Paragraph xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"></Paragraph>";
                return (Paragraph)XamlReader.Parse(emptyParagraph);
            }
        }

        /// <summary>
        /// Returns on the first tag found, so "x&lt;bsub&gt;y&lt;/bsub&gt;" counts as rich text
        /// through "sub&gt;".
        /// </summary>
        public static bool IsRichText(string normerexXml)
        {
            foreach (var tag in richTextTags)
                if (normerexXml.Contains(tag))
                    return true;

            return false;
        }

        /// <summary>
        /// Rewrites each markup tag in place into a Run with xml:space="preserve", so leading and
        /// trailing spaces inside a tag survive XAML parsing. Every closing tag becomes
        /// &lt;/Run&gt;, so the tags must already nest correctly for the parse to succeed. Tags not
        /// listed here reach XamlReader unchanged.
        /// </summary>
        private static void SubstituteTags(StringBuilder text)
        {
            text.Replace("<i>", "<Run FontSize=\"16\" FontStyle=\"Italic\" xml:space=\"preserve\">");
            text.Replace("<f>", "<Run FontSize=\"16\" FontStyle=\"Italic\" xml:space=\"preserve\">");
            text.Replace("<n>", "<Run FontSize=\"16\" xml:space=\"preserve\">");
            text.Replace("<b>", "<Run FontSize=\"16\" FontWeight=\"Bold\" xml:space=\"preserve\">");
            // Size 10 plus a top baseline marks superscript. The subscript runs below carry only
            // size 10, and GetFormatType reads them as subscript because their baseline is not
            // Top.
            text.Replace("<sup>", "<Run FontSize=\"10\" BaselineAlignment=\"top\" xml:space=\"preserve\">");
            text.Replace("<sub>", "<Run FontSize=\"10\" xml:space=\"preserve\">");
            text.Replace("<bsup>", "<Run FontSize=\"10\" BaselineAlignment=\"top\" FontWeight=\"Bold\" xml:space=\"preserve\">");
            text.Replace("<bsub>", "<Run FontSize=\"10\" FontWeight=\"Bold\" xml:space=\"preserve\">");
            text.Replace("</i>", "</Run>");
            text.Replace("</f>", "</Run>");
            text.Replace("</n>", "</Run>");
            text.Replace("</b>", "</Run>");
            text.Replace("</sup>", "</Run>");
            text.Replace("</sub>", "</Run>");
            text.Replace("</bsup>", "</Run>");
            text.Replace("</bsub>", "</Run>");
        }

        /// <summary>
        /// Builds the whole document as one XAML string and parses it. On a XamlParseException it
        /// first retries with the stripped text; other exceptions propagate to the caller.
        /// </summary>
        public static FlowDocument ToFlowDocument(string normerexXml, string fontFamily, double pageWidth, System.Windows.TextAlignment align = System.Windows.TextAlignment.Center, bool isError = false)
        {
            StringBuilder buffer = new StringBuilder();
            buffer.Append(
                "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" ");
            buffer.Append("PageWidth=\"");
            // Invariant culture keeps a decimal point, so 300.5 is written as "300.5" whatever the
            // current culture, and the attribute parses the same everywhere.
            buffer.Append(pageWidth.ToString(CultureInfo.InvariantCulture));
            buffer.Append("\" PageHeight=\"auto\"");
            buffer.Append(" TextAlignment=\"");
            // The enum name, for example "Center", is the text form XAML converts back to a
            // TextAlignment.
            buffer.Append(align.ToString());
            buffer.Append("\"");
            buffer.Append(">");

            buffer.Append("<Paragraph ");
            // With a null font family the attribute is left out and the paragraph keeps the
            // document's default font; the last fallback relies on this.
            if (fontFamily != null)
            {
                buffer.Append("FontFamily=\"");
                buffer.Append(fontFamily);
                buffer.Append("\"");
            }
            buffer.Append(">");
            buffer.Append(normerexXml);
            buffer.Append("</Paragraph></FlowDocument>");

            // Substitution runs after wrapping, but the wrapper contains none of the replaced
            // tags, so only the caller's markup is rewritten.
            SubstituteTags(buffer);

            FlowDocument parsedDocument = null;
            try
            {
                parsedDocument = (FlowDocument)XamlReader.Parse(buffer.ToString());
            }
            catch (XamlParseException)
            {
                // Second failure: fall back to a single space in the default font so recursion
                // stops after at most three attempts.
                if (isError)
                    return ToFlowDocument("<n> </n>", null, pageWidth, align);
    
                // On the first failure, retry with the tags stripped, keep the same font, and set
                // isError so that a further failure takes the branch above.
                return ToFlowDocument(normerexXml.StripTags(), fontFamily, pageWidth, align, isError: true);
            }
           
            return parsedDocument;
        }

        /// <summary>
        /// Rebuilds markup from the document by emitting one tagged, escaped segment per non-empty
        /// Run, in document order. Paragraph boundaries add nothing, so runs from several
        /// paragraphs are joined together.
        /// </summary>
        public static string ToWordwallXml(FlowDocument flowDocument)
        {
            var buffer = new StringBuilder();

            // Steps from one context position to the next up to and including ContentEnd.
            // GetNextContextPosition returns null past the end, which also ends the loop.
            for (var pointer = flowDocument.ContentStart; ((pointer != null) && pointer.CompareTo(flowDocument.ContentEnd) <= 0); pointer = pointer.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (pointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd)
                {
                    // Just before an element's closing tag, Parent is that element, so each Run is
                    // handled once, when its end is reached. Paragraph and other element ends fail
                    // the cast and are skipped.
                    var run = pointer.Parent as Run;
                    
                    if ((run != null) && (run.Text.Length > 0))
                    {
                        var text = run.Text;
                        // The ampersand must be escaped first, or the &lt; and &gt; produced next
                        // would be escaped again.
                        text = text.Replace("&", "&amp;");
                        text = text.Replace("<", "&lt;");
                        text = text.Replace(">", "&gt;");

                        // For example, a bold 16pt Run with the text "a<b" yields "<b>a&lt;b</b>".
                        var formatType = WordwallXml.GetFormatType(run);
                        switch (formatType)
                        {
                            case NormerexXmlEnum.Normal:
                                buffer.Append("<n>" + text + "</n>");
                                break;

                            case NormerexXmlEnum.Bold:
                                buffer.Append("<b>" + text + "</b>");
                                break;

                            case NormerexXmlEnum.Superscript:
                                buffer.Append("<sup>" + text + "</sup>");
                                break;

                            case NormerexXmlEnum.Subscript:
                                buffer.Append("<sub>" + text + "</sub>");
                                break;

                            case NormerexXmlEnum.BoldSuperscript:
                                buffer.Append("<bsup>" + text + "</bsup>");
                                break;

                            case NormerexXmlEnum.BoldSubscript:
                                buffer.Append("<bsub>" + text + "</bsub>");
                                break;
                        }
                    }
                }
            }
            return buffer.ToString();
        }
    }
}
