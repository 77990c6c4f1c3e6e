/*
 * Tag strings gathered in one place for comparisons; Tag_Player matches Unity's built-in "Player"
 * tag. The fields are static but not readonly.
 */
using UnityEngine;

public class MyTags
{
    public static string Tag_Bullet = "bullet";
    public static string Tag_Hurt = "hurt";
    public static string Tag_Player = "Player";
    public static string Tag_Fix = "fix";
    public static string Tag_Curve = "curve";
    public static string Tag_Coin = "coin";
    public static string Tag_Fruit = "fruit";
    public static string Tag_Bat = "bat";
    public static string Tag_ScreenAtk = "ScreenAtk";
    public static string Tag_NoWallAtk = "nowall";
}
