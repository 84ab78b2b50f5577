using System;
using System.Xml;
using System.Runtime.CompilerServices;

namespace MILATOR.Wordwall.Toolbox.Xml
{
    public static class XmlExtensions
    {
        /// <summary>
        /// This is kept separately for each reader. It holds the name of the last empty element
        /// already reported as closed.
        /// </summary>
        private static readonly ConditionalWeakTable<XmlTextReader, string> wasEmpty = new ConditionalWeakTable<XmlTextReader, string>();

        /// <summary>
        /// Reads document one by one then returns node with name or null if closing element found.
        /// </summary>
        /// <param name="xml">XmlTextReader to advance</param>
        /// <param name="elementToFind">String name of element to find. Null will return any element.</param>
        /// <param name="closingElement">If element is reached it returns null.</param>
        /// <returns>Returns node name</returns>
        public static string GoToElement(this XmlTextReader xml,string elementToFind, string closingElement)
        {
            // An empty element such as <a/> has no end tag. So the first call that sits on it
            // returns null as if it had closed, and a repeated call with the same name clears the
            // marker and reads on.
            if (closingElement == xml.Name && xml.IsEmptyElement)
            {
                string marker;
                wasEmpty.TryGetValue(xml, out marker);
                if (closingElement != marker)
                {
                    wasEmpty.Remove(xml);
                    wasEmpty.Add(xml, closingElement);
                    return null;
                }
                wasEmpty.Remove(xml);
            }
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Element)
                {
                    if (xml.Name == elementToFind || elementToFind == null)
                    {
                        return xml.Name;
                    }
                }
                // When closingElement is null, the search runs to the end of the input and then
                // returns null.
                if (xml.NodeType == XmlNodeType.EndElement && closingElement != null && xml.Name == closingElement)
                {
                    return null;
                }
            }
            return null;
        }
    }
}
