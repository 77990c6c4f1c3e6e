/*
 * Redeem-code panel. The exchange button sends the typed code to the SDK. The "USE_CDKEY" reply is
 * subscribed only while the panel is enabled. A reply equal to the text "null" shows an
 * invalid-code tip; any other reply opens a reward box with the returned gift string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public struct RedeemCodeData
{
    public List<int> rewardType;
    public List<int> rewardId;
    public List<int> rewardNumber;
    public RedeemCodeData(List<int> typeList, List<int> idList, List<int> numList)
    {
        rewardType = typeList;
        rewardId = idList;
        rewardNumber = numList;
    }
}
public class RedeemCode : MonoBehaviour
{
    public InputField m_tfCode;
    public Image m_imgPic;
    public MyButton m_btGet;
    private void OnEnable()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("USE_CDKEY", isCDKEYSucceed);
    }
    private void OnDisable()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("USE_CDKEY", isCDKEYSucceed);
    }
    private void isCDKEYSucceed(object data)
    {
        // The reply payload must be a string, or this cast throws.
        string gift = (string)data;

        if (gift == "null")
        {
            FlyTip.Create("无效的兑换码！");
        }
        else
        {
            RewardBox.Create(RewardType.REDEEM_CODE, null, data: gift, title: "兑换成功");
        }
    }

    public void InitView()
    {

    }


    public void OnClickBtExchange()
    {
        SDKManager.GetSDKManager().GiftContent(m_tfCode.text);
    }

    public void OnClickBtGet()
    {

    }
}
