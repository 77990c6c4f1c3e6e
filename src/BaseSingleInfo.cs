using System.Collections.Generic;
using MyJson;

/// <summary>
/// 配置表单行数据基类。
/// Each table row becomes one subclass object through Init; m_id is the row's "id" column, which
/// level tables repeat (one row per level of the same weapon or hero).
/// </summary>
public abstract class BaseSingleInfo
{
    protected int _id;

    public int m_id
    {
        get { return _id; }
    }

    public BaseSingleInfo()
    {

    }

    /// <summary>
    /// Reads one row. Returning false means the row is skipped (a blank row, id null).
    /// </summary>
    public abstract bool Init(IDictionary<string, IJsonNode> record);

    /// <summary>
    /// The cell's text, or def when the cell is JSON null, the text "null" or empty.
    /// </summary>
    protected string StrValue(IJsonNode node, string def = "")
    {
        string str = node.ToString();
        if (node.IsNull() || str == "null" || str == string.Empty)
        {
            return def;
        }
        return str;
    }

    /// <summary>
    /// The cell's '|'-separated values, each read by parse; none when the cell is JSON null, the text
    /// "null" or empty.
    /// </summary>
    protected List<T> ListValue<T>(IJsonNode node, System.Func<string, T> parse)
    {
        List<T> list = new List<T>();
        string str = StrValue(node);
        if (str != string.Empty)
        {
            foreach (string value in str.Split('|'))
            {
                list.Add(parse(value));
            }
        }
        return list;
    }

    /// <summary>
    /// The cell as an int, or def when the cell is JSON null, the text "null" or empty.
    /// </summary>
    protected int InitValue(IJsonNode node, int def)
    {
        string str = node.ToString();
        if (node.IsNull() || str == "null" || str == string.Empty)
        {
            return def;
        }
        return node.AsInt();
    }
}
