/// <summary>
/// Data holder pairing a hero's config and level records with display strings for talent, up to two
/// unlock conditions and two skills.
/// </summary>
public class HeroInfoData
{
    public SingleHeroInfo m_heroInfo;
    public SingleHeroLevelInfo m_heroLevelInfo;
    public string m_talentDes;

    public string m_unlock_1;  // 第1个条件，可能不存在
    public string m_unlockDes_1; // 第1个条件描述，可能不存在
    public string m_unlock_2;
    public string m_unlockDes_2;
    public string m_skill1Des;
    public string m_skill2Des;

    public bool m_canSetScroll = true; //  是否 设置内部卷轴
}
