/*
 * Fills the material shop. It filters the shop config down to material entries, then clones the
 * template bar once per entry in config order and initialises each clone with its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialContent : MonoBehaviour
{
    public ScrollRectSizeFit m_sizeFit;

    public MaterialItemBar m_itemBar;

    public void InitView()
    {
        m_sizeFit.Init();
        List<SingleShopInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.m_infoList;
        int infoCount = infoList.Count;
        List<SingleShopInfo> materialInfoList = new List<SingleShopInfo>();
        for(int i = 0; i < infoCount; i++)
        {
            if (infoList[i].m_type == ShopType.SHOP_MATERIAL)
            {
                materialInfoList.Add(infoList[i]);
            }
        }

        // The template is hidden before cloning, so each clone starts inactive and is switched on
        // one by one, and the template itself never shows as a row.
        m_itemBar.gameObject.SetActive(false);
        int count = materialInfoList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject gameObject = GameObject.Instantiate(m_itemBar.gameObject);
            MaterialItemBar itemBar = gameObject.GetComponent<MaterialItemBar>();
            m_sizeFit.AddItem(gameObject);
            gameObject.SetActive(true);
            itemBar.InitView(materialInfoList[i]);
        }
    }
}
