/*
 * Holds one flag, m_isPhoneDebug, on a scene-spanning singleton, off by default.
 */
using UnityEngine;

public class DebugMgr : BaseAllSceneSingleton<DebugMgr> {
    //Phone debug
    public bool m_isPhoneDebug=false;
}
