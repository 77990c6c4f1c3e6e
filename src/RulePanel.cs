/*
 * Shows a help entry, chosen by the int id in _data, with a title and a body behind a mask.
 * Closing plays the exit animation and then destroys both the panel and its mask.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class RulePanel : BasePanel
{
	public Text m_tfName;
	public Text m_tfContent;

	private SingleHelpInfo _info;

	public override void Awake()
	{
		base.Awake();

		_needMask = true;
	}

	public override void ShowUI()
	{
		base.ShowUI();
		int id = (int)_data;

		_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHelpInfo.GetInfoByID(id);

		_dgtBackKey = () =>
		{
			OnClickBtClose();
		};
		InitView();
	}

	private void InitView()
	{
		m_tfName.text = _info.m_title;
		// Each "nn" in the text becomes two line breaks.
		m_tfContent.text = _info.m_des.Replace("nn","\n\n");
	}

	public void OnClickBtClose()
	{
		PlayOutAct(OnDestroyCallBack);
	}

	private void OnDestroyCallBack()
	{
		BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("rulePanel");
		Destroy(m_goMask);
	}
}
