// Stands in for the MyJson library's object node: a table row, used as IDictionary<string, IJsonNode>.
using System.Collections.Generic;

namespace MyJson
{
    public class JsonNode_Object : Dictionary<string, IJsonNode>, IJsonNode
    {
        public int AsInt() { throw new System.InvalidCastException("object node is not an int"); }
        public string AsString() { return ToString(); }
        public bool IsNull() { return false; }
    }
}
