// Stands in for the MyJson library's IJsonNode: one cell of a parsed JSON table.
namespace MyJson
{
    public interface IJsonNode
    {
        /// <summary>Integer value: a number, or int.Parse of a string cell; 0 for a null cell.</summary>
        int AsInt();

        /// <summary>The text of a string cell, the number text of a number, null for a null cell.</summary>
        string AsString();

        bool IsNull();
    }
}
