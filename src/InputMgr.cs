using UnityEngine;

/// <summary>
/// 输入管理器: scroll views read TouchCount to ignore a drag made with more than one finger.
/// </summary>
public class InputMgr : BaseAllSceneSingleton<InputMgr>
{
    /// <summary>
    /// Fingers on the screen this frame; 0 when only the mouse is used.
    /// </summary>
    public int TouchCount
    {
        get { return Input.touchCount; }
    }
}
