using System.Collections.Generic;

/// <summary>
/// 宏定义: the build switches the game checks at run time. They are fixed when the game is built, as the
/// engine's scripting define symbols are: the project's DefineConstants (none by default;
/// tools/make-gamedb.sh builds with CREATE_DB for its own run).
/// </summary>
public class Macros
{
    private static Macros _instance;

    private HashSet<string> _defineSet = new HashSet<string>
    {
#if TEST
        "TEST",
#endif
#if CREATE_DB
        "CREATE_DB",
#endif
#if DELETE_ALL
        "DELETE_ALL",
#endif
    };

    public static Macros GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Macros();
        }
        return _instance;
    }

    public bool HasMacroDefine(string name)
    {
        return _defineSet.Contains(name);
    }
}
