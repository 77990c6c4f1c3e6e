/*
 * Builds the gift shop list from clones of one template bar inside a scroll size fitter. It first
 * adds one bar for each time-limited gift the player holds and keeps it under its gift id, then
 * adds one bar for each configured gift flagged for shop display. While the component is enabled,
 * it listens for the limited-gift purchase message and destroys the tracked bar for the bought id.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftContent : MonoBehaviour
{
    public ScrollRectSizeFit m_sizeFit;
    public GiftBar m_giftBar;
    /// <summary>
    /// Maps a gift config id to its bar. It is created only when the player holds at least one
    /// limited gift.
    /// </summary>
    private Dictionary<int, GiftBar> limitedGiftDic;

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so the handler runs only while the list is active.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("buyTimeLimitedGiftSucceed", RemoveLimitedGiftBarById);
    }

    void OnDisable()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("buyTimeLimitedGiftSucceed", RemoveLimitedGiftBarById);
    }

    public void InitView()
    {
        m_sizeFit.Init();
        m_giftBar.gameObject.SetActive(false);
        var limitedGiftList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbGiftLib.m_infoList;
        var len = limitedGiftList.Count;
        if (len > 0)
        {
            limitedGiftDic = new Dictionary<int, GiftBar>();
        }
        for (var i = 0; i < len; i++)
        {
            var limitedGift = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(limitedGiftList[i].m_id);
            var giftBar = AddBar(limitedGift);
            // Dictionary.Add throws on a repeated key, so limited gift ids in the player's list
            // must be unique.
            limitedGiftDic.Add(limitedGift.m_id, giftBar);
        }
        var giftList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.m_infoList;
        len = giftList.Count;
        for (var i = 0; i < len; i++)
        {
            if (giftList[i].m_isShopShow)
                AddBar(giftList[i]);
        }
    }

    private void RemoveLimitedGiftBarById(object data)
    {
        int id = (int)data;
        GiftBar giftBar;
        // An id with no tracked bar is ignored.
        if (limitedGiftDic.TryGetValue(id, out giftBar))
        {
            Destroy(giftBar.gameObject);
            limitedGiftDic.Remove(id);
        }
    }

    /// <summary>
    /// Clones the hidden template, hands it to the size fitter, switches it on, then fills it from
    /// the config entry.
    /// </summary>
    private GiftBar AddBar(SingleGiftInfo info)
    {
        var go = Instantiate(m_giftBar.gameObject);
        var giftBar = go.GetComponent<GiftBar>();
        m_sizeFit.AddItem(go);
        go.SetActive(true);
        giftBar.InitView(info);
        return giftBar;
    }
}
