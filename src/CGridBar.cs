using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon grid of the collection panel: one cell per configured weapon, copied from the hidden
/// template cell m_goGrid (a Button with an icon holder "ctIcon", a StarPos and a level Text). A
/// tapped cell shows its weapon in the collection panel; the first weapon is shown on opening.
/// </summary>
public class CGridBar : MonoBehaviour
{
    public GameObject m_goGrid;
    public Transform m_ctGrid;

    private List<CGridData> _dataList;
    private List<GameObject> _gridList = new List<GameObject>();

    public void InitView(List<CGridData> list)
    {
        _dataList = list;
        m_goGrid.SetActive(false);
        // The panel builds its list on every ShowUI, so cells of an earlier show are replaced.
        foreach (GameObject old in _gridList)
        {
            Destroy(old);
        }
        _gridList.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(m_goGrid);
            go.transform.SetParent(m_ctGrid, false);
            go.SetActive(true);
            InitGrid(go, list[i]);
            int index = i;
            go.GetComponent<Button>().onClick.AddListener(() => OnClickGrid(index));
            _gridList.Add(go);
        }
        OnClickGrid(0);
    }

    private void InitGrid(GameObject go, CGridData data)
    {
        string resId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetResIdById(data.m_weaponId);
        LoadRequest request = new LoadRequest(resId, "Prefab/weapon/" + resId);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(request, go.transform.Find("ctIcon"));

        go.GetComponentInChildren<Text>().text = "LV." + data.m_level;
        StarPos starPos = go.GetComponentInChildren<StarPos>();
        starPos.SetNoStar(data.m_eStar);
        starPos.SetStar(data.m_sStar);
    }

    /// <summary>
    /// Shows the weapon of cell index in the collection panel.
    /// </summary>
    public void OnClickGrid(int index)
    {
        SingleWeaponInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_dataList[index].m_weaponId);
        BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<CollectionPanel>("collectionPanel").RefreshView(info);
    }
}
