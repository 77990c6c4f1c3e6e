// Stands in for the MyJson library's array node: a whole table, a list of row objects.
using System.Collections.Generic;

namespace MyJson
{
    public class JsonNode_Array : List<IJsonNode>, IJsonNode
    {
        public int AsInt() { throw new System.InvalidCastException("array node is not an int"); }
        public string AsString() { return ToString(); }
        public bool IsNull() { return false; }
    }
}
