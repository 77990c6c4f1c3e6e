using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Hub;

/// <summary>
/// Helpers of the level map, mode lobby and result tests: the player's way to the map and lobbies, and runs won or lost
/// the way the battle ends them.
/// </summary>
public static class LevelWorld
{
    /// <summary>The hub after the day's popups (Hub.Enter), with a fighting hero: the hub lets no one into a level or mode without one.</summary>
    public static string Start(string save = null)
    {
        save = Hub.Enter(save);
        if (Player.m_curFightingHeroId == 0) PickHero();
        return save;
    }

    /// <summary>The hero screen once and back, as a new player meets it: its first visit picks the first hero to fight (HeroScroll.ResetHero).</summary>
    public static void PickHero()
    {
        HeroTests.OpenHeroScreen();
        Do("click HeroInfo OnClickBtBack");
        WaitForScene("Main");
    }

    public static void WaitForScene(string scene, float seconds = 5)
    {
        Assert.True(World.RunUntil(() => World.Scene == scene, seconds), "never reached " + scene + ", at " + World.Scene);
        Do("wait 0.5");
    }

    /// <summary>The hub's level button.</summary>
    public static void OpenLevelMap()
    {
        Do("click Main OnClickBtLevel");
        WaitForScene("SelectLevel");
    }

    public static SelectLevel Map
    {
        get { return BaseSingleSceneSingleton<SelectLevel>.GetInstance(); }
    }

    /// <summary>The level point of that level number on the chapter shown.</summary>
    public static LevelPoint Point(int levelName)
    {
        return Map.m_mapList[1].m_pointList.Find(p => p.m_data.m_levelName == levelName);
    }

    public static int Stars(LevelPoint point)
    {
        return point.m_starList.FindAll(s => s.activeSelf).Count;
    }

    /// <summary>The active component of that type, or null.</summary>
    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>Taps a point, Start on its popup: the ready panel of that level.</summary>
    public static FightReadyPanel OpenReadyPanel(int levelName)
    {
        Do("click point_1" + ((levelName - 1) % 10 + 1).ToString("00") + "/m_button", "wait 1");
        BasePanel popup = Find<BasePanel>();
        Assert.NotNull(popup);
        Do("click " + popup.GetType().Name + " OnClickBtStart", "wait 1.5");
        FightReadyPanel ready = Find<FightReadyPanel>();
        Assert.NotNull(ready);
        return ready;
    }

    public static DBSinglePoint PointRow(int levelName)
    {
        return Data.m_dbPointLib.GetInfoByPointName(levelName);
    }

    /// <summary>
    /// Into the battle of that level the way a player starts it: from the hub's level button, the map, or a won level's
    /// way back to the map; its point and popup (unless its ready panel is open already), the ready panel's Start.
    /// </summary>
    public static void Fight(int levelName)
    {
        if (World.Scene == "Main") OpenLevelMap();
        if (World.Scene == "Win") Do("click Win GotoMain");
        WaitForScene("SelectLevel");
        if (Find<FightReadyPanel>() == null) OpenReadyPanel(levelName);
        Do("click FightReadyPanel OnClickBtGameStart");
        WaitForScene("test", 10);
    }

    /// <summary>
    /// That level won as the game ends it, by a player past the tutorial (GuideTests): the battle, those commands on
    /// the way, the climb to its end line, its rewards, the Win scene. Returns the coins held just before Win credited
    /// the run's.
    /// </summary>
    public static int WinLevel(int levelName, params string[] commands)
    {
        GuideManager.GetInstance().SetCurStep(GuideManager.OVER_STEP);
        Fight(levelName);
        Do(commands);
        Assert.True(World.RunUntil(() => BattleData.GetInstance().GameOver, 10), "the hero never reached the end");
        int coins = BattleTests.TakeTheRewardsToWin();
        Assert.True(coins >= 0, "the rewards never led to Win");
        return coins;
    }

    /// <summary>That level lost as the game ends it: the battle, the hero falls, no revive is taken, the Lose scene.</summary>
    public static void LoseLevel(int levelName)
    {
        Fight(levelName);
        Do("click HeroLife Die");
        WaitForScene("Lose", 15);
    }

    /// <summary>An endless run from the hub (or its ready panel, when open), its hero fallen after those commands with no revive taken, and its result.</summary>
    public static void FallInEndlessRun(params string[] commands)
    {
        if (Find<FightReadyPanel>() == null) Do("click Main OnClickBtEndless", "wait 1.5");
        Do("click FightReadyPanel OnClickBtGameStart");
        WaitForScene("test", 10);
        Do(commands);
        Do("click HeroLife Die");
        WaitForScene("EndEndless", 15);
        Do("wait 1");
    }

    public static int ItemCount(int itemId)
    {
        return Data.m_dbItemLib.GetInfoByItemId(itemId).m_num;
    }

    /// <summary>The rows of a table of the saved database, read back from the file.</summary>
    public static List<List<string>> Rows(string table, params string[] columns)
    {
        Data.m_db.OpenDB();
        try
        {
            return Data.m_db.GetAllTable(table, columns);
        }
        finally
        {
            Data.m_db.CloseDB();
        }
    }
}
