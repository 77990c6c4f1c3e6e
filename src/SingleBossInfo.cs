/*
 * Parses boss records into a level and a blood value, which callers read through m_level and
 * m_blood; LibBossInfo adds nothing to its base.
 */
using System.Collections.Generic;
using MyJson;

public class LibBossInfo : BaseInfoLib<SingleBossInfo>
{
  
}

public class SingleBossInfo : BaseSingleInfo
{
  public int m_level
  {
    get { return _level; }
  }
  public float m_blood
  {
    get { return _blood; }
  }

  private string _name;
  private string _icon;
  private int _level;
  private float _blood;
  
  public SingleBossInfo()
  {

  }

  public override bool Init(IDictionary<string, IJsonNode> record)
  {
    if (record["id"].ToString() == "null")
      return false;
    _id = record["id"].AsInt();

    _name = record["name"].ToString();
    _icon = record["icon"].ToString();
    _level = record["level"].AsInt();
    // blood is read with AsInt and only stored as a float, so m_blood always holds a whole number.
    _blood = record["blood"].AsInt();

    return true;
  }
}
