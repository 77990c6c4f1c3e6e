/// <summary>
/// Table of SingleMapInfo rows, offering only the lookups of its base.
/// </summary>
public class LibMapInfo : BaseInfoLib<SingleMapInfo>
{
    public LibMapInfo()
    {

    }
}
