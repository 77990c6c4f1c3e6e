using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "heroInfoPanel": a hero's detail popup, opened with a HeroInfoData from the hero screen
/// (HeroInfo.OnClickBtInfo) and from the hero-restricted level popup (LevelHeroPanel.OnClickBtInfo):
/// name, level and stars of the given level row, the talent and the two skills with the level
/// that unlocks each. Closed by its button, the back key or a tap on its mask.
/// </summary>
public class HeroInfoPanel : BasePanel
{
    public Text m_tfName;
    public Text m_tfLevel;
    public StarPos m_starPos;
    public Text m_tfTalentDes;
    public Text m_tfUnlock1;
    public Text m_tfUnlockDes1;
    public Text m_tfSkillDes1;
    public Text m_tfUnlock2;
    public Text m_tfUnlockDes2;
    public Text m_tfSkillDes2;

    private HeroInfoData _heroData;

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        _heroData = _data as HeroInfoData;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("screenMaskClick", HandleClickMask);
        _dgtBackKey = OnClickBtClose;
        InitView();
    }

    private void InitView()
    {
        SingleHeroInfo heroInfo = _heroData.m_heroInfo;
        SingleHeroLevelInfo levelInfo = _heroData.m_heroLevelInfo;
        m_tfName.text = heroInfo.m_name;
        m_tfLevel.text = "LV." + levelInfo.m_level + "/" + heroInfo.m_elevel;
        m_starPos.SetNoStar(heroInfo.m_estar, 16, true, true);
        m_starPos.SetStar(levelInfo.m_star);

        m_tfTalentDes.text = _heroData.m_talentDes;
        m_tfUnlock1.text = _heroData.m_unlock_1;
        m_tfUnlockDes1.text = _heroData.m_unlockDes_1;
        m_tfSkillDes1.text = _heroData.m_skill1Des;
        m_tfUnlock2.text = _heroData.m_unlock_2;
        m_tfUnlockDes2.text = _heroData.m_unlockDes_2;
        m_tfSkillDes2.text = _heroData.m_skill2Des;
    }

    private void HandleClickMask(object obj)
    {
        OnClickBtClose();
    }

    public void OnClickBtClose()
    {
        PlayOutAct(OnDestroyCallBack);
    }

    /// <summary>
    /// Gives the mask back to the level popup underneath (LevelHeroPanel._openedOtherMask), and
    /// turns map scrolling back on only when the opener allowed it (m_canSetScroll).
    /// </summary>
    private void OnDestroyCallBack()
    {
        LevelHeroPanel._openedOtherMask = false;
        if (_heroData.m_canSetScroll)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("heroInfoPanel");
        Destroy(m_goMask);
    }

    /// <summary>
    /// The mask listener goes here rather than in the click handler, which runs while MSGCenter
    /// walks that listener list.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("screenMaskClick", HandleClickMask);
    }
}
