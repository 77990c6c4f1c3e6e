/// <summary>
/// Plain data holder for a friend's id, head id and current level.
/// </summary>
public class FriendData
{
	//对应数据库字段
	public int m_id;
	public string m_headId;
	public int m_curLevel;
}
