using System.Collections.Generic;
using MyJson;

/// <summary>
/// 英雄：显示信息、属性、解锁方式和价格、技能列表和默认武器。
/// </summary>
public class SingleHeroInfo : BaseSingleInfo
{
    private string _name;
    public string m_name { get { return _name; } }

    /// <summary>
    /// Battle prefab name under Prefab/hero/.
    /// </summary>
    private string _alias;
    public string m_alias { get { return _alias; } }

    /// <summary>
    /// Avatar prefab name under Prefab/avatar/, and head icon name under Prefab/head/.
    /// </summary>
    private string _avatarId;
    public string m_avatarId { get { return _avatarId; } }

    private string _headId;
    public string m_headId { get { return _headId; } }

    private string _des;
    public string m_des { get { return _des; } }

    private Attr _element;
    public Attr m_element { get { return _element; } }

    /// <summary>
    /// Highest level and highest star count.
    /// </summary>
    private int _elevel;
    public int m_elevel { get { return _elevel; } }

    private int _estar;
    public int m_estar { get { return _estar; } }

    private int _hp;
    public int m_hp { get { return _hp; } }

    /// <summary>
    /// Recommendation rating shown as hearts.
    /// </summary>
    private int _recommend;
    public int m_recommend { get { return _recommend; } }

    /// <summary>
    /// Score and coin bonus ratios at full level, for example 0.3 for +30%.
    /// </summary>
    private float _maxScore;
    public float m_maxScore { get { return _maxScore; } }

    private float _maxGold;
    public float m_maxGold { get { return _maxGold; } }

    /// <summary>
    /// Price to buy the hero outright (lock) and to unlock it once its unlock condition is met.
    /// </summary>
    private CallCostType _lockCostType;
    public CallCostType m_lockCostType { get { return _lockCostType; } }

    private int _lockCostValue;
    public int m_lockCostValue { get { return _lockCostValue; } }

    private CallCostType _unlockCostType;
    public CallCostType m_unlockCostType { get { return _unlockCostType; } }

    /// <summary>
    /// A price, or the gift id when the unlock type is unlock_gift.
    /// </summary>
    private int _unlockCostValue;
    public int m_unlockCostValue { get { return _unlockCostValue; } }

    private HeroUnlockType _unlockType;
    public HeroUnlockType m_unlockType { get { return _unlockType; } }

    /// <summary>
    /// The unlock condition's value as text: a level, a coin amount, a level name, or for
    /// unlock_heroStar a '|' list with one entry per hero needed, the first entry the star.
    /// </summary>
    private string _unlockValue;
    public string m_unlockValue { get { return _unlockValue; } }

    /// <summary>
    /// The hero's skills and, by the same index, the hero level that unlocks each.
    /// </summary>
    private List<int> _skillList = new List<int>();
    public List<int> m_skillList { get { return _skillList; } }

    private List<int> _roleUnlockLevelList = new List<int>();
    public List<int> m_roleUnlockLevelList { get { return _roleUnlockLevelList; } }

    /// <summary>
    /// 英雄初始技能列表: the same list as m_skillList.
    /// </summary>
    public List<int> m_roleSkillIdList { get { return _skillList; } }

    /// <summary>
    /// Hero levels at which the next step is a star-up instead of a level-up.
    /// </summary>
    private List<int> _upStarList = new List<int>();
    public List<int> m_upStarList { get { return _upStarList; } }

    /// <summary>
    /// Weapon used while the hero wears none.
    /// </summary>
    private int _weaponId;
    public int m_weaponId { get { return _weaponId; } }

    public SingleHeroInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _name = StrValue(record["name"]);
        _alias = StrValue(record["alias"]);
        _avatarId = StrValue(record["avatarId"]);
        _headId = StrValue(record["headId"]);
        _des = StrValue(record["des"]);
        // element codes are the Attr values (0 none ... 4 wind).
        _element = (Attr)InitValue(record["element"], 0);
        _elevel = record["elevel"].AsInt();
        _estar = record["estar"].AsInt();
        _hp = record["hp"].AsInt();
        _recommend = InitValue(record["recommend"], 0);
        string temp = StrValue(record["maxScore"], string.Empty);
        _maxScore = temp != string.Empty ? float.Parse(temp) : 0;
        temp = StrValue(record["maxGold"], string.Empty);
        _maxGold = temp != string.Empty ? float.Parse(temp) : 0;
        // Cost type codes are the CallCostType values: 0 none, 1 coin, 2 diamond, 3 call.
        _lockCostType = (CallCostType)InitValue(record["lockCostType"], 0);
        _lockCostValue = InitValue(record["lockCostValue"], 0);
        _unlockCostType = (CallCostType)InitValue(record["unlockCostType"], 0);
        _unlockCostValue = InitValue(record["unlockCostValue"], 0);
        // Unlock type codes are the HeroUnlockType values (-1 none, 0 default ... 9 beat boss).
        _unlockType = (HeroUnlockType)InitValue(record["unlockType"], -1);
        _unlockValue = StrValue(record["unlockValue"], string.Empty);

        // '|' lists, for example skillList "410001|410002|410003" with roleUnlockLevelList "1|5|10".
        _skillList.AddRange(ListValue(record["skillList"], str => int.Parse(str)));
        _roleUnlockLevelList.AddRange(ListValue(record["roleUnlockLevelList"], str => int.Parse(str)));
        _upStarList.AddRange(ListValue(record["upStarList"], str => int.Parse(str)));
        _weaponId = record["weaponId"].AsInt();
        return true;
    }
}
