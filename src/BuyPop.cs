/*
 * Holds the popup's price and shows it; closing just posts a message.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗内购买弹窗：显示价格（钻石）；关闭时发 REMOVE_BUYPOP，BattleUITxt 隐藏弹窗并恢复时间。
/// </summary>
public class BuyPop : MonoBehaviour
{
    public Text price;

    private int priceNum;

    public int PriceNum
    {
        get { return priceNum; }
        set
        {
            // Only this setter updates the label, so it never lags the stored number.
            priceNum = value;
            price.text = priceNum.ToString();
        }
    }

    public void OnClickClose()
    {
        MSGCenter.GetInstance().RunListener("REMOVE_BUYPOP", null);
    }
}
