/*
 * A row for one tool. InitView loads the tool's icon and fills its name, its description and the
 * owned count from the tool database. RefreshNum adds one to the shown count and BuyItem adds one
 * to the stored count. When isLast is set, the icon-loaded callback broadcasts canShowPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBar : BaseItemBar
{

    public Transform m_ctIcon;
    public Image m_byIcon;
    public Text m_tfNum;
    public Text m_tfname;
    public Text m_tfDes;
    public Text m_tfPrice;
    public GameObject m_goFree;
    SingleToolInfo _info;
    /// <summary>
    /// Mirror of the number on screen, so RefreshNum can keep adding to it without reading the
    /// database.
    /// </summary>
    private int _curNum;
    void Awake()
    {
        m_goFree.SetActive(false);
    }
    public void InitView(SingleToolInfo info, bool isLast = false)
    {
        _info = info;
        //加载道具图片
        LoadRequest request = GameTool.GetLoadRequest(info.m_icon, "Prefab/skill/" + info.m_icon);
        // The callback runs once the icon has loaded; ItemContent passes isLast only for its final
        // row, so canShowPanel is sent once per list.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(request, m_ctIcon, () =>
        {
            //拿到图片之后进行显示
            if (isLast)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("canShowPanel", null);

            }
        },1f);
        DBSingleTool v_db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(info.m_id);
        // No database record means none owned, so the row shows x0.
        if (v_db == null)
        {
            _curNum = 0;
            m_tfNum.text ="x"+ 0;

        }
        else
        {  
            m_tfNum.text = "x" + v_db.m_num;
            _curNum = v_db.m_num;
        }

        m_tfDes.text = info.m_des;
        m_tfname.text = info.m_name;
    }
    /// <summary>
    /// 购入道具
    /// </summary>
    public void OnClickBtBuy()
    {
        int v_coin = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("coin");
    }
    /// <summary>
    /// 数量加1
    /// </summary>
    public void RefreshNum()
    {
        // Changes only the display and the cache; the stored count changes separately through
        // BuyItem.
        m_tfNum.text= "x"+(_curNum+1);
        _curNum++;
    }
    /// <summary>
    /// 刷新玩家对应道具库
    /// </summary>
    public void BuyItem()
    {
        int v_id = _info.m_id;
        // The database is opened for this single +1 update and closed right after it.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.UpdateToolNum(v_id, 1);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

}
