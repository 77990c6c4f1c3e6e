/*
 * Loads one reward's icon prefab, by name and folder, into m_icon and shows its count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityRewardGrid : MonoBehaviour
{
    public Transform m_icon;
    public Text m_num;

    public void InitView(string id, string path, int num)
    {
        GameTool.AddPrefab(id, path, m_icon, null);
        m_num.text = num.ToString();
    }
}
