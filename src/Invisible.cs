using UnityEngine;

/// <summary>
/// 隐形：透明关卡（LevelSpecial.Transparent）里，物件在英雄靠近前不显示。
/// Sits on a map piece next to its own script. In a transparent level the piece is placed undrawn
/// unless the hero has steal defence (显身防御); its "detec" child is a wide collider, and when the
/// hero touches it (HeroContact) BeTrig draws the piece. It only changes drawing; the piece's
/// collisions work as usual.
/// </summary>
public class Invisible : MonoBehaviour
{
    private bool hidden;

    public void revive(prefabInfo info)
    {
        hidden = (MapRoot.Instance.LevelConfig & LevelSpecial.Transparent) != 0
                 && !BattleData.GetInstance().hero.IsStealDefend();
        SetVisible(!hidden);
    }

    public void BeTrig()
    {
        if (!hidden)
        {
            return;
        }
        hidden = false;
        SetVisible(true);
    }

    private void SetVisible(bool visible)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = visible;
        }
    }
}
