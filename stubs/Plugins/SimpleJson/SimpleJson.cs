// Stands in for the SimpleJson plug-in: JsonObject and the (de)serializer, handing on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object> { }

    public static class SimpleJson
    {
        /// <summary>Objects come back as JsonObject, arrays as List&lt;object&gt;, numbers as long or double.</summary>
        public static object DeserializeObject(string json)
        {
            return Convert(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }));
        }

        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json);
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JsonObject();
                    foreach (var p in (JObject)token) obj.Add(p.Key, Convert(p.Value));
                    return obj;
                case JTokenType.Array:
                    // Arrays come back as a plain List<object> in this stub, where the SimpleJson
                    // plug-in returns its JsonArray, a List<object> subclass.
                    return token.Select(Convert).ToList();
                case JTokenType.Integer:
                    return (long)token;
                case JTokenType.Float:
                    return (double)token;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
