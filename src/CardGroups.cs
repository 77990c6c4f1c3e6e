/*
 * Loads card-group records. Each record's pipe-separated type, typeid and number fields are parsed
 * into three parallel integer lists. Those lists are then paired position by position into
 * OneCardInfo entries, which m_cards exposes. LibCardGroup adds nothing to its base collection.
 */
using System.Collections;
using System.Collections.Generic;
using MyJson;
using System;


public class LibCardGroup : BaseInfoLib<SingleCardInfo>
{
    public LibCardGroup()
    { }
}

public class SingleCardInfo : BaseSingleInfo
{
    public class OneCardInfo
    {
        public int CardType;
        public int TypeId;
        public int Num;
        public OneCardInfo(int t, int tid, int n)
        {
            CardType = t;
            TypeId = tid;
            Num = n;
        }
    }

    List<OneCardInfo> _cards = new List<OneCardInfo>();
    public List<OneCardInfo> m_cards
    {
        get
        {
            return _cards;
        }
    }

    List<int> _type = new List<int>();
    List<int> _typeId = new List<int>();
    List<int> _number = new List<int>();


    public override bool Init(IDictionary<string, IJsonNode> data)
    {
        if(data["id"].IsNull()) return false;
        _id = data["id"].AsInt();
        // Each piece is trimmed before int.Parse, so "1 | 2" is accepted, but an empty piece
        // throws FormatException.
        var type = data["type"].ToString().Split('|');
        foreach(var t in type){
            _type.Add(int.Parse(t.Trim()));
        }
        var typeid = data["typeid"].ToString().Split('|');
        foreach(var t in typeid){
            _typeId.Add(int.Parse(t.Trim()));
        }
        var num = data["number"].ToString().Split('|');
        foreach(var t in num){
            _number.Add(int.Parse(t.Trim()));
        }
        // Exactly seven cards are built from the i-th entry of each list. Each field needs at
        // least seven entries or the list indexer throws, and any entries past the seventh are
        // parsed but never become cards.
        for(int i=0; i<7 ; ++i){
            _cards.Add(new OneCardInfo(_type[i], _typeId[i], _number[i]));
        }
        return true;
    }

}
