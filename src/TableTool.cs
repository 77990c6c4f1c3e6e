using System.Collections.Generic;

/// <summary>
/// 表格工具类
/// </summary>
public class TableTool {
    /// <summary>
    /// 根据id换取当前擅长开启的天赋技能的信息
    /// </summary>
    /// <returns>The skill info for tanlent.</returns>
    /// <param name="idList">Identifier list.</param>
    public static SingleSkillInfo GetSkillInfoForTanlent(List<int> idList) {
        // Stays null when the list is empty or holds no talent skill.
        SingleSkillInfo ret = null;

        foreach (int id in idList) {
            SingleSkillInfo info = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(id);
            if (info.m_type == SkillType.TalentSkill) {
                // There is no break, so the last talent skill in idList wins.
                ret = info;
            }
        }

        return ret;
    }

    /// <summary>
    /// 根据id换取当前擅长开启的技能的信息
    /// </summary>
    /// <returns>The skill info list for native skills.</returns>
    /// <param name="idList">Identifier list.</param>
    public static List<SingleSkillInfo> GetSkillInfoListForBeidong(List<int> idList) {
        // All native skills are kept, in idList order. The result is empty when none match.
        List<SingleSkillInfo> ret = new List<SingleSkillInfo>();

        foreach (int id in idList) {
            SingleSkillInfo info = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(id);
            if (info.m_type == SkillType.NativeSkill) {
                ret.Add(info);
            }
        }

        return ret;
    }
}
