// Stands in for the MyJson library's value node (string, number, bool or null cell).
namespace MyJson
{
    public class JsonNode_Value : IJsonNode
    {
        private readonly string _text;

        /// <summary>text is the raw string content or the number/bool text; null makes a JSON null cell.</summary>
        public JsonNode_Value(string text)
        {
            _text = text;
        }

        public int AsInt()
        {
            if (_text == null)
                return 0;
            return int.Parse(_text, System.Globalization.CultureInfo.InvariantCulture);
        }

        public string AsString()
        {
            return _text;
        }

        public bool IsNull()
        {
            return _text == null;
        }

        /// <summary>Raw text for strings (no quotes), number text for numbers, "null" for a null cell.</summary>
        public override string ToString()
        {
            return _text ?? "null";
        }
    }
}
