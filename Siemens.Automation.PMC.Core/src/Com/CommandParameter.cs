/*
 * Carries a command's body stream and optional request data, and deserializes the JSON body into a
 * requested type with the request data added under a "_request" property.
 */
using System.IO;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Siemens.Automation.PMC.Core.Com
{
    public class CommandParameter
    {
        private readonly JObject _requestData;
        public Stream Content { get; }
        public CommandParameter(Stream content, JObject requestData)
        {
            Content = content;
            _requestData = requestData;
        }

        public async Task<T> GetParameterAsync<T>() where T : class
        {
            // Asking for CommandParameter itself returns this object without reading the stream.
            if (typeof(T) == typeof(CommandParameter))
            {
                return this as T;
            }
            // Disposing the reader also disposes Content, so the body can be read only once.
            using (var reader = new StreamReader(Content))
            {
                var content = await reader.ReadToEndAsync().ConfigureAwait(false);
                // DateParseHandling.None keeps date-like strings as plain strings instead of
                // converting them to dates.
                var serializer = new JsonSerializer
                {
                    DateParseHandling = DateParseHandling.None
                };
                using (var sr = new StringReader(content))
                using (var reader2 = new JsonTextReader(sr))
                {
                    // An empty body deserializes to null and is replaced by an empty object, so T
                    // can still be built from the request data alone.
                    var jsonObject = serializer.Deserialize<JObject>(reader2) ?? new JObject();
                    if (_requestData != null)
                    {
                        jsonObject.Add(new JProperty("_request", _requestData));
                    }
                    return jsonObject.ToObject<T>();
                }
            }
        }
    }
}
