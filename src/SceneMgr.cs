/*
 * Tracks scene changes. LoadScene shifts the previous target into m_preScene and starts loading
 * either the Loading scene or the target itself. It then disposes panels and unloads resources
 * tagged with the previous scene. m_loadRequest returns the requests for m_resBelong, or for Main
 * on the one read after m_tempLoad is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

//场景跳转
//加载所有场景之前需要调用的前置类
//场景管理类
public class SceneMgr : BaseAllSceneSingleton<SceneMgr>
{
    //游戏选关界面的最底层循环的根节点
	public GameObject m_goCurScene;
	public string m_rootScene;//Main
	public string m_nextScene;//下一个要跳转的场景
	public string m_preScene;//上一个跳转的场景
	public string m_resBelong;
	//weapon
	public List<string> m_weaponResIdList;
	//skill
	public List<string> m_skillResIdList;
	//unit
	public List<string> m_toolResIdList;

	//临时加载
	public bool m_tempLoad;

	public override void Awake()
	{
		base.Awake();
		m_preScene = string.Empty;
		//测试进入游戏场景
		m_nextScene = "GameStart";

		m_weaponResIdList = new List<string>();
		m_skillResIdList = new List<string>();
		m_toolResIdList = new List<string>();
	}

    //第一次加载场景，首先跳转到引导界面
	public void LoadScene(string name, bool FirstLoading = true)
	{
		m_resBelong = name;
		// On the first call, m_preScene becomes GameStart, the value set in Awake.
		m_preScene = m_nextScene;
		m_nextScene = name;
		// SelectLevel always loads directly, skipping Loading, whatever the caller passes.
		if (name == "SelectLevel")
		{
			FirstLoading = false;
		}
		//UI预加载界面
		if (FirstLoading)
		{
			SceneManager.LoadSceneAsync("Loading");
		}else
		{
			SceneManager.LoadSceneAsync(m_nextScene);
		}

		// This runs right after the async load is started, not after it completes.
		Dispose();
	}

	private void Dispose()
	{
		BaseAllSceneSingleton<PanelMgr>.GetInstance().Dispose();
		BaseAllSceneSingleton<ResMgr>.GetInstance().UnloadResByScene(m_preScene);
    }

    public List<LoadRequest> m_loadRequest
	{
		get
		{
			List<LoadRequest> retArr;
			if (m_tempLoad)
			{
				retArr = GameTool.GetLoadRequestList("Main");
				// The flag resets after one read, so later reads use m_resBelong again.
				m_tempLoad = false;
			}else
			{
                retArr = GameTool.GetLoadRequestList(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_resBelong);
			}
			return retArr;
		}
	}
}
