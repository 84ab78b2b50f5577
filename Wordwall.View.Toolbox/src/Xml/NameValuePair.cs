/*
 * Holds one attribute name and value while ContentXmlHelper rewrites an element's attributes.
 */
using System;

namespace MILATOR.Wordwall.View.Toolbox.Xml
{
    public class NameValuePair
    {
        public NameValuePair()
        {
        }

        public NameValuePair(String name, String value)
        {
            Name = name;
            Value = value;
        }
        public String Name { get; set; }
        public String Value { get; set; }
    }
}
