/*
 * Holds records that each carry an integer ratio under their id. m_singleInfoList returns the
 * library's own list, so callers share it and do not get a copy.
 */
using System.Collections.Generic;
using MyJson;

public class LibBelssHeroInfo : BaseInfoLib<SingleBelssHeroInfo>
{
  public List<SingleBelssHeroInfo> m_singleInfoList { get { return _singleInfoList; } }
  public LibBelssHeroInfo()
  {

  }
}

public class SingleBelssHeroInfo : BaseSingleInfo
{
  public int m_ratio
  {
    get { return _ratio; }
  }
  private int _ratio;
  
  public SingleBelssHeroInfo()
  {

  }

  public override bool Init(IDictionary<string, IJsonNode> record)
  {
    if (record["id"].ToString() == "null")
      return false;
    _id = record["id"].AsInt();

    _ratio = record["ratio"].AsInt();
    return true;
  }
}
