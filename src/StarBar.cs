/*
 * Writes the score thresholds into labels and sets a two-segment progress bar from a score.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StarBar : MonoBehaviour
{
    #region 成员属性
    public Slider m_slider1;
    public Slider m_slider2;
    public List<Text> m_tfScoreList;
    #endregion

    #region 自定义函数
    public void InitView(float score, List<float> scoreList)
    {
        for(int i = 0;i<scoreList.Count;i++)
        {
            m_tfScoreList[i].text = ((int)scoreList[i]).ToString();
        }
        // scoreList needs at least three entries, and m_tfScoreList needs one label per entry.
        // With [100, 200, 400], a score of 150 gives slider1 0.75 and slider2 0, and a score of
        // 300 gives slider1 1 and slider2 0.75.
        float per1 = scoreList[1];
        float per2 = scoreList[2];
        if (score <= per1)
        {
            m_slider1.value = score / per1;
            m_slider2.value = 0;
        }
        else
        {
            m_slider1.value = 1;
            m_slider2.value = score / per2;
        }
    }
    #endregion
}
