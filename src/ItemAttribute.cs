using UnityEngine;

/// <summary>
/// 物件属性：地图物件（和子弹）携带的奖励、伤害与元素。
/// Obstacles and pickups copy coin, score, energy, Damage and nElement from their prefabInfo in
/// revive; they pay coin/score/energy when broken and deal Damage of element nElement on contact.
/// </summary>
public class ItemAttribute : MonoBehaviour
{
    public int coin;
    public int score;
    public int energy;
    public int Damage;
    /// <summary>
    /// Element as its Attr number (the map files store it as an int).
    /// </summary>
    public int nElement;

    /// <summary>
    /// The same element as nElement, as an Attr.
    /// </summary>
    public Attr element
    {
        get { return (Attr)nElement; }
        set { nElement = (int)value; }
    }
}
