/// <summary>
/// Table of SingleHeroSound rows, offering only the lookups of its base.
/// </summary>
public class LibHeroSound : BaseInfoLib<SingleHeroSound>
{
    public LibHeroSound()
    {

    }
}
