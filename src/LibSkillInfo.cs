/// <summary>
/// Typed BaseInfoLib for SingleSkillInfo entries, adding nothing but an empty constructor.
/// </summary>
public class LibSkillInfo : BaseInfoLib<SingleSkillInfo>
{
    public LibSkillInfo()
    {

    }
}
