/*
 * Parses fever records into a background name and an ordered list of integer ids taken from the
 * pipe-separated fevergroupid field, which m_maplist exposes.
 */
using System.Collections;
using System.Collections.Generic;
using MyJson;
using System;


public class LibFever : BaseInfoLib<SingleFeverInfo>
{
    public LibFever()
    { }
}

public class SingleFeverInfo : BaseSingleInfo
{
    string _bg;
    List<int> _mapList = new List<int>();

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].IsNull()) return false;
        _id = record["id"].AsInt();
        // A null bg falls back to "default" instead of rejecting the record.
        if (record["bg"].IsNull()) _bg = "default";
        else _bg = record["bg"].ToString();
        var maps = record["fevergroupid"].ToString().Split('|');
        foreach (var map in maps)
        {
            _mapList.Add(int.Parse(map.Trim()));
        }
        return true;
    }
    
    public List<int> m_maplist
    {
        get
        {
            return _mapList;
        }
    }
}
