/*
 * Keeps the debug canvas across scene loads and publishes it as m_instance only when phone
 * debugging is on. Otherwise it destroys the canvas, and m_instance stays null.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour
{
	//单例
	public static DebugPanel m_instance = null;
	public Canvas m_debugCanvas;

	public Text m_textInfo;

	void Awake()
	{
		//单例模式
		if (BaseAllSceneSingleton<DebugMgr>.GetInstance().m_isPhoneDebug)
		{
			m_instance = this;
			DontDestroyOnLoad(this.transform.root.gameObject);
		}
		else
		{
			Destroy(m_debugCanvas.gameObject);
		}
	}

	public void HandleClickBtClear()
	{
		m_textInfo.text = string.Empty;
	}
}
