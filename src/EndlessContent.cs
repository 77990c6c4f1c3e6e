/*
 * Builds the endless-mode item list by cloning a hidden template ItemBar once per tool entry and
 * adding each clone to the scroll size fitter.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessContent : MonoBehaviour {
    public ItemBar m_itemBar;
    public ScrollRectSizeFit m_sizeFit;

    void Awake() {
        // The template is hidden so that only its clones appear, and each clone is activated
        // explicitly.
        m_itemBar.gameObject.SetActive(false);
    }

    public void InitView(List<SingleToolInfo> list) {
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            GameObject go = Instantiate(m_itemBar.gameObject) as GameObject;
            ItemBar itemBar = go.GetComponent<ItemBar>();
            m_sizeFit.AddItem(go);
            go.SetActive(true);
            
            // Only the last entry gets true; a one-entry list passes true to that entry, and an
            // empty list creates nothing.
            if (i == count - 1) {
                 itemBar.InitView(list[i],true);
            } else {
                itemBar.InitView(list[i],false);
            }
        }
    }
}
