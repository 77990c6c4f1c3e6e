/*
 * Looks up gift records by reward type and chooses which gift to show on quit.
 */
using System.Collections.Generic;
using MyJson;
using UnityEngine;

public class LibGiftInfo : BaseInfoLib<SingleGiftInfo>
{
  public List<SingleGiftInfo> m_infoList{ get { return _singleInfoList; } }
    public LibGiftInfo()
    {

    }

  /// <summary>
  /// Matches only gifts with exactly one reward type, and that type must equal type. Gifts that
  /// bundle several types are skipped, and null means no match.
  /// </summary>
  public SingleGiftInfo GetInfoByType(GiftRewardType type)
  {
    SingleGiftInfo info = null;
    foreach (SingleGiftInfo tmpInfo in _singleInfoList)
    {
      if (tmpInfo.m_rewardTypeList.Count == 1 && tmpInfo.m_rewardTypeList[0] == type)
      {
        info = tmpInfo;
        break;
      }
    }

    return info;
  }

  public SingleGiftInfo GetQuitShowInfo()
  {
    SingleGiftInfo info = null;
    // An active time-limited gift takes precedence: the id of the first active database entry is
    // resolved through the global config's gift library. Otherwise the loop below has no break, so
    // the last gift flagged m_isQuitShow wins, or null when none is flagged.
    if (BaseAllSceneSingleton<GiftMgr>.GetInstance().IsTimeLimitedGiftActived())
    {
      List<DBSingleGift> listDbGift = BaseAllSceneSingleton<GiftMgr>.GetInstance().GetActiveTimeLimitedGiftDBList();
      if (listDbGift != null)
      {
        return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(listDbGift[0].m_id);
      }
    }

    for (int i = 0, count = _singleInfoList.Count; i < count; i++)
    {
      if (_singleInfoList[i].m_isQuitShow)
      {
        info = _singleInfoList[i];
      }
    }

    return info;
  }
}
