// Stands in for the MyJson library's parser: hands the text to Newtonsoft.Json and builds MyJson nodes.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MyJson
{
    /// <summary>
    /// Reads the whole text with Newtonsoft.Json and converts the token tree recursively: arrays
    /// and objects become MyJson containers, other values a JsonNode_Value of their text, null a
    /// null cell.
    /// </summary>
    public static class JsonParser
    {
        public static IJsonNode Parse(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                // Cells keep their text: dates stay strings, decimals keep their digits.
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Decimal;
                return Convert(JToken.ReadFrom(reader));
            }
        }

        private static IJsonNode Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Array:
                    JsonNode_Array array = new JsonNode_Array();
                    foreach (JToken item in (JArray)token)
                        array.Add(Convert(item));
                    return array;
                case JTokenType.Object:
                    JsonNode_Object obj = new JsonNode_Object();
                    foreach (JProperty prop in ((JObject)token).Properties())
                        obj[prop.Name] = Convert(prop.Value);
                    return obj;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return new JsonNode_Value(null);
                case JTokenType.String:
                    return new JsonNode_Value((string)token);
                case JTokenType.Boolean:
                    return new JsonNode_Value((bool)token ? "true" : "false");
                default:
                    return new JsonNode_Value(((JValue)token).ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
