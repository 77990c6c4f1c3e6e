using System.Collections.Generic;

/// <summary>
/// 地图组：地图 XML 里 maps 下的一个子元素，含若干物件。
/// Id is unique within a map file; Level is the group's difficulty tier, used by the modes that
/// draw groups at random (MapRoot.CreateMap).
/// </summary>
public class group
{
    public int Id;
    public int Level;
    public List<prefabInfo> GroupList = new List<prefabInfo>();
}
