/*
 * Converts item content and plain lists into WebgamesShared.OptionValue objects, each pairing a
 * caller-supplied tag with a value. List-shaped results are built as string arrays and passed
 * through WebgamesShared.DataHelper.ArrayToData, while single-item results store the string
 * directly. Item text goes through ConvertWordwallXmlToHtml, which escapes characters and maps
 * markup tags to HTML, whereas subitem text is passed through StripTags instead. Image entries
 * come from each image's GetWebgameImage at a requested size.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Xml;
using WebgamesShared = MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    /// <summary>
    /// In lieu of relying on Behaviours, as a stop-gap measure,
    /// helper functions to use for webgames
    /// </summary>
    /// <remarks>
    /// These are helper functions for converting wordwall options
    /// into the right format for webgames
    /// </remarks>
    internal static class WebgameHelper
    {
        /// <summary>
        /// Each integer becomes its ToString text, keeping list order.
        /// </summary>
        public static WebgamesShared.OptionValue ConvertListToOptionValue(string tag, List<int> list)
        {
            
            string[] sa = new string[list.Count];
            int i = 0;
            foreach (int n in list) sa[i++] = n.ToString();
            return new WebgamesShared.OptionValue()
            { 
                Value = WebgamesShared.DataHelper.ArrayToData(sa),
                Tag = tag
            };
        }
        public static WebgamesShared.OptionValue ConvertListToOptionValue(string tag, List<string> list)
        {

            string[] sa = list.ToArray();
            return new WebgamesShared.OptionValue()
            {
                Value = WebgamesShared.DataHelper.ArrayToData(sa),
                Tag = tag
            };
        }

        /// <summary>
        /// Items without an image get an empty string, so array positions stay aligned with the
        /// items list.
        /// </summary>
        public static WebgamesShared.OptionValue ConvertItemImagesToOptionValue(string tag,int width,int height,List<Item> items)
        {
            int i = 0;
            string[] srcs = new string[items.Count];
            foreach (Item item in items)
                srcs[i++] = item.Image != null ? item.Image.GetWebgameImage(width,height) : string.Empty;
            return new WebgamesShared.OptionValue()
            {
                Value = WebgamesShared.DataHelper.ArrayToData(srcs),
                Tag = tag
            };
        }
        /// <summary>
        /// Reads subitem subIndex of every item, so each item must have at least subIndex + 1
        /// subitems. Images are always requested at 80 by 60, with an empty string where there is
        /// none.
        /// </summary>
        public static WebgamesShared.OptionValue ConvertSubitemImagesToOptionValue(string tag, List<Item> items, int subIndex)
        {
            int i = 0;
            string[] srcs = new string[items.Count];
            foreach (Item item in items)
                srcs[i++] = item.Items[subIndex].Image != null 
                    ? item.Items[subIndex].Image.GetWebgameImage(80,60)
                    : string.Empty;
            return new WebgamesShared.OptionValue()
            {
                Value = WebgamesShared.DataHelper.ArrayToData(srcs),
                Tag = tag
            };
        }

        public static WebgamesShared.OptionValue ConvertItemTextToOptionValue(string tag, Item item)
        {
            string convertedText = ConvertWordwallXmlToHtml(item.Text);
            return new WebgamesShared.OptionValue()
            {
                Value = convertedText,
                Tag = tag
            };
        }

        /// <summary>
        /// Counts the included items first to size the array, then fills it in a second pass using
        /// the same test. An item is included unless IsParentEmpty is true and includeEmpty is
        /// false. For example, three items with the middle one parent-empty give two texts, or
        /// three when includeEmpty is set.
        /// </summary>
        public static WebgamesShared.OptionValue ConvertItemTextsToOptionValue(string tag, List<Item> items,bool includeEmpty)
        {
            int i = 0;
            int c = 0;
            foreach (Item item in items) if (!item.IsParentEmpty || includeEmpty) c++;
            string[] texts = new string[c];
            foreach (Item item in items)
            {
                if (!item.IsParentEmpty || includeEmpty)
                {
                    texts[i] = ConvertWordwallXmlToHtml(item.Text);
                    i++;
                }
            }
            return new WebgamesShared.OptionValue()
            {
                Value =  WebgamesShared.DataHelper.ArrayToData(texts),
                Tag = tag
            };
        }

        /// <summary>
        /// Unlike the item text converters, subitem text has its tags stripped instead of being
        /// converted to HTML.
        /// </summary>
        public static WebgamesShared.OptionValue ConvertSubitemTextsToOptionValue(string tag, List<Item> items, int subIndex)
        {
            int i = 0;
            string[] texts = new string[items.Count];
            foreach (Item item in items)
                texts[i++] = item.Items[subIndex].Text.StripTags();
            return new WebgamesShared.OptionValue()
            {
                Value = WebgamesShared.DataHelper.ArrayToData(texts),
                Tag = tag
            };
        }

        /// <summary>
        /// Each entry is the number of checked subitems of the matching item, as text; an item with
        /// two of four subitems checked gives "2".
        /// </summary>
        public static WebgamesShared.OptionValue ConvertSubitemChecksToOptionValue(string tag, List<Item> items)
        {
            int i = 0;
            string[] texts = new string[items.Count];
            int n;
            foreach (Item item in items)
            {
                n = 0;
                foreach (Item subitem in item.Items) if (subitem.IsChecked) n++;
                texts[i] = n.ToString();
                i++;
            }
            return new WebgamesShared.OptionValue()
            {
                Value = WebgamesShared.DataHelper.ArrayToData(texts),
                Tag = tag
            };
        }
        /// <summary>
        /// Computes the same count as one entry of ConvertSubitemChecksToOptionValue, returned as a
        /// single string rather than an array.
        /// </summary>
        public static WebgamesShared.OptionValue ConvertItemChecksToOptionValue(string tag, Item item)
        {
            int i = 0;
                foreach (Item subitem in item.Items) if (subitem.IsChecked) i++;
            return new WebgamesShared.OptionValue()
            {
                Value = i.ToString(),
                Tag = tag
            };
        }

        /// <summary>
        /// Builds the output by escaping character by character first, then replacing markup tags
        /// across the whole buffer.
        /// </summary>
        public static string ConvertWordwallXmlToHtml(string xml)
        {
            // Test for blank and return an empty string as well
            if (string.IsNullOrWhiteSpace(xml)) return string.Empty;
            StringBuilder html = new StringBuilder();
            foreach (char c in xml)
            {
                // Escaping runs before the tag replacements and leaves '<' and '>' alone, so the
                // markup tags survive. Characters above 128 and '&' become numeric references,
                // e.g. 'é' becomes "&#233;".
                if (c > 128 || c == '&') html.Append("&#" + (int)c + ";");
                else html.Append(c);
            }
            // Opening tags are mapped before closing ones: <i> and <f> become <em>, <n> tags are
            // removed, and <sup> and <sub> become spans with class super or sub. The bold variants
            // wrap a <b> inside the span and close in reverse order, so <bsup>2</bsup> becomes
            // <span class="super"><b>2</b></span>.
            html.Replace("<i>", "<em>");
            html.Replace("<f>", "<em>");
            html.Replace("<n>", "");
            html.Replace("<b>", "<b>");
            html.Replace("<sup>", "<span class=\"super\">");
            html.Replace("<sub>", "<span class=\"sub\">");
            // <sup> and <sub> are not substrings of <bsup> and <bsub>, so the earlier replacements
            // leave the bold variants intact for these lines.
            html.Replace("<bsup>", "<span class=\"super\"><b>");
            html.Replace("<bsub>", "<span class=\"sub\"><b>");
            html.Replace("</i>", "</em>");
            html.Replace("</f>", "</em>");
            html.Replace("</n>", "");
            html.Replace("</b>", "</b>");
            html.Replace("</sup>", "</span>");
            html.Replace("</sub>", "</span>");
            html.Replace("</bsup>", "</b></span>");
            html.Replace("</bsub>", "</b></span>");
            return html.ToString();
        }

    }
}
