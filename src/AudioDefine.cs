/*
 * Maps game and UI events to audio clip names, which SoundManager loads from the Resources
 * "Audio/" folder; callers pass a field either wrapped in MicData for the PLAY_BGM and PLAY_EFFECT
 * messages or straight to PlayEffect.
 */
using UnityEngine;

public class AudioDefine
{
    public static string skill_Warn = "warn";
    public static string skill_Prepare = "skill_attack04";
    public static string skill_Shield = "sheld03";
    public static string skill_ShieldLei = "sheld02";
    public static string skill_Super = "skill_giant";
    public static string skill_ShieldBroke = "sheldDes";
    public static string get_Tool = "getTool";
    /// <summary>
    /// skill_Rush and skill_Blink hold the same name, so both events play one clip; the same holds
    /// for bamboo_Out with bamboo_Shoot and panel_PopOut with panel_PopIn.
    /// </summary>
    public static string skill_Rush = "rush";
    public static string skill_Blink = "rush";

    public static string item_Boom = "battle_boom03";
    public static string get_Coin = "battle_gold";
    public static string bamboo_Out = "block_attack02";
    public static string bamboo_Shoot = "block_attack02";
    public static string kill_Fruit = "battle_fruit";
    public static string kill_Sushi = "battle_sushi";

    /// <summary>
    /// panel_Win and ui_Star share a clip name too. The fields are static but not readonly, so code
    /// can reassign them at runtime.
    /// </summary>
    public static string panel_Win = "ui_reward01";
    public static string bgm_Win = "battleWin";
    public static string bgm_Lose = "battleLose";
    public static string panel_Revive = "lose";
    public static string panel_PopOut = "ui_out001";
    public static string panel_PopIn = "ui_out001";
    public static string btn_Normal = "ui_click003";

    public static string ui_GetHeart = "ui_getheart";
    public static string ui_GetGold = "ui_getgold";
    public static string ui_bgShop = "bgShop";
    public static string ui_levelUp = "ui_levelUp";
    public static string ui_Star = "ui_reward01";
    public static string ui_Card = "ui_card";
    public static string ui_Dajiang = "ui_dajiang";
    public static string ui_fight001 = "ui_fight001";
    public static string ui_fight002 = "ui_fight002";

}
