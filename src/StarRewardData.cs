/// <summary>
/// Holds one star box reward: its type, id string and amount.
/// </summary>
public class StarRewardData
{
    public StarBoxRewardType m_type;
    public string m_id;
    public int m_num;
}
