using System.IO;
using Newtonsoft.Json;
using System;

/// <summary>
/// 文件读写工具类
/// </summary>
public class IOTool {
    public IOTool() {
    }

    /// <summary>
    /// 判断文件是否存在
    /// </summary>
    /// <returns>
    /// <c>true</c>if this instance is file exists the specified filePath; otherwise, <c>false</c>.
    /// </returns>
    /// <param name="filePath">File path.</param>
    public static bool IsFileExists(string filePath) {
        return File.Exists(filePath);
    }

    /// <summary>
    /// 判断目录是否存在
    /// </summary>
    /// <returns>
    /// <c>true</c>if this instance is directory exists the specified dirPath; otherwise, <c>false</c>.
    /// </returns>
    /// <param name="dirPath">Dir path.</param>
    public static bool IsDirectoryExists(string dirPath) {
        return Directory.Exists(dirPath);
    }

    /// <summary>
    /// 创建文件,文件会自动关闭
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="content">Content.</param>
    public static void CreateFile(string path, string content) {
        // CreateText creates the file or overwrites an existing one, writing UTF-8 text.
        StreamWriter sw = File.CreateText(path);
        sw.Write(content);
        sw.Close();
    }

    /// <summary>
    /// 创建目录
    /// </summary>
    /// <param name="dirPath">Dir path.</param>
    public static void CreateDirectory(string dirPath) {
        if (!IsDirectoryExists(dirPath)) {
            // CreateDirectory also makes any missing parent directories.
            Directory.CreateDirectory(dirPath);
        }
    }

    /// <summary>
    /// 序列化对象为字符串
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="data">Data.</param>
    public static string SerializeObject(object data) {
        // Uses Newtonsoft's default settings. Null data yields the text "null".
        string content = JsonConvert.SerializeObject(data);
        return content;
    }

    /// <summary>
    /// 反序列化字符串到对象
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="str">String.</param>
    /// <param name="type">Type.</param>
    public static object DeserializeObject(string str, Type type) {
        // Returns a plain object, so the caller must cast it to the requested type.
        object content = JsonConvert.DeserializeObject(str, type);
        return content;
    }
}
