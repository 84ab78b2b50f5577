/*
 * Holds one resource entry, whose properties ContentXmlHelper fills by name from Resource
 * attributes.
 */
using System;

namespace MILATOR.Wordwall.View.Toolbox.Xml
{
    public class ResourceItem
    {
        public ResourceItem()
        {
        }
        public String Id { get; set; }
        public String Title { get; set; }
        public String Description { get; set; }
        public String ThumbUrl { get; set; }
    }
}
