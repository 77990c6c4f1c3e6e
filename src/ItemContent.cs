/*
 * Builds a list with one ItemBar clone per tool in a PointData, copied from the hidden template
 * m_itemBar. Each clone is added to the size fitter, then shown, then initialised. Only the last
 * clone gets isLast, so only its icon callback raises canShowPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemContent : MonoBehaviour
{
    public ItemBar m_itemBar;
    public ScrollRectSizeFit m_sizeFit;
    PointData _data;
    void Awake()
    {
        // The template stays hidden; only its clones appear in the list.
        m_itemBar.gameObject.SetActive(false);
    }
    public void InitView(PointData data)
    {
        _data = data;
        int v_num = _data.m_toolInfoList.Count;
        for (int i = 0; i < v_num; i++)
        {
            GameObject v_go = GameObject.Instantiate(m_itemBar.gameObject);
            ItemBar v_bar = v_go.GetComponent<ItemBar>();
            m_sizeFit.AddItem(v_go);
            v_go.SetActive(true);
            if (i == v_num - 1)//用于最后一个完成预加载的动作
                v_bar.InitView(_data.m_toolInfoList[i], true);
            else
                v_bar.InitView(_data.m_toolInfoList[i], false);
        }
    }
}
