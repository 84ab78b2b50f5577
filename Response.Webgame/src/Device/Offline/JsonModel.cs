/*
 * Builds a JSON object as a string-keyed dictionary and serializes it with JavaScriptSerializer
 * when ToString is called. Every instance starts with a "debug" entry taken from the static Debug
 * value at construction time, plus an "action" entry when one is given.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace MILATOR.Response.Webgame.Device.Offline
{
    public class JsonModel
    {
        private Dictionary<string, object> jsonDictionary;

        public JsonModel(string action)
        {
            jsonDictionary = new Dictionary<string, object>();
            if (action != null)
            {
                Add("action", action);
            }
            Add("debug", Debug);
        }
        public void Add(string field, object value)
        {
            // Assigning by indexer means a repeated field replaces the earlier value instead of
            // throwing.
            jsonDictionary[field] = value;
        }
        public static int Debug { get; set; }
        public override string ToString()
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(jsonDictionary);
        }
    }
}
