/// <summary>
/// Payment record struct holding a PayType, an id, a name and a double value.
/// </summary>
public struct PayData
{
	public PayType _payType;
	public string _payId;
	public string payName;
	public double value;
}

public enum PayType
{
	Pay_Shop = 0,
	Pay_Gift = 1,
	Pay_Battle = 2,
	Pay_UnlockChapter = 3
}
