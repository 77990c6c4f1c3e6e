/// <summary>
/// 引导步骤: guide step ids that code outside the guide triggers compares with
/// GuideManager.GetCurStep().
/// </summary>
public enum GuideStep : int
{
    /// <summary>
    /// Pick the hero in the hero screen's carousel (HeroScroll stops scrolling during it); it comes
    /// just before step 19, the hero level-up that HeroInfo makes free.
    /// </summary>
    GuideSelectHero = 18,
}
