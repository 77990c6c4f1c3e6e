/*
 * Hides every listed star on wake, then ShowStar switches on the first N of them in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThreeStar : MonoBehaviour
{

    public List<GameObject> m_showStarList;
    void Awake()
    {
        foreach (GameObject star in m_showStarList)
        {
            star.SetActive(false);
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="showNum"> //完成的星星个数</param>
    public void ShowStar(int showNum)
    {
        // A count above the list size shows no stars, so 4 with three stars returns at once.
        if (showNum > m_showStarList.Count)
        {
            return;
        }
        for (int i = 0; i < showNum; i++)
        {
            m_showStarList[i].SetActive(true);
        }
    }
}
