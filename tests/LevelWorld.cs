using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Hub;

/// <summary>
/// Helpers of the level map, mode lobby and result tests: the player's way to the map and lobbies, and a run left
/// finished the way the battle leaves it.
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
    /// What the map, the ready panel and the battle leave behind a finished run of that mode: the clicked level and
    /// map, the battle model, the scene manager inside "test", and the run's score, meters, coins and materials
    /// (BattleData as BattleManager fills it; the score is the distance score, no bonus).
    /// </summary>
    public static BattleData FinishedRun(BattleModel model, int score, int coin, float meter = 100, int levelName = 0)
    {
        Player.m_curBattleModel = model;
        if (levelName != 0)
        {
            Player.m_curClickPointName = levelName;
            Player.m_curClickMapId = ChapterOf(levelName);
        }
        SceneMgr scenes = SceneMgr.GetInstance();
        scenes.m_preScene = scenes.m_nextScene;
        scenes.m_nextScene = "test";
        BattleData run = BattleData.GetInstance();
        run.State = BattleState.Over;
        run.distanceScore = score;
        run.fruitScore = 0;
        run.obstacleScore = 0;
        run.weaponScoreRatio = 0;
        run.heroScoreRatio = 0;
        run.heroCoinRatio = 0;
        run.coin = coin;
        run.flycoin = 0;
        run.meter = meter;
        run.damg = 0;
        run.MaterialIDList.Clear();
        run.MaterialList.Clear();
        return run;
    }

    static int ChapterOf(int levelName)
    {
        return Config.libChapterInfo.GetInfoList()[(levelName - 1) / 10].m_id;
    }

    /// <summary>A level won with that score, as BattleManager.GameOverClear(true) ends it: progress stored, then Win.</summary>
    public static void WinLevel(int levelName, int score, int coin = 0)
    {
        FinishedRun(BattleModel.BATTLE_LEVEL, score, coin, 100, levelName);
        Player.UpdateCurPointId();
        SceneManager.LoadScene("Win");
        WaitForScene("Win");
    }

    /// <summary>A level lost, as BattleManager.GameOverFailGoTo ends it.</summary>
    public static void LoseLevel(int levelName, int score)
    {
        FinishedRun(BattleModel.BATTLE_LEVEL, score, 0, 50, levelName);
        SceneManager.LoadSceneAsync("Lose");
        WaitForScene("Lose");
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
