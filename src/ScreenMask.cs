using UnityEngine;

//**模块名: ScreenMask
//**功  能: 屏蔽触发器
public class ScreenMask : BaseUI
{
    /// <summary>
    /// The click is forwarded as a message, so whoever showed the mask decides what a click means.
    /// </summary>
    public void OnClickMask()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("screenMaskClick", null);
    }
}
