/*
 * Holds one star box reward record read from a JSON row: the chapter, the star count needed, a
 * list of reward types, and a map from reward key to amount. Init fills these fields and returns
 * false without setting any of them when the id node prints as "null".
 */
using System.Collections.Generic;

public class SingleStarBoxRewardInfo : BaseSingleInfo
{

    private int _chapterIndex;

    /// <summary>
    /// 章节号
    /// </summary>
    public int m_chapterIndex
    {
        get { return _chapterIndex; }
    }

    private int _starNum;

    /// <summary>
    /// 所需星级
    /// </summary>
    public int m_starNum
    {
        get { return _starNum; }
    }

    private List<StarBoxRewardType> _rewardTypeList = new List<StarBoxRewardType>();

    /// <summary>
    /// 奖励种类列表
    /// </summary>
    public List<StarBoxRewardType> m_rewardTypeList
    {
        get { return _rewardTypeList; }
    }

    private Dictionary<string, int> _rewardList = new Dictionary<string, int>();

    /// <summary>
    /// 奖励材料和数量
    /// </summary>
    public Dictionary<string, int> m_rewardList
    {
        get { return _rewardList; }
    }

    /// <summary>
    /// 初始化星级宝箱
    /// </summary>
    /// <param name="record"> 数据信息列表 </param>
    /// <returns> 是否初始化成功 </returns>
    public override bool Init(IDictionary<string, MyJson.IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
        {
            return false;
        }
        _id = record["id"].AsInt();
        _chapterIndex = record["chapter"].AsInt();
        _starNum = record["starnumber"].AsInt();
        // rewardstype is a list of integers separated by '|'; "0|2" gives coin then material, and
        // int.Parse throws on a piece that is not a number.
        string temp = StrValue(record["rewardstype"]);
        if (temp != string.Empty)
        {
            string[] types = temp.Split('|');
            foreach (string type in types)
            {
                int typeByInt = int.Parse(type);
                // Any number other than 0, 1 or 2 falls back to coin.
                StarBoxRewardType typeByEnum = StarBoxRewardType.coin;
                switch (typeByInt)
                {
                    case 0:
                        typeByEnum = StarBoxRewardType.coin;
                        break;
                    case 1:
                        typeByEnum = StarBoxRewardType.diamond;
                        break;
                    case 2:
                        typeByEnum = StarBoxRewardType.material;
                        break;
                }
                _rewardTypeList.Add(typeByEnum);
            }
        }
        temp = StrValue(record["rewards"]);
        if (temp != string.Empty)
        {
            // rewards holds key:amount pairs separated by '|', so "x:3|y:5" maps x to 3 and y to
            // 5. A repeated key makes Dictionary.Add throw, and a piece without ':' throws
            // IndexOutOfRangeException.
            string[] rewards = temp.Split('|');
            foreach (string reward in rewards)
            {
                string[] reward_content = reward.Split(':');
                _rewardList.Add(reward_content[0], int.Parse(reward_content[1]));
            }
        }
        return true;
    }
}
