/*
 * Holds a content transform; its InitView does nothing.
 */
using UnityEngine;

public class MissionActiveContent : MonoBehaviour
{
    public Transform m_content;

    /// <summary>
    /// 初始化显示
    /// </summary>
    public void InitView()
    {
    }
}
