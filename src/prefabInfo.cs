using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地图物件数据：地图 XML 里一个物件（asset 决定类型）的全部参数。
/// MapDataParser fills one per object; MapRoot.CreateMap places it and hands it to the piece's
/// revive(prefabInfo). Positions, distances and speeds keep the units the XML uses (the readers
/// convert pixels with ScreenAdjust.Pix2Unit where they need to).
/// </summary>
public class prefabInfo
{
    /// <summary>
    /// The asset name: coin, fruit, fix, pop, line, meteorites, curve, miling, lock, bat, speed,
    /// swing, tool, guide or other.
    /// </summary>
    public string Obj;
    /// <summary>
    /// Position inside its group, relative to the group's base point.
    /// </summary>
    public Vector3 Pos;
    public Vector3 Rotation;
    public Vector3 Scale;

    /// <summary>
    /// Sprite name under MapRoot.obstacles for obstacles; the prefab name for "other" objects.
    /// </summary>
    public string Res;
    public int Damage;
    public Vector2 Offset;
    public Vector2 Size;
    public int nCoin;
    public int nScore;
    public int nEnergy;
    public int nItem;
    public int nElement;

    /// <summary>
    /// Coin colour, fruit type or pop type, depending on the asset.
    /// </summary>
    public int CoinColor;

    //pop
    public Vector3 PopTarget;
    public float PopTime;

    /// <summary>
    /// Local position of the "trigger" child of pop, line, meteorites, curve, miling, lock and bat.
    /// </summary>
    public Vector3 TriggerPos;

    //line / meteorites / bat
    public Vector2 Direction;
    public float Distance;
    public float Speed;
    public float RotateSpeed;
    public int IsVision;
    public int IsVisionEnd;

    //curve
    public List<Vector3> Wps = new List<Vector3>();
    public float CurveTime;

    //miling
    public int MilingDir;

    //lock / bat
    public float LockTime;
    public float DelayTime;
    public float LockSpeed;
    public float FlyEndPos;

    //speed
    public float ExtraSpeed;

    //swing
    public Vector2 Anchor;

    //tool
    public int SkillId;

    //guide
    public int GuideId;
    public int GuideBackId;
    public int GuideT;
    public int GuideAllowJump;
    public int GuideNext;
    public int ShowMask;
    public int ShowHand;
    public string GuideDesc;
}
