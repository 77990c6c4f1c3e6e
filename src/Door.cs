/*
 * Keeps a mask object in step with two broadcast messages: it is shown when doorStartClose arrives
 * and hidden on doorClosed. The object survives scene loads, so its listeners stay registered
 * across scenes until OnDestroy removes both.
 */
using System.Collections.Generic;
using UnityEngine;

//**模块名: Door
//**功  能: 大门
public class Door : MonoBehaviour
{
    public GameObject m_mask;

    void Awake()
    {
        // Registering in Awake means the listeners exist before any scene sends a door message.
        DontDestroyOnLoad(gameObject);
        InitListener();
    }

    #region MSG处理

    private void InitListener()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("doorStartClose", HandleDoorStartClose);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("doorClosed", HandleDoorClosed);
    }

    private void HandleDoorClosed(object obj)
    {
        m_mask.SetActive(false);
    }

    private void HandleDoorStartClose(object obj)
    {
        m_mask.SetActive(true);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("doorStartClose", HandleDoorStartClose);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("doorClosed", HandleDoorClosed);
    }
    #endregion
}
