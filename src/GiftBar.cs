/*
 * Shows one gift pack with its title, description, icon and optional label. An open click raises
 * "openGiftBox" with the pack info and sends an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftBar : MonoBehaviour
{
	public Text m_txTitle;
	public Text m_txDes;
	public Transform m_giftIcon;
	public Transform m_label;

	private SingleGiftInfo _info;

	public void InitView(SingleGiftInfo info)
	{
		_info = info;
		m_txTitle.text = info.m_title;
		m_txDes.text = info.m_describe;
		GameTool.AddPrefab(info.m_icon, "Prefab/gift/", m_giftIcon);
		if (info.m_label != string.Empty)
		{
			GameTool.AddPrefab(info.m_label, "Prefab/shop/", m_label);
			m_label.gameObject.SetActive(true);
		}
	}

	public void OnClickBtOpen()
	{
		// Clears the hide flag on the shared info object before the object is sent.
		_info.m_isHidePrePanel = false;
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", _info);
		SDKManager.GetSDKManager().TDGAAddEvent("玩家在商店查看礼包","礼包ID",_info.m_name);
	}
}
