/// <summary>
/// Table of SingleBattleLimitInfo rows, offering only the lookups of its base.
/// </summary>
public class LibBattleLimitInfo : BaseInfoLib<SingleBattleLimitInfo>
{
    public LibBattleLimitInfo()
    {

    }
}
