/// <summary>
/// Table of SingleHelpInfo rows, offering only the lookups of its base.
/// </summary>
public class LibHelpInfo : BaseInfoLib<SingleHelpInfo>
{
    public LibHelpInfo()
    {

    }
}
