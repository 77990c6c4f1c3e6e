/*
 * Passes each data entry to the BagGrid at the same index; cells beyond the data keep their
 * previous content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridBar : MonoBehaviour
{
    public List<BagGrid> m_gridList;

    public void InitView(List<GridData> dataList)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            m_gridList[i].InitView(dataList[i]);
        }
    }
}
