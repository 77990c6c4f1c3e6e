/*
 * Pairs a reward type with the info object that describes the reward.
 */
using UnityEngine;
using ALDERO;

public struct RewardData
{
    public RewardType _type;
    public BaseSingleInfo _info;

    public RewardData(RewardType type,BaseSingleInfo info)
    {
        _type = type;
        _info = info;
    }
    
}
