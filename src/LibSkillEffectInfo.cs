/// <summary>
/// Typed BaseInfoLib for SingleSkillEffectInfo entries, adding nothing but an empty constructor.
/// </summary>
public class LibSkillEffectInfo : BaseInfoLib<SingleSkillEffectInfo>
{
    public LibSkillEffectInfo()
    {

    }
}
