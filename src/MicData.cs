using System;
/// <summary>
/// Music & Effect Data
/// 音乐和特效的数据包
/// </summary>
public struct MicData
{
    public String path;
    public bool loop;

    /// <summary>
    /// loop defaults to true. An effect sent with only a file name therefore sets the effect
    /// source's loop flag.
    /// </summary>
    public MicData(String filename, bool b = true)
    {
        path = filename;
        loop = b;
    }
}
