/*
 * Shows a hero offered for purchase and handles the purchase. ShowUI expects _data to be a
 * HeroItem and takes the hero config and talent skill from it; InitView fills the texts and stars,
 * picks the cost icon and loads the avatar. Buying checks the balance of the cost currency,
 * deducts the cost, logs an analytics event and runs DoBuyHero. DoBuyHero opens heroGetPanel,
 * stores the hero in the database, unlocks and selects the hero, and broadcasts "updateHeroItem".
 * When the balance is too low, a fast-buy box opens instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroCallPanel : BasePanel {
    public StarPos m_starPos1;
    public StarPos m_starPos2;
    public Transform m_ctHero;
    public Text m_tfName;
    public Text m_tfSkillDes;
    public Text m_tfLevel;
    public Text m_tfMaxLevel;
    public Text m_tfMaxScore;
    public Text m_tfMaxGlod;
    public Text m_tfCost;

    public List<GameObject> m_iconList;

    private HeroItem _heroItem;
    private SingleHeroInfo _heroInfo;
    private SingleHeroLevelInfo _levelInfo;
    private SingleSkillInfo _tanlentSkillInfo;

    private int _cost;

    override public void ShowUI() {
        base.ShowUI();

        // The as-cast gives null for any other data type, and the next line then throws, so the
        // panel must be opened with a HeroItem.
        _heroItem = _data as HeroItem;
        _heroInfo = _heroItem.m_heroInfo;
        _tanlentSkillInfo = _heroItem.m_tanlentSkillInfo;

        _dgtBackKey = () => {
            OnClickBtBack();
        };
        InitView();
    }

    void InitView() {
        m_tfSkillDes.text = _heroInfo.m_des;
        m_tfName.text = _heroInfo.m_name;
        m_tfLevel.text = "Lv." + _heroInfo.m_elevel + "/" + _heroInfo.m_elevel;

        // Level info is looked up at the hero's m_elevel and must exist, because m_star is read
        // next and is used again in DoBuyHero.
        _levelInfo = ConfigMgr.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel(_heroInfo.m_id, _heroInfo.m_elevel);
        // The first star row is filled to the level info's star count, the second to the hero's
        // m_estar.
        m_starPos1.SetNoStar(_heroInfo.m_estar, 16);
        m_starPos1.SetStar(_levelInfo.m_star);

        m_starPos2.SetNoStar(_heroInfo.m_estar, 14, false, false);
        m_starPos2.SetStar(_heroInfo.m_estar);

        m_tfMaxLevel.text = "Lv." + _heroInfo.m_elevel;
        // Fractions are scaled to percentages, so 0.25 shows as "+25%".
        m_tfMaxScore.text = "+" + _heroInfo.m_maxScore * 100 + "%";
        m_tfMaxGlod.text = "+" + _heroInfo.m_maxGold * 100 + "%";

        _cost = _heroInfo.m_lockCostValue;
        m_tfCost.text = _cost.ToString();

        // Coin cost shows icon 0 and diamond cost shows icon 1; any other cost type leaves the
        // icons as they were.
        switch (_heroInfo.m_lockCostType) {
            case CallCostType.unlock_coin: ChangeIcon(0); break;
            case CallCostType.unlock_diamond: ChangeIcon(1); break;
        }

        // The request key has a "new" suffix while the path uses the bare avatar id; once the
        // avatar loads, its Animator plays the "breathe" state.
        LoadRequest request = new LoadRequest(_heroInfo.m_avatarId + "new", "Prefab/avatar/" + _heroInfo.m_avatarId);
        UIMgr.GetInstance().ShowPreIcon(request, m_ctHero, (go) => {
            Animator animator = go.GetComponent<Animator>();
            animator.Play("breathe");
        });
    }

    public void OnClickBtBuy() {
        // The cost is deducted before DoBuyHero runs; cost types other than coin and diamond do
        // nothing here.
        switch (_heroInfo.m_lockCostType) {
            case CallCostType.unlock_coin:
                if (PlayerData.GetInstance().m_coin >= _cost) {
                    PlayerData.GetInstance().m_coin -= _cost;
                    SDKManager.GetSDKManager().TDGAAddEvent("英雄购买和购买满级英雄", "英雄ID", _heroInfo.m_name, "类型", "满级购买");
                    DoBuyHero();
                } else {
                    // With too few coins, nothing is deducted and a fast-buy box offers the shop's
                    // best coin entry.
                    SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestCoin();
                    FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
                }
                break;
            case CallCostType.unlock_diamond:
                if (PlayerData.GetInstance().m_diamond >= _cost) {
                    SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("召唤英雄", _cost);
                    PlayerData.GetInstance().m_diamond -= _cost;
                    SDKManager.GetSDKManager().TDGAAddEvent("英雄购买和购买满级英雄", "英雄ID", _heroInfo.m_name, "类型", "1级购买");
                    DoBuyHero();
                } else {
                    SingleShopInfo info = ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                    FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
                }
                break;
        }
    }

    void DoBuyHero() {
        // heroGetPanel receives the hero config, the talent skill, and the level and star from the
        // level info.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("hero", _heroInfo);
        data.Add("skill", _tanlentSkillInfo);
        data.Add("sLevel", _levelInfo.m_level);
        data.Add("sStar", _levelInfo.m_star);

        UIMgr.GetInstance().ShowPanel("heroGetPanel", SceneMgr.GetInstance().m_goCurScene.transform, data);

        // The database is opened only around the single insert and closed right after it.
        DataMgr.GetInstance().m_db.OpenDB();
        DataMgr.GetInstance().m_dbHeroLib.AddSingleInfo(_heroInfo.m_id, _heroInfo.m_elevel, 2);
        DataMgr.GetInstance().m_db.CloseDB();

        PlayerData.GetInstance().SetHeroIsUnlock(_heroInfo.m_id, true);
        // The newly bought hero becomes the current fighting hero.
        PlayerData.GetInstance().m_curFightingHeroId = _heroInfo.m_id;

        MSGCenter.GetInstance().RunListener("updateHeroItem");
    }

    void ChangeIcon(int index) {
        // Only the entry at the given index is active; an index out of range hides all of them.
        for (int i = 0; i < m_iconList.Count; i++) {
            if (i == index) {
                m_iconList[i].SetActive(true);
            } else {
                m_iconList[i].SetActive(false);
            }
        }
    }

    public void OnClickBtBack() {
        UIMgr.GetInstance().DestroyPanel("heroCallPanel");
        // Scrolling is turned back on after the panel is destroyed.
        PlayerData.GetInstance().m_canScroll = true;
    }
}
