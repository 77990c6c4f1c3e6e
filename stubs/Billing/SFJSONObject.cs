// Stand-in for the billing SDK's SFJSONObject: reads the JSON answer of a payment.
using Newtonsoft.Json.Linq;

public class SFJSONObject
{
    private readonly JObject _json;

    public SFJSONObject(string json)
    {
        _json = JObject.Parse(json);
    }

    /// <summary>The value under the key: a string stays a string; a missing key gives null.</summary>
    public object get(string key)
    {
        JToken token = _json[key];
        if (token == null || token.Type == JTokenType.Null)
        {
            return null;
        }
        JValue value = token as JValue;
        return value != null ? value.Value : token.ToString();
    }
}
