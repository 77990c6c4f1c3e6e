using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 结算翻牌：关卡结束时抽到的卡组，七张牌背面朝上，玩家翻开一张，得到那张牌的奖励。
/// SetData deals the group's cards face down in random order; OnClickCard(i) turns card i, grants
/// it and ends the offer with BATTLE_END_REWARD_OVER (EndReward.SourceReward). A card's CardType
/// uses the gift reward codes (GiftRewardType): 1 tool, 2 weapon, 3 material, 4 diamond, 5 gold,
/// 7 power; TypeId is the tool, weapon or material id and Num the amount.
/// </summary>
public class CardGroupPanel : MonoBehaviour
{
    /// <summary>
    /// One label per card: "?" while face down, the amount once turned.
    /// </summary>
    public Text[] cardNums = new Text[7];

    private List<SingleCardInfo.OneCardInfo> cards = new List<SingleCardInfo.OneCardInfo>();
    private bool picked;

    public void SetData(List<SingleCardInfo.OneCardInfo> data)
    {
        cards = new List<SingleCardInfo.OneCardInfo>(data);
        for (int i = cards.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            SingleCardInfo.OneCardInfo tmp = cards[i];
            cards[i] = cards[j];
            cards[j] = tmp;
        }
        picked = false;
        for (int i = 0; i < cardNums.Length; i++)
        {
            cardNums[i].text = "?";
        }
    }

    public void OnClickCard(int index)
    {
        if (picked || index < 0 || index >= cards.Count)
        {
            return;
        }
        picked = true;
        SingleCardInfo.OneCardInfo card = cards[index];
        if (index < cardNums.Length)
        {
            cardNums[index].text = "x" + card.Num;
        }
        Grant(card);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER", EndReward.SourceReward);
        gameObject.SetActive(false);
    }

    private void Grant(SingleCardInfo.OneCardInfo card)
    {
        PlayerData pd = BaseAllSceneSingleton<PlayerData>.GetInstance();
        switch ((GiftRewardType)card.CardType)
        {
            case GiftRewardType.GOLD:
                pd.m_coin += card.Num;
                break;
            case GiftRewardType.DIAMOND:
                pd.m_diamond += card.Num;
                break;
            case GiftRewardType.POWER:
                pd.m_power += card.Num;
                break;
            case GiftRewardType.MATERIAL:
                pd.AddMateralToDB(card.TypeId, card.Num);
                break;
            case GiftRewardType.WEAPON:
                pd.AddWeaponToDB(card.TypeId);
                break;
            case GiftRewardType.TOOL:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.UpdateToolNum(card.TypeId, card.Num);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
                break;
        }
    }
}
