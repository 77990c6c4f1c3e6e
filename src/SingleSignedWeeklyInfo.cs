/*
 * Holds one day of the seven-day sign-in: the reward's type, id and number, plus a special flag
 * and an icon for special rewards. Init reads these from a config row.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 七日签到的一天：奖励类型/ID/数量，特殊奖励另有图标。
/// </summary>
public class SingleSignedWeeklyInfo : BaseSingleInfo
{
    private SignRewardType _type;
    public SignRewardType m_type { get { return _type; } }

    private int _typeId;
    public int m_typeId { get { return _typeId; } }

    private int _number;
    public int m_number { get { return _number; } }

    private bool _isSpecial;
    public bool m_isSpecial { get { return _isSpecial; } }

    /// <summary>
    /// Icon under Prefab/signWeekly/ for a special reward.
    /// </summary>
    private string _icon;
    public string m_icon { get { return _icon; } }

    public SingleSignedWeeklyInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // The type code is cast to SignRewardType without a range check.
        _type = (SignRewardType)record["type"].AsInt();
        _typeId = InitValue(record["typeId"], 0);
        _number = record["number"].AsInt();
        // isSpecial is 1 for a special reward, 0 otherwise.
        _isSpecial = InitValue(record["isSpecial"], 0) == 1;
        // The icon defaults to an empty string rather than null, so ordinary rewards can leave the
        // cell blank.
        _icon = StrValue(record["icon"], string.Empty);
        return true;
    }
}
