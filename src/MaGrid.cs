/*
 * A single material slot on the weapon strengthening screen. InitView fills it with a material
 * icon and AddNum stacks one more. OnClickBtGrid either opens the bag panel to pick a material or,
 * when m_canShowBag is false, empties the slot. The slot keeps its count in m_num and its id in
 * m_materialId, and it drops that id from the material bar's list whenever it is emptied. m_upExp
 * turns the count into experience, so InitView must have stored the grid data before it is read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MaGrid : MonoBehaviour
{
	public SkeletonAnimation	m_spAni;
	public Text		m_tfNum;
	public Transform	m_ctIcon;

	public GameObject	m_deletTip;
	public GameObject	m_goAddIcon;

	[HideInInspector]
	public bool	m_haveMaterial;
	[HideInInspector]
	public int	m_materialId;
	[HideInInspector]
	public int m_num;
	[HideInInspector]
	public bool m_isBelongSelf = true;
	[HideInInspector]
	public bool m_canShowBag = true;

	public WeaponIntensifyPanel	_panel;
	private GridData	_gridData;
	private Vector3 _v3Old;




	void Start()
	{
		// Cached so that non-GRID_ITEM materials can restore the scale after a GRID_ITEM material shrank it
		// to 0.8.
		_v3Old = m_ctIcon.transform.localScale;
		m_deletTip.SetActive (false);
	}

	/// <summary>
	/// Marks the slot as filled, plays the one-shot "effect" animation and the level-up sound,
	/// refreshes the count label and parents the given icon under m_ctIcon. For example, two
	/// GRID_ITEM calls leave the label at x2 with the icon at 0.8 scale.
	/// </summary>
	public void InitView (GameObject icon, GridData data)
	{
		m_deletTip.SetActive (true);
		m_haveMaterial = true;
		_gridData = data;

		// GRID_ITEM materials stack, so each call adds one. Any other material sets the count to 1.
		if (data.m_gridType == GridType.GRID_ITEM) {
			m_ctIcon.localScale = Vector3.one * 0.8f;
			m_num++;
			m_spAni.gameObject.SetActive (true);
			m_spAni.state.SetAnimation (0, "effect", false);
			MSGCenter.GetInstance ().RunListener ("PLAY_EFFECT", new MicData (AudioDefine.ui_levelUp, true));
		} else {
			m_ctIcon.localScale = _v3Old;
			m_num = 1;
			m_spAni.gameObject.SetActive (true);
			m_spAni.state.SetAnimation (0, "effect", false);
			MSGCenter.GetInstance ().RunListener ("PLAY_EFFECT", new MicData (AudioDefine.ui_levelUp, true));
		}

		m_tfNum.text		= "x" + m_num;

		GameTool.AddChild (icon, m_ctIcon);
	}

	/// <summary>
	/// Stacks one more of the current material without touching the icon or its scale: a count of 3
	/// becomes 4 and the label reads x4.
	/// </summary>
	public void AddNum ()
	{
		m_deletTip.SetActive (true);
		m_num++;
		m_tfNum.text = "x" + m_num;
		m_spAni.gameObject.SetActive (true);
		m_spAni.state.SetAnimation (0, "effect", false);
		MSGCenter.GetInstance ().RunListener ("PLAY_EFFECT", new MicData (AudioDefine.ui_levelUp, true));
	}




	/// <summary>
	/// With m_canShowBag set, this hides the bar's add icon and opens the bag panel. The panel's
	/// callback moves this slot's parent under the scene root and makes it the last sibling so it
	/// draws on top, then broadcasts the bar's id list so the bag grids refresh.
	/// </summary>
	public void OnClickBtGrid ()
	{
		if (m_canShowBag) {
			_panel.m_bar.HideAddIcon ();
			UIMgr.GetInstance ().ShowPanel ("bagPanel", SceneMgr.GetInstance ().m_goCurScene.transform, _panel, () => {
				this.transform.parent.SetParent (SceneMgr.GetInstance ().m_goCurScene.transform);
				this.transform.parent.SetAsLastSibling ();

				MSGCenter.GetInstance ().RunListener ("updateBagGrid", _panel.m_bar.m_materialIdList);
			}, false, false, string.Empty);
		} else {
			m_deletTip.SetActive (false);
			GameTool.ClearParent (m_ctIcon);
			m_tfNum.text = string.Empty;
			m_num = 0;
			m_haveMaterial = false;
			_panel.m_bar.m_materialIdList.Remove (m_materialId);
			m_materialId = -1;

			// Only slots owned by this panel show the add icon again and regain the ability to
			// open the bag.
			if (m_isBelongSelf) {
				m_goAddIcon.SetActive (true);
				m_canShowBag = true;
				_panel.m_bar.m_materialIdList.Remove (m_materialId);
				m_materialId = -1;
			}

			_panel.m_bar.UpdateExpBar ();
			MSGCenter.GetInstance ().RunListener ("updateBagGrid", _panel.m_bar.m_materialIdList);
		}
	}

	/// <summary>
	/// Experience this slot contributes: a count of 3 with 20 per item for the panel's element
	/// gives 60. Reading it before InitView has set the grid data throws.
	/// </summary>
	public float	m_upExp {
		get {
			return m_num * _gridData.GetExpByWeaponElement (_panel.m_elementType);
		}
	}

	/// <summary>
	/// Returns the slot to its empty, bag-openable state. Unlike the click path, it shows the add
	/// icon whatever m_isBelongSelf holds.
	/// </summary>
	public void ResetGrid()
	{
		GameTool.ClearParent (m_ctIcon);

		m_goAddIcon.SetActive (true);
		m_deletTip.SetActive (false);
		m_canShowBag = true;
		m_haveMaterial = false;
		m_num = 0;
		_panel.m_bar.m_materialIdList.Remove (m_materialId);
		m_materialId = -1;
		m_tfNum.text = string.Empty;
	}

	public GridType m_type {
		get {
			return _gridData.m_gridType;
		}
	}
}
