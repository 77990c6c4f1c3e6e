using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 宏定义: the build switches the game checks at run time. They are read once from
/// StreamingAssets/Macros.txt: names separated by ';', ',', spaces or new lines; a line starting
/// with '#' is a comment. No file means no switch is on.
/// </summary>
public class Macros
{
    private static Macros _instance;

    private HashSet<string> _defineSet = new HashSet<string>();

    public static Macros GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Macros();
            _instance.ReadDefines();
        }
        return _instance;
    }

    public bool HasMacroDefine(string name)
    {
        return _defineSet.Contains(name);
    }

    /// <summary>
    /// Read like SDKManager reads Channel.txt.
    /// </summary>
    private void ReadDefines()
    {
        string path = Application.streamingAssetsPath + "/Macros.txt";
        FileInfo fileInfo = new FileInfo(path);
        if (!fileInfo.Exists)
        {
            return;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.Trim().StartsWith("#"))
            {
                continue;
            }
            foreach (string name in line.Split(new char[] { ';', ',', ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                _defineSet.Add(name);
            }
        }
    }
}
