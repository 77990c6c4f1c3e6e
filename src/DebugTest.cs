/*
 * Supplies hard-coded debug data. GetLoadRequest builds a request for the testObj prefab under
 * Prefab/, tagged as belonging to SelectLevel. GetLocalTextById returns a fixed text for id 70000.
 */
using UnityEngine;
using System.Collections.Generic;

//debug测试类

public class DebugTest : BaseAllSceneSingleton<DebugTest>
{
	//加载请求
	List<LoadRequest> _reqList;

	public override void Awake()
	{
		base.Awake();

		//初始化加载请求列表
		_reqList = new List<LoadRequest>();
	}

	//根据请求类型设置加载请求
	public LoadRequest GetLoadRequest(int type)
	{
		// Type 2 and every other type leave req null, so callers must handle a null request.
		LoadRequest req = null;
		switch(type)
		{
		case 1:
			string prefebName = "testObj";
			string path = "Prefab/" + prefebName;
			string belong = "SelectLevel";
			req = new LoadRequest(prefebName, path, belong);break;
		case 2:
			break;

		default:break;
		}
		return req;
	}

	//根据文本id返回文本内容
	public string GetLocalTextById(int id)
	{
		string text = string.Empty;
		switch (id)
		{
		case 70000:
			text = "积分搜房发生纠纷了双方就浪费了双方就舒服积分上飞机放假了双方就分！！！！";break;

		default:break;
		}
		// Unknown ids return an empty string, not null.
		return text;
	}
}
