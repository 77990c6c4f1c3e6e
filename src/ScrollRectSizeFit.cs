/*
 * Stacks child items vertically in a content holder and resizes its own rect to fit them. Each
 * item is placed below the previous one at a fixed pitch. The height runs from the top to the
 * bottom edge of the last item plus a bottom gap. RemoveItem only drops an entry from the list, so
 * RefreshView must run afterwards to close the gap.
 */
using System.Collections.Generic;
using UnityEngine;

// 滚动模块
public class ScrollRectSizeFit : MonoBehaviour
{
    public RectTransform m_ctItem;
    public float m_itemHeight;
    public float m_sizeWidth;

    private List<GameObject> _goItemList;

    private float _halfHeight;
    public float m_gapTop = 10;
    public float m_gapBottom = 10;
    public float m_gap = 5;
    private RectTransform _trfSize;
    /// <summary>
    /// Guards Init so the list and cached values are created once, whether Init runs from Awake or
    /// earlier from outside.
    /// </summary>
    private bool _inted;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (!_inted)
        {
            _trfSize = GetComponent<RectTransform>();
            _goItemList = new List<GameObject>();
            // The half height is cached when Init runs, so changing m_itemHeight later has no
            // effect on layout.
            _halfHeight = m_itemHeight / 2;
            _inted = true;
        }
    }

    public void AddItem(GameObject item)
    {
        if (item != null)
        {
            item.transform.SetParent(m_ctItem.transform, false);
            Vector3 pos;
            int index = _goItemList.Count;
            // The first item's center sits at -(half height + top gap); each next one is the
            // previous y minus the item height and m_gap, plus 20. With height 100, top gap 10 and
            // m_gap 5, items sit at -60 and -145.
            if (index == 0)
                pos = new Vector3(0, -(_halfHeight + m_gapTop), 0);
            else
                pos = new Vector3(0, _goItemList[index - 1].transform.localPosition.y - _halfHeight * 2 - m_gap + 20, 0);
            item.transform.localPosition = pos;
            _goItemList.Add(item);

            // Height is the absolute bottom edge of the last item plus the bottom gap; for the
            // example above it is |-145 - 50 - 10| = 205.
            _trfSize.sizeDelta = new Vector2(m_sizeWidth, Mathf.Abs(_goItemList[_goItemList.Count - 1].transform.localPosition.y - _halfHeight - m_gapBottom));
        }
    }

    public void RefreshView()
    {
        // Items are re-laid out in list order into a fresh list, using the same spacing rule as
        // AddItem, and the size is updated after each one.
        List<GameObject> items = new List<GameObject>();

        foreach (GameObject item in _goItemList)
        {
            Vector3 pos;
            int count = items.Count;
            if (count == 0)
            {
                pos = new Vector3(0, -(_halfHeight + m_gapTop), 0);
            }
            else
            {
                pos = new Vector3(0, items[count - 1].transform.localPosition.y - _halfHeight * 2 - m_gap + 20, 0);
            }
            item.transform.localPosition = pos;
            items.Add(item);

            _trfSize.sizeDelta = new Vector2(m_sizeWidth, Mathf.Abs(items[items.Count - 1].transform.localPosition.y - _halfHeight - m_gapBottom));
        }

        _goItemList = items;
    }

    public void RemoveItem(int index)
    {
        if (index >= 0 && index < _goItemList.Count)
        {
            // Only the list entry goes; the GameObject stays in the hierarchy at its old position.
            _goItemList.RemoveAt(index);
            if (index == 0)
                return;
            _trfSize.sizeDelta = new Vector2(m_sizeWidth, Mathf.Abs(_goItemList[_goItemList.Count - 1].transform.localPosition.y - _halfHeight - m_gapBottom));
        }
    }

    public List<GameObject> m_goItemList
    {
        // Returns the live list itself, so outside changes alter what AddItem and RefreshView lay
        // out.
        get { return _goItemList; }
    }
}
