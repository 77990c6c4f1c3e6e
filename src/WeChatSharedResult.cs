/// <summary>
/// Share result codes, with SECCESS as 0 and the others following.
/// </summary>
public enum WeChatSharedResult : int
{
	SECCESS = 0,
	CANCEL,
	DENIED,
}
