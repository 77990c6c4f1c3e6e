/*
 * Runs the five-tab shop, with gift, diamond, coin, power and material contents, one per toggle in
 * that order. ShowUI builds every content, then selects the tab named by _data and updates which
 * content and tab images show. While enabled, the panel listens for "shopBuy" from the bars, hands
 * its mask to ShopMgr and forwards the data as "PAY_REQUEST". Leaving raises "dbChangeByMaterial"
 * and closes the door before the panel is destroyed. OnDestroy restores the previous music.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopPanel : BasePanel
{
	private const int TAG_COUNT = 5;

	public Toggle[] m_tg = new Toggle[TAG_COUNT];
	public Image[] m_tgIcon = new Image[TAG_COUNT];
	public Image[] m_tgName = new Image[TAG_COUNT];
	public DiamondContent m_diamond;
	public CoinContent m_coin;
	public PowerContent m_power;
	public MaterialContent m_material;
	public GiftContent m_gift;
	string[] TAG_ID = new string[] { "礼包", "钻石", "金币", "体力", "材料" };

	private bool _isFirstTime = true;

	public override void Awake()
	{
		base.Awake();
		// All contents start hidden, and UpdatePanel later shows the one whose toggle is on.
		m_diamond.gameObject.SetActive(false);
		m_coin.gameObject.SetActive(false);
		m_power.gameObject.SetActive(false);
		m_material.gameObject.SetActive(false);
		m_gift.gameObject.SetActive(false);
		_dgtBackKey = () =>
		{
			OnClickBtBack();
		};
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		SoundManager.GetInstance().PlayPreBGM();
	}

	private void OnEnable()
	{
		// Registering in OnEnable and removing in OnDisable keeps the handler bound only while the
		// panel is active.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("shopBuy", SendBuyMsg);
	}

	private void OnDisable()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("shopBuy", SendBuyMsg);
	}

	private void SendBuyMsg(object data)
	{
		BaseAllSceneSingleton<ShopMgr>.GetInstance().m_goMask = m_goMask;
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
	}

	public override void ShowUI()
	{
		base.ShowUI();
		m_gift.InitView();
		m_diamond.InitView();
		m_coin.InitView();
		m_power.InitView();
		m_material.InitView();
		InitView();
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open",null,0.1f);
		SDKManager.GetSDKManager().TDGAAddEvent("玩家打开商店");
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData(AudioDefine.ui_bgShop));
	}

	public void InitView()
	{
		// _data must hold a ShopType value, because it indexes m_tg directly.
		ShopType tagType = (ShopType)(int)_data;
		m_tg[(int)tagType].isOn = true;

		// isOn is set before the flag is cleared. Any OnClickTag raised by that change therefore
		// plays no click sound and logs no analytics.
		_isFirstTime = false;
		UpdatePanel();
	}

	public void OnClickBtTopTag(int index)
	{
		m_tg[index].isOn = true;
	}

	public void OnClickTag(int index)
	{
		UpdatePanel();
		if (!_isFirstTime)
		{
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.btn_Normal));
			if (m_tg[index].isOn)
			{
				SDKManager.GetSDKManager().TDGAAddEvent("玩家在商店点击标签", "标签ID", TAG_ID[index]);
			}
		}
	}

	public void OnClickBtBack()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("dbChangeByMaterial");
		if (BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
		{
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
			{
				BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("shopPanel");
				BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open",null,0.1f);
			});
		}
		else
		{
			// Without a previous panel, scrolling is re-enabled. Apart from that, both branches
			// close the door, destroy the panel and reopen the door the same way.
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
			{
				BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("shopPanel");
				BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open",null,0.1f);
			});
		}
	}

	private void UpdatePanel()
	{
		int index = 0;
		// The post-increments walk toggles 0 to 4 in TAG_ID order: gift, diamond, coin, power,
		// material.
		m_gift.gameObject.SetActive(m_tg[index++].isOn);
		m_diamond.gameObject.SetActive(m_tg[index++].isOn);
		m_coin.gameObject.SetActive(m_tg[index++].isOn);
		m_power.gameObject.SetActive(m_tg[index++].isOn);
		m_material.gameObject.SetActive(m_tg[index++].isOn);

		for (index = 0; index < TAG_COUNT; ++index)
		{
			bool isOn = m_tg[index].isOn;
			// The selected toggle is made non-interactable so that clicking it again cannot switch
			// it off. Only the selected toggle shows its icon and name images.
			m_tg[index].interactable = !isOn;

			m_tgIcon[index].gameObject.SetActive(isOn);
			m_tgName[index].gameObject.SetActive(isOn);
		}
	}
}
