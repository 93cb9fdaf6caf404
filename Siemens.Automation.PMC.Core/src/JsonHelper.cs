/*
 * Parses text into a JObject with DateParseHandling.None, so date-like strings stay plain strings
 * rather than becoming DateTime values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



namespace Siemens.Automation.PMC.Core
{
    public static class JsonHelper
    {
        public static JObject Deserialize(string content)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                DateParseHandling = DateParseHandling.None
            };

            return JsonConvert.DeserializeObject<JObject>(content, settings);
        }
    }
}
