/// <summary>
/// One cell of the weapon collection: the weapon and the level and stars the cell shows
/// (CollectionPanel fills it with the weapon's max level, start stars and max stars).
/// </summary>
public class CGridData
{
    public int m_weaponId;
    public int m_level;
    public int m_sStar;
    public int m_eStar;
}
