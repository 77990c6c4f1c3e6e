/*
 * One selectable gift entry. InitView stores the gift config and its sign record, loads the icon
 * prefab and makes that icon the toggle's graphic. The toggle handler loads the picture, shows the
 * check mark and tells the owning GiftPanel to select this gift.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gift : MonoBehaviour {
    public GiftPanel m_giftPanel;
    public Toggle m_tgGift;
    public Transform m_picture;
    public Transform m_icon;
    public Image m_imgCheckOn;

    private SingleGiftInfo _info;
    private DBSingleSign _db;

    public void InitView(SingleGiftInfo info,DBSingleSign db) {
        _info = info;
        _db = db;

        m_tgGift.interactable = true;
        GameTool.AddPrefab(info.m_icon, "Prefab/gift/", m_icon);
        // The target graphic is set after the icon prefab is added, so that the Image is found
        // among the newly loaded children.
        m_tgGift.targetGraphic = m_icon.gameObject.GetComponentInChildren<Image>();
        m_imgCheckOn.gameObject.SetActive(false);
    }

    public void OnClickTgGift(bool isOn) {
        GameTool.AddPrefab(_info.m_picture, "Prefab/gift/", m_picture);
        m_imgCheckOn.gameObject.SetActive(isOn);
        m_giftPanel.ShowAndRefreshGiftInfo(this);

        // The click sound is skipped while the panel is still making its first selection.
        if (!m_giftPanel.m_isFirstTime) {
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.btn_Normal, true));
        }
    }

    public SingleGiftInfo m_info {
        get {
            return _info;
        }
    }

    public DBSingleSign m_db {
        get {
            return _db;
        }
    }
}
