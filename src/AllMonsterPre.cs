using UnityEngine;

/// <summary>
/// 战斗中所有可复用物体(怪物、水果、金币、障碍、特效)的预制件
/// Hands out the battle prefab of each pooled object by name, loaded from
/// Resources "Prefab/monster/&lt;name&gt;" (e.g. "coin", "bat", "score100", "spawnTrigger").
/// </summary>
public class AllMonsterPre
{
    private const string PREFAB_PATH = "Prefab/monster/";

    private static AllMonsterPre _instance;

    public static AllMonsterPre GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AllMonsterPre();
        }
        return _instance;
    }

    /// <summary>
    /// Returns null when no prefab has that name, as Resources.Load does.
    /// </summary>
    public GameObject GetPreFab(string name)
    {
        return Resources.Load<GameObject>(PREFAB_PATH + name);
    }
}
