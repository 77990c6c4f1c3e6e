/// <summary>
/// 五星宝箱: the five-star box of the lucky box panel: the lucky box on column 3 of the odds tables.
/// </summary>
public class FiveStarBar : LuckyBar
{
    protected override string BoxName
    {
        get { return "五星宝箱"; }
    }

    protected override double StarOdds(SingleOtherProbabilityInfo info)
    {
        return info.m_probability3;
    }

    protected override double WeaponOdds(SingleProbabilityInfo info)
    {
        return info.m_probability3;
    }
}
