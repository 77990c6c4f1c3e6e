/*
 * Creates one ActivityBar per activity config by cloning a template bar under a content transform,
 * and keeps every bar so that Refresh can re-evaluate each one after progress changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityContent : MonoBehaviour {

    private List<ActivityBar> _barList = new List<ActivityBar>();

    public void InitView(List<SingleActivityInfo> infoList, Transform content, ActivityBar bar, GameObject mask)
    {
        foreach (var item in infoList)
        {
            ActivityBar tempBar = (Instantiate(bar.gameObject)).GetComponent<ActivityBar>();
            tempBar.gameObject.SetActive(true);
            tempBar.transform.SetParent(content, false);
            tempBar.InitView(item, mask);
            _barList.Add(tempBar);
        }
    }

    public void Refresh()
    {
        int length = _barList.Count;
        for (int i = 0; i < length; i++)
        {
            _barList[i].Refresh();
        }
    }
}
