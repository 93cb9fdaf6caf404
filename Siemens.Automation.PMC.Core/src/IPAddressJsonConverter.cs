/*
 * Converts IPAddress values to and from JSON strings. Reading maps a null or empty value to
 * IPAddress.None and otherwise uses IPAddress.Parse, which throws on text that is not an address.
 * Writing emits the address's ToString form.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;



namespace Siemens.Automation.PMC.Core
{
    public class IPAddressJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IPAddress);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string address = (string)reader.Value;

            if(address.IsNullOrEmpty())
            {
                return IPAddress.None;
            }

            return IPAddress.Parse(address);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            JToken token = JToken.FromObject(((IPAddress)value).ToString());
            token.WriteTo(writer);
        }
    }
}
