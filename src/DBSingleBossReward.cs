/*
 * Holds one bossReward row and maps its stored isGet integer to RewardState and back, writing each
 * assignment to the table.
 */
using System.Collections.Generic;

public class DBSingleBossReward
{
    private int _id;
    private int _rewardId;
    private int _isGet;

    public DBSingleBossReward(List<string> row)
    {
        _id = int.Parse(row[0]);

        _rewardId = int.Parse(row[1]);

        _isGet = int.Parse(row[2]);
    }

    public int m_rewardId
    {
        get { return _rewardId; }
    }

    public RewardState m_isGet
    {
        get
        {
            // 0 is UnGet, 1 is Have, and any other value, such as 2, is Getted.
            if (_isGet == 0)
            {
                return RewardState.UnGet;
            }
            else if (_isGet == 1)
            {
                return RewardState.Have;
            }
            else
                return RewardState.Getted;
        }

        set
        {
            if (value == RewardState.UnGet)
            {
                _isGet = 0;
            }
            else if (value == RewardState.Have)
            {
                _isGet = 1;
            }
            else
            {
                _isGet = 2;
            }
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            // The update is keyed by rewardId, not _id, so every row with that rewardId gets the
            // new value.
            db.SQLUpdateInto("bossReward", new string[] { "isGet" }, new string[] { _isGet.ToString() }, "rewardId", _rewardId.ToString());
        }
    }
}
