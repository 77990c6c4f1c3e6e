/// <summary>
/// Cost currencies: cost_null is -1, coin is 1 and diamond is 2, which leaves 0 unnamed.
/// </summary>
public enum costType : int
{
	cost_null = -1,
	coin = 1,
	diamond = 2,
}
