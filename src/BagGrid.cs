/*
 * One bag cell for weapon upgrades, showing either a material with its count or a weapon with its
 * level and stars. The "updateBagGrid" event carries the list of selected ids, and the cell marks
 * itself when its id is in it. A click sends the cell in an "updateMaterialGrid" message. A
 * material cell sends on every click; a weapon cell sends only while unmarked, and its first click
 * counts as added until the next event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagGrid : MonoBehaviour
{
    public StarPos m_starPos;
    public Transform m_ctIcon;
    public GameObject m_goSign;
    public Text m_tfNum;
    public Text m_tfLevel;

    [HideInInspector]
    public int m_materialId;
    [HideInInspector]
    public GridData m_data;

    private bool _added;
    private bool _showSign;


    private void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateBagGrid", this.HandleUpdateBagGridEvent);
    }

    private void Update()
    {
        // The sign is re-applied every frame from _showSign, which only the selection event
        // changes.
        if (_showSign)
        {
            m_goSign.SetActive(true);
        }
        else
        {
            m_goSign.SetActive(false);
        }

    }

    public void InitView(GridData data)
    {
        m_data = data;
        m_tfLevel.text = string.Empty;
        m_tfNum.text = string.Empty;
        m_materialId = data.m_materialId;
        // Materials load from the material folder at 0.8 scale with an "x" count and no stars;
        // weapons load from the weapon folder with a level and star row.
        if (data.m_gridType == GridType.GRID_ITEM)
        {
            m_ctIcon.transform.localScale = Vector3.one * 0.8f;
            LoadRequest tempLoadRequest = new LoadRequest(data.m_icon, "Prefab/material/" + data.m_icon, null);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(tempLoadRequest, m_ctIcon);
            m_tfNum.text = "x" + data.m_num;
            m_starPos.gameObject.SetActive(false);
        }
        else
        {
            LoadRequest tempLoadRequest = new LoadRequest(data.m_icon, "Prefab/weapon/" + data.m_icon, null);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(tempLoadRequest, m_ctIcon);
            m_tfLevel.text = "LV." + data.m_level;
            m_starPos.gameObject.SetActive(true);
            m_starPos.SetNoStar(data.m_eStar);
            m_starPos.SetStar(data.m_sStar);
        }
    }

    void HandleUpdateBagGridEvent(object obj)
    {
        // Material config ids and weapon instance ids are compared against the same list. A match
        // marks the cell; any miss clears both flags.
        List<int> tempList = obj as List<int>;
        foreach (int item in tempList)
        {
            if (m_materialId == item)
            {
                _showSign = true;
                _added = true;
                return;
            }
        }
        _added = false;
        _showSign = false;
    }

    public void OnClickBtGrid()
    {
        if (m_data == null)
            return;
        Dictionary<string, object> tempDictionary = new Dictionary<string, object>();
        tempDictionary.Add("grid", this);
        // The first click always sends. Later clicks send again only for materials, so weapon
        // cells can't be added twice.
        if (!_added)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMaterialGrid", tempDictionary);
            _added = true;
            return;
        }
        else
        {
            if (m_data.m_gridType == GridType.GRID_ITEM)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMaterialGrid", tempDictionary);
            }
        }

    }
}
