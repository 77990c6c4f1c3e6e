/*
 * Fills the stamina shop with one cloned row per power entry in the shop config, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerContent : MonoBehaviour
{
    public ScrollRectSizeFit m_sizeFit;

    public PowerBar m_powerBar;

    public void InitView()
    {
        m_sizeFit.Init();
        m_powerBar.gameObject.SetActive(false);
        List<SingleShopInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.m_powerInfoList;
        int len = infoList.Count;
        for (int i = 0; i < len; i++)
        {
            GameObject gameObject = GameObject.Instantiate(m_powerBar.gameObject);
            PowerBar powerBar = gameObject.GetComponent<PowerBar>();
            m_sizeFit.AddItem(gameObject);
            gameObject.SetActive(true);
            // Only the final entry gets isLast true; for example, with four entries only index 3
            // does.
            if (i == len - 1)
                powerBar.InitView(infoList[i], true);
            else
                powerBar.InitView(infoList[i], false);
        }
    }
}
