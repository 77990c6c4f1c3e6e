using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 专属技能效果: HeroInfo's bar of the hero's tool-heighten skills at the current level, each with
/// its icon, name, current value and the value one level up. Slots past the list are hidden.
/// </summary>
public class SkillBar : MonoBehaviour
{
    private const int SKILL_COUNT = 3;

    public GameObject[] m_goSkillList = new GameObject[SKILL_COUNT];
    public Transform[] m_ctIconList = new Transform[SKILL_COUNT];
    public Text[] m_tfNameList = new Text[SKILL_COUNT];
    public Text[] m_tfValueList = new Text[SKILL_COUNT];
    public Text[] m_tfNextValueList = new Text[SKILL_COUNT];

    /// <summary>
    /// nextList is null at the last level; its entries pair with curList by index. A value is the
    /// "value" field of the skill's first effect, shown as a percentage like the hero's buffs.
    /// </summary>
    public void InitView(List<int> curList, List<int> nextList)
    {
        for (int i = 0; i < SKILL_COUNT; i++)
        {
            if (i >= curList.Count)
            {
                m_goSkillList[i].SetActive(false);
                continue;
            }
            m_goSkillList[i].SetActive(true);

            SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(curList[i]);
            m_tfNameList[i].text = skillInfo.m_name;
            m_tfValueList[i].text = GetSkillValue(skillInfo) + "%";

            if (nextList != null && i < nextList.Count)
            {
                SingleSkillInfo nextInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(nextList[i]);
                m_tfNextValueList[i].text = GetSkillValue(nextInfo) + "%";
            }
            else
            {
                m_tfNextValueList[i].text = string.Empty;
            }

            GameTool.ClearParent(m_ctIconList[i]);
            GameTool.AddPrefab(skillInfo.m_icon, "Prefab/skill/", m_ctIconList[i]);
        }
    }

    private string GetSkillValue(SingleSkillInfo skillInfo)
    {
        SingleSkillEffectInfo effect = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);
        return GameTool.GetSkillEffectValue(effect, "value");
    }
}
