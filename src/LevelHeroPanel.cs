/*
 * Popup for a level point tied to a hero. ShowUI pulls a PointData out of the dictionary passed as
 * panel data, and InitView fills the level label, description, score bar, stars and reward list
 * from it and from the saved record for that level. Start plays the closing door and then opens
 * fightReadyPanel with the same data. Info builds a HeroInfoData for the restricted hero and opens
 * heroInfoPanel on top. Back, the back key and mask clicks all re-enable scrolling and destroy the
 * panel and its mask.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelHeroPanel : BasePanel
{
    #region 成员属性
    public List<GameObject> m_picList;
    public StarBar m_starBar;
    public ShowBar m_showBar;
    public ThreeStar m_3Star;
    public Text m_tfLevelNum;
    public Text m_tfDes;

    private PointData _pointData;
    #endregion

    #region 系统函数
    public override void Awake()
    {
        base.Awake();
        // These are set in Awake, ahead of ShowUI, and the back key runs the same close path as
        // the Back button.
        _needMask = true;
        _dgtBackKey = delegate ()
        {
            OnClickBtBack();
        };
        // Subscribes to the shared mask-click message; the matching Remove in OnDestroy stops a
        // destroyed panel from receiving it.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("screenMaskClick", HandleClickMask);// 遮罩
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Panel data must be a Dictionary<string, object> holding a PointData under "pointData". A
        // missing dictionary or key throws here, and a value of another type leaves _pointData
        // null.
        _pointData = (_data as Dictionary<string, object>)["pointData"] as PointData;
        InitView();
    }
    #endregion
    #region 自定义函数
    void InitView()
    {
    	// Only this restriction value swaps the two pictures; for any other value both keep the
    	// state they had in the prefab.
    	if(_pointData.m_restrict==100008)
    	{
                      m_picList[0].SetActive(false);
                      m_picList[1].SetActive(true);
                      
    	}
        m_tfLevelNum.text = "第 " + _pointData.m_levelName.ToString() + " 关";
        m_tfDes.text = _pointData.m_des;
        // A level with no saved record yet is shown with 0 score and 0 stars.
        DBSinglePoint curDBPoint = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetInfoByPointName(_pointData.m_levelName);
        float resScore;
        int resStar;
        if (curDBPoint == null)
        {
            resScore = 0;
            resStar = 0;
        }
        else
        {
            resScore = curDBPoint.m_curScore;
            resStar = curDBPoint.m_curStar;
        }
        m_starBar.InitView(resScore, _pointData.m_scoreList);
        m_3Star.ShowStar(resStar);
        // Reward icons are loaded from Prefab/material/ using the point's reward id and count
        // lists.
        m_showBar.Refresh(_pointData.m_remardResIdList, "Prefab/material/", 1, _pointData.m_rewardNumList,false,0.3f);
    }
    #endregion

    #region 按钮响应函数
    public void OnClickBtBack()
    {
        // Scrolling is turned back on before the panel and its mask are destroyed.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("levelHeroPanel");
        GameObject.Destroy(m_goMask);
    }

    public void OnClickBtStart()
    {
        // The mask is destroyed only inside the door callback, after fightReadyPanel has been
        // shown with the same _data this panel received.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor
            (
                BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
                "close",
                delegate ()
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel",
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
                    _data, null, true, true, string.Empty);
                    GameObject.Destroy(m_goMask);
                }
            );
    }

    /// <summary>
    /// Static, so it is shared by every instance and outlives this panel. Once OnClickBtInfo sets
    /// it, HandleClickMask returns without closing anything.
    /// </summary>
    public static bool _openedOtherMask = false;
    public void OnClickBtInfo()
    {
        _openedOtherMask = true;
        // The point's restriction value is used as the hero id, and level info is fetched for that
        // hero's current m_elevel.
        SingleHeroInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_pointData.m_restrict);
        SingleHeroLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel(info.m_id, info.m_elevel);
        string skill1Des = string.Empty;
        string skill2Des = string.Empty;

        string unlock_1 = string.Empty;
        string unlockDes_1 = string.Empty;

        string unlock_2 = string.Empty;
        string unlockDes_2 = string.Empty;

        List<int> skillList = info.m_skillList;
        List<int> roleUnlockLevelList = info.m_roleUnlockLevelList;
        int count = 0;
        // Skills with no config entry and talent skills are skipped; the first two remaining
        // skills fill slots 1 and 2, and any later ones are ignored. roleUnlockLevelList is read
        // with the same index i, so it must be at least as long as skillList. For example, skills
        // [talent, A, B, C] give slot 1 = A with unlock level list[1], and slot 2 = B with
        // list[2].
        for (int i = 0; i < skillList.Count; i++)
        {
            SingleSkillInfo sinfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList[i]);
            if (sinfo == null)
                continue;
            if (sinfo.m_type == SkillType.TalentSkill)
                continue;
            count++;
            if (count == 1)
            {
                unlock_1 = sinfo.m_name;
                unlockDes_1 = "LV." + roleUnlockLevelList[i] + "解锁";
                skill1Des = sinfo.m_desc;
            }
            else if (count == 2)
            {
                unlock_2 = sinfo.m_name;
                unlockDes_2 = "LV." + roleUnlockLevelList[i] + "解锁";
                skill2Des = sinfo.m_desc;
            }
        }

        HeroInfoData data = new HeroInfoData();
        data.m_heroInfo = info;
        data.m_heroLevelInfo = levelInfo;

        data.m_unlock_1 = unlock_1;
        data.m_unlockDes_1 = unlockDes_1;
        data.m_skill1Des = skill1Des;

        data.m_skill2Des = skill2Des;
        data.m_unlock_2 = unlock_2;
        data.m_unlockDes_2 = unlockDes_2;
        // Unlike the fightReadyPanel call, the flags here are false, and this panel is not
        // destroyed, so it stays open underneath.
        data.m_canSetScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroInfoPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
            data, null, false, false, string.Empty);
    }
    #endregion


    #region 遮罩响应
    public void HandleClickMask(object obj)
    {
        // While _openedOtherMask is set, mask clicks leave this panel open.
        if (_openedOtherMask)
            return;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("levelHeroPanel");
        GameObject.Destroy(m_goMask);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Unregisters the handler added in Awake.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("screenMaskClick", HandleClickMask);
    }
    #endregion
}
