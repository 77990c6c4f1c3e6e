using System.Collections.Generic;

public class LibHeroInfo : BaseInfoLib<SingleHeroInfo>
{
    public LibHeroInfo()
    {

    }

    /// <summary>
    /// Every hero in table order, which is also the display order.
    /// </summary>
    public List<SingleHeroInfo> GetInfoList()
    {
        return _singleInfoList;
    }

    /// <summary>
    /// The first hero with that unlock type, or null.
    /// </summary>
    public SingleHeroInfo GetInfoByUnlockType(HeroUnlockType type)
    {
        foreach (SingleHeroInfo info in _singleInfoList)
        {
            if (info.m_unlockType == type)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Every hero with that unlock type, in table order.
    /// </summary>
    public List<SingleHeroInfo> GetInfoListByUnlockType(HeroUnlockType type)
    {
        List<SingleHeroInfo> list = new List<SingleHeroInfo>();
        foreach (SingleHeroInfo info in _singleInfoList)
        {
            if (info.m_unlockType == type)
            {
                list.Add(info);
            }
        }
        return list;
    }

    /// <summary>
    /// The first hero the player owns from the start.
    /// </summary>
    public SingleHeroInfo GetDefaultUnlockHeroInfo()
    {
        return GetInfoByUnlockType(HeroUnlockType.unlock_default);
    }

    /// <summary>
    /// Avatar ids of every hero in display order (the table order), parallel to GetInfoList.
    /// </summary>
    public List<string> GetHeroAvatarIdListWidthSort()
    {
        List<string> list = new List<string>();
        foreach (SingleHeroInfo info in _singleInfoList)
        {
            list.Add(info.m_avatarId);
        }
        return list;
    }

    /// <summary>
    /// The hero's avatar id, or an empty string for an unknown hero.
    /// </summary>
    public string GetAvatarIdById(int id)
    {
        SingleHeroInfo info = GetInfoByID(id);
        if (info == null)
        {
            return string.Empty;
        }
        return info.m_avatarId;
    }

    /// <summary>
    /// The hero's head icon id, or an empty string for an unknown hero.
    /// </summary>
    public string GetHeadIdById(int id)
    {
        SingleHeroInfo info = GetInfoByID(id);
        if (info == null)
        {
            return string.Empty;
        }
        return info.m_headId;
    }

    /// <summary>
    /// 被动技能名：the names of the hero's skills that are not its talent, in skill-list order.
    /// </summary>
    public List<string> GetBeiDongSkillNameList(int heroId)
    {
        List<string> list = new List<string>();
        SingleHeroInfo info = GetInfoByID(heroId);
        foreach (int skillId in info.m_skillList)
        {
            SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId);
            if (skillInfo != null && skillInfo.m_type != SkillType.TalentSkill)
            {
                list.Add(skillInfo.m_name);
            }
        }
        return list;
    }
}
