/*
 * Serializable response that carries a list of activity entries; the constructor starts the list
 * empty, so code building a response can add items without a null check.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using MILATOR.Wordwall.Services.Structures;

namespace MILATOR.Wordwall.Services
{
    [DataContract]
    public class ActivityListResponse
    {
        public ActivityListResponse()
        {
            ActivityList = new List<ActivityInfo>();
        }

        [DataMember]
        public List<ActivityInfo> ActivityList { get; set; }
    }
}
