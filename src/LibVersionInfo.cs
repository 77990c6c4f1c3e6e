/// <summary>
/// Looks up a version string by an exact, case-sensitive name match, takes the first matching
/// record, and returns string.Empty when none matches.
/// </summary>
public class LibVersionInfo : BaseInfoLib<SingleVersionInfo>
{

    /// <summary>
    /// 根据名字索取版本号,如未获得返回空字符串
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string GetVersionByName(string name)
    {
        string result = string.Empty;
        foreach (SingleVersionInfo info in _singleInfoList)
        {
            if (info.m_name == name)
            {
                result = info.m_version;
                break;
            }
        }
        return result;
    }
}
