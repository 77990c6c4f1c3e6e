using System.Collections.Generic;

public class LibPlotInfo : BaseInfoLib<SinglePlotInfo>
{
    public LibPlotInfo()
    {

    }

    /// <summary>
    /// The plot lines for the ids, in the order of idList; an unknown id is left out.
    /// </summary>
    public List<SinglePlotInfo> GetInfoListByIdList(List<int> idList)
    {
        List<SinglePlotInfo> list = new List<SinglePlotInfo>();
        foreach (int id in idList)
        {
            SinglePlotInfo info = GetInfoByID(id);
            if (info != null)
            {
                list.Add(info);
            }
        }
        return list;
    }
}
