/*
 * One day cell of the monthly sign-in calendar. InitView stores the day's reward config and the
 * player's sign record, picks an icon prefab folder by reward type and shows either the signed or
 * the unsigned marker. The panel then restyles the cell through ChangeBG and ChangeBtm. Signed
 * marks the record, swaps the markers and broadcasts the day's config id so a listener can grant
 * the reward. m_info and m_db let the panel read both back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignedMonthlyGrid : MonoBehaviour
{
    public Transform m_icon;
    public Text m_txNum;
    public Text m_txDay;
    public Image m_imgBG;
    public Image m_imgBottom;
    public Image m_imgUnsigned;
    public Image m_imgGet;

    private SingleSignedMonthlyInfo _info;
    private DBSingleSign _db;

    /// <summary>
    /// Frame and bottom sprite names. The int overloads index these arrays, so the panel's indexBG
    /// values 0 to 2 and indexBtm values 0 to 4 must stay within their lengths.
    /// </summary>
    private string[] bgName = new string[] { "sign_itemframe", "sign_itemframe2", "sign_itemframe3" };
    private string[] btmName = new string[] { "sign_frametip1", "sign_frametip2", "sign_frametip3", "sign_frametip4", "sign_frametip5" };

    public void InitView(SingleSignedMonthlyInfo info, DBSingleSign db)
    {
        _info = info;
        _db = db;

        m_txNum.text = "x" + info.m_number.ToString();
        m_txDay.text = info.m_day.ToString();

        BaseSingleInfo singleInfo = null;
        string itemName = null;
        string prefabName = null;
        // Diamond and gold use fixed common icons. The other types look up their own config by
        // m_typeId and build the prefab path from a resource field of that entry.
        switch (info.m_type)
        {
            case SignRewardType.DIAMOND:
                itemName = "diamond";
                prefabName = "Prefab/com/" + itemName;
                break;
            case SignRewardType.GOLD:
                itemName = "coin";
                prefabName = "Prefab/com/" + itemName;
                break;
            case SignRewardType.WEAPON:
                singleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(info.m_typeId);
                itemName = ((SingleWeaponInfo)singleInfo).m_resId.ToString();
                prefabName = "Prefab/weapon/" + itemName;
                // Weapon prefabs are shown at one fifth of the icon's current scale.
                m_icon.localScale /= 5;
                break;
            case SignRewardType.MATERIAL:
                singleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_typeId);
                itemName = ((SingleItemInfo)singleInfo).m_icon.ToString();
                prefabName = "Prefab/material/" + itemName;
                break;
            case SignRewardType.HERO:
                singleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(info.m_typeId);
                itemName = ((SingleHeroInfo)singleInfo).m_headId.ToString();
                prefabName = "Prefab/head/" + itemName;
                break;
            case SignRewardType.TOOL:
                singleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(info.m_typeId);
                itemName = ((SingleToolInfo)singleInfo).m_icon.ToString();
                prefabName = "Prefab/skill/" + itemName;
                break;
            default:
                break;
        }
        // Both names stay null when the reward type matches no case.
        LoadRequest request = GameTool.GetLoadRequest(itemName, prefabName);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(request, m_icon);

        // The two markers are mutually exclusive and follow the stored flag.
        m_imgUnsigned.gameObject.SetActive(!db.m_isSigned);
        m_imgGet.gameObject.SetActive(db.m_isSigned);
    }

    public void ChangeBG(int index)
    {
        ChangeBG(bgName[index]);
    }

    public void ChangeBG(string fileName)
    {
    }

    public void ChangeBtm(int index)
    {
        ChangeBtm(btmName[index]);
    }

    public void ChangeBtm(string fileName)
    {
    }

    public void Signed()
    {
        m_imgUnsigned.gameObject.SetActive(false);
        m_imgGet.gameObject.SetActive(true);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        // The flag is set between OpenDB and CloseDB, like the other record changes in these
        // files.
        _db.m_isSigned = true;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        // Carries the monthly config id, not the day number, to the listener.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("signedMonthlyReward", _info.m_id);
    }

    public SingleSignedMonthlyInfo m_info
    {
        get
        {
            return _info;
        }
    }

    public DBSingleSign m_db
    {
        get
        {
            return _db;
        }
    }
}
