/*
 * Shows a purchase tip panel with a mask. When shown, it listens for "screenMaskClick", and the
 * first such click removes that listener and destroys the mask object.
 */
using UnityEngine;
using UnityEngine.UI;
using ALDERO;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class BuyOkTipPanel : BasePanel {
    //icon
    public Image m_icon;
    //数量
    public Text m_tfNum;

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
    }

    // ================================= update data ==================================
    //show
    public override void ShowUI()
    {
        base.ShowUI();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("screenMaskClick", OnClickScreenMask);

    }

    private void OnClickScreenMask(object data)
    {
        // Removing the listener first stops later mask clicks from reaching this handler.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("screenMaskClick", OnClickScreenMask);
        Destroy(m_goMask);
    }
}
