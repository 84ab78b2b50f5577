using System;

namespace MILATOR.Normerex.View.Toolbox.Xml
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
