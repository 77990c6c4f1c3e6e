/*
 * Picks which price labels a gift picture shows from a numeric tag. Tags 1 and 2 show the white
 * price with its old price, tag 3 shows the black price, and any other tag hides all three; the
 * diamond price label is never touched.
 */
using UnityEngine;
using UnityEngine.UI;

//**模块名: GiftPicture
//**功  能: 礼包界面图
public class GiftPicture : MonoBehaviour
{
    public Text m_priceBlack;
    public Text m_priceWhite;
    public Text m_priceWhiteOld;
    public Text m_diamondPrice;

    public void InitView(int tag)
    {
        bool showWhite = false;
        bool showBlack = false;

        switch (tag)
        {
            case 1:
            case 2:
                showWhite = true;
                break;
            case 3:
                showBlack = true;
                break;
        }
        m_priceBlack.gameObject.SetActive(showBlack);
        m_priceWhite.gameObject.SetActive(showWhite);
        m_priceWhiteOld.gameObject.SetActive(showWhite);
    }
}
