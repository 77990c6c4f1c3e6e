/*
 * Holds one weapon-level record: the level, the experience needed for the next level, the normal
 * and same-weapon experience amounts, the fire-rate value, and the crit ratio. Init turns each
 * optional numeric column into a float and stores -1 when the text is empty or "null".
 */
using MyJson;
using System.Collections.Generic;

public class SingleWeaponLevelInfo : BaseSingleInfo
{

    private string _name;

    /// <summary>
    /// 名字
    /// </summary>
    public string m_name
    {
        get { return _name; }
    }

    private int _level;

    /// <summary>
    /// 等级
    /// </summary>
    public int m_level
    {
        get { return _level; }
    }

    /// <summary>
    /// -1 marks an empty levelUpExp column; GetNoUpWeaponList collects ids by testing for exactly
    /// -1f.
    /// </summary>
    private float _upExp;

    /// <summary>
    /// 升级所需经验
    /// </summary>
    public float m_upExp
    {
        get { return _upExp; }
    }

    private float _normalExp;

    /// <summary>
    /// 武器的经验量
    /// </summary>
    public float m_normalExp
    {
        get { return _normalExp; }
    }

    private float _sameExp;

    /// <summary>
    /// 同武器的经验量
    /// </summary>
    public float m_sameExp
    {
        get { return _sameExp; }
    }

    /// <summary>
    /// 发射速度
    /// </summary>
    private float _scrBuff;

    public float m_scrBuff
    {
        get { return _scrBuff; }
    }

    private float _criRatio;

    /// <summary>
    /// 暴击率
    /// </summary>
    public float m_criRatio
    {
        get { return _criRatio; }
    }

    /// <summary>
    /// 武器等级初始化
    /// </summary>
    /// <param name="data"> 从数据库读出的数据 </param>
    public override bool Init(IDictionary<string, IJsonNode> data)
    {
        // Rows whose id prints as "null" are rejected before anything else is read, so their
        // floats stay at 0 rather than -1.
        if (data["id"].ToString() == "null")
        {
            return false;
        }
        _id = data["id"].AsInt();
        _name = data["name"].AsString();
        _level = data["level"].AsInt();
        // Every optional column below follows this pattern: empty text or the literal "null" gives
        // -1, and anything else must parse as a float or float.Parse throws. The parse uses the
        // current culture, so the decimal separator it accepts depends on locale settings.
        string temp = data["levelUpExp"].ToString();
        if (temp != string.Empty && temp != "null")
        {
            _upExp = float.Parse(data["levelUpExp"].ToString());
        }
        else
        {
            _upExp = -1;
        }

        string tempExp = data["exp"].ToString();
        if (tempExp != string.Empty && tempExp != "null")
        {
            _normalExp = float.Parse(tempExp);
        }
        else
        {
            _normalExp = -1;
        }
        string tempSameExp = data["sameexp"].ToString();
        if (tempSameExp != string.Empty && tempSameExp != "null")
        {
            _sameExp = float.Parse(tempSameExp);
        }
        else
        {
            _sameExp = -1;
        }
        string tempScrBuff = data["scrBuff"].ToString();
        if (tempScrBuff != string.Empty && tempScrBuff != "null")
        {
            _scrBuff = float.Parse(tempScrBuff);
        }
        else
        {
            _scrBuff = -1;
        }
        string tempCriRatio = data["criRatio"].ToString();
        if (tempCriRatio != string.Empty && tempCriRatio != "null")
        {
            _criRatio = float.Parse(tempCriRatio);
        }
        else
        {
            _criRatio = -1;
        }
        return true;
    }
}
