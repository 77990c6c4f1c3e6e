// Stand-in for the KTPlay SDK's error of a failed call.
using Newtonsoft.Json.Linq;

public class KTError
{
    public int code;
    public string description;

    internal JObject ToJson()
    {
        return new JObject { ["code"] = code, ["description"] = description };
    }

    internal static KTError FromJson(JToken json)
    {
        if (json == null || json.Type == JTokenType.Null)
        {
            return null;
        }
        return new KTError { code = (int)json["code"], description = (string)json["description"] };
    }
}
