using cn.bmob.io;

/// <summary>
/// A row of the server table "BroadMsg": the announcement text and the share settings (title,
/// description, link, cooldown in seconds, shares a day) that SDKManager.GetBroadText reads.
/// </summary>
public class BroadMsg : BmobTable
{
    //公告
    public string txt;
    //分享描述
    public string desc;
    //分享标题
    public string title;
    //分享链接
    public string url;
    //分享cd（秒）
    public int cd;
    //一天分享多少次
    public int limit;
}
