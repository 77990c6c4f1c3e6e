/*
 * Holds one name-to-version pair read from a JSON row; LibVersionInfo looks these up by name.
 */
using MyJson;
using System.Collections.Generic;
public class SingleVersionInfo : BaseSingleInfo
{

    private string _name;

    /// <summary>
    /// 版本名
    /// </summary>
    public string m_name
    {
        get { return _name; }
    }

    private string _version;

    /// <summary>
    /// 版本号
    /// </summary>
    public string m_version
    {
        get { return _version; }
    }

    public override bool Init(System.Collections.Generic.IDictionary<string, IJsonNode> record)
    {
        // A row whose id prints as "null" is rejected, and both strings stay null.
        if (record["id"].ToString() == "null")
        {
            return false;
        }
        _id = record["id"].AsInt();
        _name = record["name"].ToString();
        _version = record["version"].ToString();
        return true;
    }
}
