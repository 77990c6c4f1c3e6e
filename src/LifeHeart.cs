/*
 * Shows a row of heart icons and, optionally, one title. SetHeartVisible turns on the first num
 * hearts and turns off the rest. When asked, SetTitleVisible turns on only the title at index num
 * - 1.
 */
using UnityEngine;
using System.Collections.Generic;
using ALDERO;

public class LifeHeart : MonoBehaviour {

    public List<GameObject> m_heratList; //所有的游戏对象显示
    public List<GameObject> m_titleList; //星星的标题
    
    /// <summary>
    /// 设置星级
    /// </summary>
    public void SetHeartVisible(int num,bool changeTextPos = false)
    {
        int countNum = m_heratList.Count;
        //不能大于界面图标的个数
        int tempNum = num <= countNum ? num : countNum;

        //表头的偏移
        if (changeTextPos == true)
        {
            
            SetTitleVisible(num);
        }

        {
            GameObject go = null;
            // For example, with 5 hearts and num 3, indices 0 to 2 are shown and 3 and 4 hidden. A
            // num of 0 or less hides all hearts, and a num above the count shows all. SetActive is
            // called only when the state actually changes.
            for (int i = 0; i < countNum; i++)
            {
                go = m_heratList[i];
                //如果索引大于当前的星星数量
                if (i< num)
                {
                    if(go.activeSelf==false)
                    {
                        go.SetActive(true);
                    }
                }else
                {
                    if (go.activeSelf == true)
                    {
                        go.SetActive(false);
                    }
                }
            }
        }
        

    }

    //设置是否现实星星的标题
    private void SetTitleVisible(int starNum)
    {
        for (int i = 0; i < m_titleList.Count; i++)
        {
            if(i==(starNum-1))
            {
                m_titleList[i].SetActive(true);
            }else
            {
                if (m_titleList[i].activeSelf == true)
                {
                    m_titleList[i].SetActive(false);
                }
                    
            }
        }
    }
}
