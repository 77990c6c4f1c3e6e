using UnityEngine;

/// <summary>
/// 物件存活状态：池中物件的存活与被锁定标记。
/// The owning piece copies its IsDie here on every change. Targeted is set when homing shots pick
/// the piece (GameObjPool.GetInScreenLiveObj), so two shots do not chase the same one; the piece
/// clears it when it dies, hides or is revived.
/// </summary>
public class ItemLife : MonoBehaviour
{
    public bool IsDie;
    public bool Targeted;
}
