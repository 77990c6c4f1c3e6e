/// <summary>
/// How a hero was obtained, written into the hero row's upStarNum column by
/// DBHeroLib.AddSingleInfo. A hero that comes whole at its max level is stored with 2, as the
/// max-level buys do (HeroInfo.DoBuyHeroForCall, HeroCallPanel.DoBuyHero); fragments give the hero
/// at its max level too (NeedBar.OnClickBtGet).
/// </summary>
public enum HeroGetType : int
{
	CLIP = 2,
}
