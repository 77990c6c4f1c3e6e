/*
 * Maps function-unlock records to a battle mode and the level at which that mode unlocks, and lets
 * callers find a record by mode.
 */
using System.Collections;
using System.Collections.Generic;
using MyJson;

public class LibFuncUnlock : BaseInfoLib<SingleFuncUnlockInfo>
{
    public LibFuncUnlock()
    { }

    /// <summary>
    /// Returns the first record in list order whose mode equals type, or null when none matches;
    /// later records with the same mode are never returned.
    /// </summary>
    public SingleFuncUnlockInfo GetInfoByType(BattleModel type)
    {
        SingleFuncUnlockInfo info = null;
        foreach (SingleFuncUnlockInfo tmp in _singleInfoList)
        {
            if (type == tmp.m_type)
            {
                info = tmp;
                break;
            }
        }
        return info;
    }
}

public class SingleFuncUnlockInfo : BaseSingleInfo
{
    BattleModel _type;
    int _unlockLevel;

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        // Codes 1 to 4 select endless, boss, limit and power modes. Any other code leaves _type at
        // its default value.
        switch (record["funcationtype"].AsInt())
        {
            case 1:
                _type = BattleModel.BATTLE_ENDLESS;
                break;
            case 2:
                _type = BattleModel.BATTLE_BOSS;
                break;
            case 3:
                _type = BattleModel.BATTLE_LIMIT;
                break;
            case 4:
                _type = BattleModel.BATTLE_POWER;
                break;
        }
        _unlockLevel = record["unlocklevel"].AsInt();
        return true;
    }

    public BattleModel m_type { get { return _type; } }
    public int m_unlockLevel { get { return _unlockLevel; } }

}
