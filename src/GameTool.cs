/*
 * Static helpers shared by the game's screens: they build resource load requests from the config
 * tables, toggle images and children, read skill effect values, set camera culling masks, and
 * check player data for currency, chapter, level and game-mode unlocks. Most read state through
 * the ConfigMgr, DataMgr and PlayerData singletons, so those must be loaded before the calls. The
 * mode-unlock checks also open a message box when the mode is locked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 游戏中的工具类
/// </summary>
public class GameTool {
    public GameTool() {
    }

    public static LoadRequest GetLoadRequest(string id, string url, string belong = null) {
        LoadRequest req = new LoadRequest(id, url, belong);
        return req;
    }

    /// <summary>
    /// 通过资源id获取加载请求
    /// </summary>
    public static LoadRequest GetLoadRequest(string id) {
        // Looks the id up in the resource config; the request takes the configured id and url and
        // no belong value.
        SingleResourceInfo info = ConfigMgr.GetInstance().m_configParse.libResourceInfo.GetInfoByResId(id);
        LoadRequest req = new LoadRequest(info.m_resId, info.m_url);
        return req;
    }

    /// <summary>
    /// 获取进入场景的加载请求列表
    /// </summary>
    public static List<LoadRequest> GetLoadRequestList(string sceneName, List<LoadRequest> reqList) {
        List<LoadRequest> ret = new List<LoadRequest>();
        // Scene preload entries come first, tagged with the scene name, then any caller requests
        // follow in their given order; a null reqList just yields the preload list.
        List<SingleResourceInfo> infoList = ConfigMgr.GetInstance().m_configParse.libResourceInfo.GetPreloadInfoListByBelong(sceneName);
        foreach (SingleResourceInfo info in infoList) {
            ret.Add(new LoadRequest(info.m_resId, info.m_url, sceneName));
        }

        if (reqList != null) {
            foreach (LoadRequest req in reqList) {
                ret.Add(req);
            }
        }

        return ret;
    }

    /// <summary>
    /// 获取进入场景的加载请求列表
    /// </summary>
    public static List<LoadRequest> GetLoadRequestList(string id, string url, List<LoadRequest> reqList) {
        // Adds to the caller's list in place and returns that same list, so reqList must not be
        // null.
        LoadRequest req = new LoadRequest(id, url);
        reqList.Add(req);

        return reqList;
    }

    /// <summary>
    /// 获取进入场景的加载请求列表
    /// </summary>
    public static List<LoadRequest> GetLoadRequestList(string sceneName) {
        List<LoadRequest> ret = new List<LoadRequest>();
        List<SingleResourceInfo> infoList = ConfigMgr.GetInstance().m_configParse.libResourceInfo.GetPreloadInfoListByBelong(sceneName);
        foreach (SingleResourceInfo info in infoList) {
            ret.Add(new LoadRequest(info.m_resId, info.m_url, sceneName));
        }
        return ret;
    }

    /// <summary>
    /// 清除父节点下的所有子节点
    /// </summary>  
    public static void ClearParent(Transform parent) {
        if (parent != null) {
            // Count is read once; Destroy is deferred to the end of the frame, so the children
            // keep their indices and GetChild(i) stays valid through the loop.
            int cCount = parent.childCount;
            for (int i = 0; i < cCount; i++) {
                MonoBehaviour.Destroy(parent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// 清除图片数据
    /// </summary>
    public static void ClearImage(Image img) {
        img.sprite = null;
        // Fully transparent white hides the image; ShowImage restores opaque white.
        img.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    public static void ShowImage(Image img, Sprite sp) {
        img.sprite = sp;
        img.color = Color.white;
    }

    /// <summary>
    /// 添加子物体
    /// </summary>
    public static void AddChild(GameObject go, Transform parent) {
        if (go != null) {
            // With worldPositionStays false, the object keeps its local position, rotation and
            // scale relative to the new parent.
            go.transform.SetParent(parent, false);
        }
    }

    /// <summary>
    /// 获取技能效果value的值
    /// </summary>
    /// <param name="info">技能效果信息</param>
    /// <param name="effectName">要获取的效果属性名</param>
    public static string GetSkillEffectValue(SingleSkillEffectInfo info, string effectName) {
        string valueStr = string.Empty;

        string str = info.m_value;
        // Splits m_value on commas into key:value pairs and returns the text after the colon of
        // the first pair containing effectName, or an empty string. Example: "atk:10,def:5" with
        // "def" gives "5".
        string[] strArr = str.Split(new char[] { ',' });
        foreach (string stt in strArr) {
            // This is a substring match, so "atk" also matches a pair "atkRate:3" if that pair
            // comes first; a pair without a colon returns the whole pair, since IndexOf gives -1
            // and Substring(0) follows.
            int sLocation = stt.IndexOf(effectName);
            if (sLocation >= 0) {
                int slocation2 = stt.IndexOf(":");
                valueStr = stt.Substring(slocation2 + 1);
                return valueStr;
            }
        }

        return valueStr;
    }

    /// <summary>
    /// 设置层
    /// </summary>
    /// <param name="layerName">对象的层别</param>
    public static void SetLayer(string layerName) {
        // Replaces the whole mask, so Camera.main renders only this one layer; layer 8 gives mask
        // 256.
        Camera.main.cullingMask = 1 << LayerMask.NameToLayer(layerName);
    }

    /// <summary>
    /// 设置层
    /// </summary>
    /// <param name="layerName1">对象的层别</param>
    /// <param name="layerName2">需要检测碰撞层别</param>
    public static void SetLayer(string layerName1, string layerName2) {
        // << binds tighter than |, so the mask holds the two layer bits together: layers 8 and 9
        // give 256 | 512 = 768.
        Camera.main.cullingMask = 1 << LayerMask.NameToLayer(layerName1) | 1 << LayerMask.NameToLayer(layerName2);
    }

    /// <summary>
    /// 根据属性类型获取属性资源id
    /// </summary>
    /// <returns>属性资源id</returns>
    /// <param name="type">属性类型</param>
    public static string GetElementResIdByType(Attr type) {
        string resId = string.Empty;

        // Any other Attr value returns string.Empty.
        switch (type) {
            case Attr.FIRE:

                resId = "e_fire";
                break;
            case Attr.RAY:

                resId = "e_thunder";
                break;
            case Attr.WATER:

                resId = "e_water";
                break;
            case Attr.WIND:

                resId = "e_wind";
                break;
        }

        return resId;
    }

    /// <summary>
    /// 获取颜色字符串
    /// </summary>
    /// <returns>The color string.</returns>
    /// <param name="curNum">Current number.</param>
    /// <param name="needNum">Need number.</param>
    /// <param name="gap">Gap.</param>
    public static string GetColorFormat(int curNum, int needNum, string gap = "/") {
        string ret = string.Empty;

        // curNum is lime when it meets the requirement, else red; GetColorFormat(3, 5) gives
        // "<color=red>3</color>/5".
        if (curNum >= needNum) {
            ret = "<color=lime>" + curNum + "</color>" + gap + needNum;
        } else if (curNum < needNum) {
            ret = "<color=red>" + curNum + "</color>" + gap + needNum;
        }

        return ret;
    }

    /// <summary>
    /// 判断体力是否足够
    /// </summary>
    /// <returns><c>true</c>, if power enough was ised, <c>false</c> otherwise.</returns>
    /// <param name="power">Power.</param>
    public static bool IsPowerEnough(int power) {
        // Equality counts as enough: a cost of 5 with m_power 5 returns true; the diamond and coin
        // checks below use the same rule.
        if (PlayerData.GetInstance().m_power < power) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 检测钻石是否足够
    /// </summary>
    /// <returns><c>true</c>, if diamond enough was ised, <c>false</c> otherwise.</returns>
    /// <param name="diamond">Diamond.</param>
    public static bool IsDiamondEnough(int diamond) {
        if (PlayerData.GetInstance().m_diamond < diamond) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 金币是否足够
    /// </summary>
    /// <returns><c>true</c>, if coin enough was ised, <c>false</c> otherwise.</returns>
    /// <param name="coin">Coin.</param>
    public static bool IsCoinEnough(int coin) {
        if (PlayerData.GetInstance().m_coin < coin) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 章节是否解锁
    /// </summary>
    /// <returns><c>true</c>, if chapter was unlocked, <c>false</c> otherwise.</returns>
    /// <param name="info">Info.</param>
    public static bool IsChapterUnlock(SingleChapterInfo info) {
        // The chapter unlocks on either enough total stars across all points or an entry for this
        // chapter id in m_unlockChapter.
        int starAll = DataMgr.GetInstance().m_dbPointLib.GetAllStar();

        if (info.m_unlockStar <= starAll || PlayerData.GetInstance().m_unlockChapter.IndexOf(info.m_id.ToString()) != -1) {
            return true;
        }

        return false;
    }

    public static bool IsUnlockChapterInString(SingleChapterInfo info) {
        // Checks only the explicit unlock entry and ignores stars.
        if (PlayerData.GetInstance().m_unlockChapter.IndexOf(info.m_id.ToString()) != -1) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 关卡是否通过
    /// </summary>
    /// <returns><c>true</c>, if level was passed, <c>false</c> otherwise.</returns>
    /// <param name="levelName">Level name.</param>
    public static bool IsLvelPass(int levelName) {
        // A level counts as passed when a record for it exists in the point library; no other
        // field is checked.
        DBSinglePoint info = DataMgr.GetInstance().m_dbPointLib.GetInfoByPointName(levelName);

        if (info == null) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// 当前选中英雄是否已经拥有,若未拥有弹出提示
    /// </summary>
    /// <returns><c>true</c> if this instance has own current fight hero; otherwise, <c>false</c>.</returns>
    public static bool HasOwnCurFightHero() {
        // Shows the prompt itself when the hero is not owned, so callers need not show their own.
        bool isOwnHero = DataMgr.GetInstance().m_dbHeroLib.hasOwnHero(PlayerData.GetInstance().m_curFightingHeroId);
        if (!isOwnHero) {
            MsgBox.Create("当前出战英雄还未拥有,请前往召唤", 45, MsgBtType.bt_sure, null);
        }

        return isOwnHero;
    }

    /// <summary>
    /// 魔王模式是否解锁
    /// </summary>
    /// <returns><c>true</c> if this instance is boss unlock; otherwise, <c>false</c>.</returns>
    public static bool IsBossUnlock() {
        // A stored 0 means locked and any non-zero value unlocked; a locked mode shows a box
        // naming the level from the function-unlock entry for BATTLE_BOSS.
        bool isUnlock = PlayerData.GetInstance().GetDataInt("unlockForBoss") == 0 ? false : true;
        if (!isUnlock) {
            //魔王模式解锁,需要通过第NN关           
            SingleFuncUnlockInfo pData = ConfigMgr.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_BOSS);
            MsgBox.Create("魔王模式解锁,需要通过第 " + pData.m_unlockLevel + " 关", 50, MsgBtType.bt_sure, null);

        }

        return isUnlock;
    }

    /// <summary>
    /// 限时、终结模式是否解锁
    /// </summary>
    /// <returns><c>true</c> if limit mode is unlocked; otherwise, <c>false</c>.</returns>
    public static bool IsLimitUnlock() {
        // Same pattern as IsBossUnlock, with the unlockForLimit key and the BATTLE_LIMIT entry.
        bool isUnlock = PlayerData.GetInstance().GetDataInt("unlockForLimit") == 0 ? false : true;
        if (!isUnlock) {
            SingleFuncUnlockInfo pData = ConfigMgr.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_LIMIT);
            MsgBox.Create("限时模式解锁,需要通过第 " + pData.m_unlockLevel + " 关", 50, MsgBtType.bt_sure, null);

        }
        return isUnlock;
    }
    /// <summary>
    /// 无尽模式是否解锁
    /// </summary>
    /// <returns><c>true</c> if endless mode is unlocked; otherwise, <c>false</c>.</returns>
    public static bool IsEndlessUnlock() {
        // Same pattern, with the unlockForEndless key and the BATTLE_ENDLESS entry.
        bool isUnlock = PlayerData.GetInstance().GetDataInt("unlockForEndless") == 0 ? false : true;
        if (!isUnlock) {
            SingleFuncUnlockInfo pData = ConfigMgr.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_ENDLESS);
            MsgBox.Create("无尽模式解锁,需要通过第 " + pData.m_unlockLevel + " 关", 50, MsgBtType.bt_sure, null);

        }

        return isUnlock;
    }

    /// <summary>
    /// 添加预制件到物体上
    /// </summary>
    public static void AddPrefab(string prefabName, string path, Transform parent, Action<GameObject> dgtSingleLoadFinish = null) {
        // The resource id is the prefab name, and the url is path and name joined with no
        // separator, so path has to end with its own separator.
        LoadRequest req = GameTool.GetLoadRequest(prefabName, path + prefabName);
        // Loading and parenting are left to UIMgr.ShowPreIcon, which receives the optional
        // callback.
        UIMgr.GetInstance().ShowPreIcon(req, parent, dgtSingleLoadFinish);
    }

    /// <summary>
    /// 获取关卡id
    /// </summary>
    /// <returns>The level identifier by name.</returns>
    /// <param name="name">Name.</param>
    public static int GetLevelIdByName(string name) {
        SingleLevelInfo info = ConfigMgr.GetInstance().m_configParse.libLevelInfo.GetInfoByName(name);
        // No null check here, so the name must exist in the level config.
        return info.m_id;
    }

    /// <summary>
    /// 添加字符串到相应的列表
    /// </summary>
    public static void AddStringToList(List<string> list, params string[] strArr) {
        // Appends in argument order and keeps duplicates.
        int strLength = strArr.Length;
        for (int i = 0; i < strLength; i++) {
            list.Add(strArr[i]);
        }
    }
}
