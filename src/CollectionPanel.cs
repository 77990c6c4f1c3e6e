/*
 * Shows a browsable grid of every configured weapon and a detail view for one weapon. ShowUI turns
 * the weapon config list into grid data for m_bar. It opens the scene door only when the pending
 * scene is Main or WeaponSelect. RefreshView looks up the weapon's skill, its level info and the
 * skill's first effect, fills the name, level, stars and up to four stat rows, then reloads the
 * weapon, element and skill icons. The back and collect handlers close the door, swap panels in
 * the close callback, then reopen the door.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionPanel : BasePanel {
    public CGridBar m_bar;
    public StarPos m_starPos;
    public Transform m_ctWeapon;
    public Transform m_ctElement;
    public Transform m_ctSkill;
    public Text m_tfWeaponName;
    public Text m_tfLevel;
    public Text m_tfWeaponDes;
    public Text m_tfSkillName;
    public Text m_tfSkillDes;
    public Text m_tfName1;
    public Text m_tfName2;
    public Text m_tfName3;
    public Text m_tfName4;
    public Text m_tfValue1;
    public Text m_tfValue2;
    public Text m_tfValue3;
    public Text m_tfValue4;

    override public void ShowUI() {
        base.ShowUI();
        InitView();

        // The back key calls the same handler as the back button, so it follows the same
        // next-scene rules.
        _dgtBackKey = () => {
            OnClickBtBack();
        };

        if (SceneMgr.GetInstance().m_nextScene == "Main" || SceneMgr.GetInstance().m_nextScene == "WeaponSelect") {
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open");
        }
    }

    void InitView() {
        List<SingleWeaponInfo> infoList = ConfigMgr.GetInstance().m_configParse.libWeaponInfo.m_infoList;
        List<CGridData> gridDataList = new List<CGridData>();

        // Makes one grid entry per weapon config entry, in config order; an empty config gives an
        // empty grid.
        foreach (SingleWeaponInfo info in infoList) {
            CGridData data = new CGridData();
            data.m_eStar = info.m_eStar;
            data.m_level = info.m_eLevel;
            data.m_sStar = info.m_sStar;
            data.m_weaponId = info.m_id;
            gridDataList.Add(data);
        }

        m_bar.InitView(gridDataList);
    }

    public void RefreshView(SingleWeaponInfo info) {
        SingleSkillInfo skill = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(info.m_skillId);
        SingleWeaponLevelInfo levelInfo = ConfigMgr.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(info.m_id, info.m_eLevel);
        // Needs the skill to have at least one effect id, because only m_effects[0] is read and it
        // feeds stat rows 3 and 4.
        SingleSkillEffectInfo effect = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skill.m_effects[0]);

        m_tfWeaponName.text = info.m_name;
        m_tfLevel.text = "Lv." + info.m_eLevel + "/" + info.m_eLevel;
        m_tfWeaponDes.text = info.m_des;
        m_tfSkillName.text = skill.m_name;
        m_tfSkillDes.text = skill.m_desc;
        m_starPos.SetNoStar(info.m_eStar,16);
        m_starPos.SetStar(info.m_eStar);

        // All eight stat texts are blanked first, so rows this weapon does not use keep no values
        // from the weapon shown before.
        m_tfName1.text = string.Empty; m_tfName2.text = string.Empty;
        m_tfName3.text = string.Empty; m_tfName4.text = string.Empty;
        m_tfValue1.text = string.Empty; m_tfValue2.text = string.Empty;
        m_tfValue3.text = string.Empty; m_tfValue4.text = string.Empty;

        // Without level info, the skill-name text gets a message and the method returns before the
        // stats and icons, so the icon containers keep whatever they showed last.
        if(levelInfo == null) {
            m_tfSkillName.text = "升级配表无该武器最大等级时的信息";
            return;
        }

        m_tfName1.text = "暴击几率";
        // The value is rounded to two decimals and gets a "%" suffix, so 7.456 shows as "7.46%".
        m_tfValue1.text = System.Math.Round(levelInfo.m_criRatio, 2) + "%";
        m_tfName2.text = "得分加成";
        m_tfValue2.text = System.Math.Round(levelInfo.m_scrBuff, 2) + "%";

        string bullectNum = GameTool.GetSkillEffectValue(effect, "bulletNum");
        string bulletAtcTakt = GameTool.GetSkillEffectValue(effect, "bulletAtcTakt");
        // An effect time of -1 counts as no duration; the check compares the string form with
        // "-1".
        string duration = effect.m_time.ToString();

        // Rows 3 and 4 take the first two available values, in this order: bullet count, attack
        // interval, duration. With no bullet count, an interval of "0.5" and a time of 3, row 3
        // shows the interval and row 4 the duration. With only a time of 3, row 3 shows the
        // duration and row 4 stays blank.
        if (bullectNum != string.Empty) {
            // The bullet-count label depends on the skill element: fire and water each get their
            // own wording, and every other element gets the generic bullet label.
            switch (skill.m_element) {
                case Attr.FIRE: m_tfName3.text = "火球个数";break;
                case Attr.WATER:m_tfName3.text = "冰锥个数";break;
                default: m_tfName3.text = "子弹个数";break;
            }
            m_tfValue3.text = bullectNum;

            if (bulletAtcTakt != string.Empty) {
                m_tfName4.text = "间隔时间";
                m_tfValue4.text = bulletAtcTakt;
            } else if (duration != "-1") {
                m_tfName4.text = "持续时间";
                m_tfValue4.text = duration;
            }
        } else if (bulletAtcTakt != string.Empty) {
            m_tfName3.text = "间隔时间";
            m_tfValue3.text = bulletAtcTakt;

            if (duration != "-1") {
                m_tfName4.text = "持续时间";
                m_tfValue4.text = duration;
            }
        } else if (duration != "-1") {
            m_tfName3.text = "持续时间";
            m_tfValue3.text = duration;
        } 

        // The three containers are cleared before loading, so new icons do not stack on the old
        // ones.
        GameTool.ClearParent(m_ctElement);
        GameTool.ClearParent(m_ctSkill);
        GameTool.ClearParent(m_ctWeapon);

        // Each icon request uses the resource id as its key and a folder-prefixed prefab path.
        LoadRequest request = new LoadRequest(info.m_resId, "Prefab/weapon/" + info.m_resId);
        UIMgr.GetInstance().ShowPreIcon(request, m_ctWeapon);

        string elementResId = GameTool.GetElementResIdByType(info.m_element);
        LoadRequest elementRequest = new LoadRequest(elementResId, "Prefab/element/" + elementResId);
        UIMgr.GetInstance().ShowPreIcon(elementRequest, m_ctElement);

        LoadRequest skillRequst = new LoadRequest(skill.m_icon, "Prefab/skill/" + skill.m_icon);
        UIMgr.GetInstance().ShowPreIcon(skillRequst, m_ctSkill);
    }

    public void OnClickBtBack() {
        // Only Main and WeaponSelect have a handler, so any other next-scene value makes back do
        // nothing. The Main branch also turns player scrolling back on.
        if (SceneMgr.GetInstance().m_nextScene == "Main") {
            PlayerData.GetInstance().m_canScroll = true;

            // The door closes first, this panel is destroyed in the close callback, and then the
            // door reopens with a 0.1f argument.
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () => {
                UIMgr.GetInstance().DestroyPanel("collectionPanel");
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        } else if (SceneMgr.GetInstance().m_nextScene == "WeaponSelect") {
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () => {
                UIMgr.GetInstance().DestroyPanel("collectionPanel");
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        }
    }

    public void OnClickBtCollect() {
        // With no previous panel, the door closes and luckyBoxPanel opens under the current scene,
        // and the door reopens once that panel is shown; this panel is not destroyed in that
        // branch. With a previous panel it destroys itself and reopens the door, as back does.
        if (!PanelMgr.GetInstance().m_havePrePanel) {
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () => {
                UIMgr.GetInstance().ShowPanel("luckyBoxPanel", SceneMgr.GetInstance().m_goCurScene.transform, null, () => {
                    UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
                });
            });
        } else {
            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () => {
                UIMgr.GetInstance().DestroyPanel("collectionPanel");
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        }
    }
}
