/*
 * Builds the ready-screen list by cloning a hidden ReadyBar template once for each tool store
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class RBContent : MonoBehaviour
{
    public ReadyBar m_bar;
    public ScrollRectSizeFit m_sizeFit;
    private void Awake()
    {
        // The template stays inactive, and only the clones are shown.
        m_bar.gameObject.SetActive(false);
    }
    public void InitView(List<SingleToolStoreInfo> list)
    {
        int num = list.Count;
        for (int i = 0; i < num; i++)
        {
            GameObject go = GameObject.Instantiate(m_bar.gameObject);
            go.name = "itemBar_" + i;
            ReadyBar bar = go.GetComponent<ReadyBar>();
            m_sizeFit.AddItem(go);
            go.SetActive(true);
            // Only the last clone gets true, e.g. three entries pass false, false, true.
            if (i == (num - 1))
            {
                bar.InitView(list[i], true);
            }
            else
            {
                bar.InitView(list[i], false);
            }
        }
    }
}
