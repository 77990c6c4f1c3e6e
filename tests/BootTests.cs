/*
 * Starts the game on a fresh save, checks the database file, the player's starting values and the
 * default rows, then restarts on the same save to check that a changed coin value is read back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartCopiesTheSaveWithDefaultRowsAndGivesFirstLoginValues()
    {
        string save = World.StartGame();
        Assert.Equal("Main", World.Scene);
        Assert.True(File.Exists(Path.Combine(save, "game.db")));
        PlayerData player = BaseAllSceneSingleton<PlayerData>.GetInstance();
        Assert.Equal(1400, player.m_coin);
        Assert.Equal(0, player.m_diamond);
        Assert.Equal(20, player.m_power);
        DataMgr data = BaseAllSceneSingleton<DataMgr>.GetInstance();
        // The expected hero id comes from the config table rather than a fixed number, so the
        // check follows whichever hero the table unlocks by default.
        int defaultHero = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetDefaultUnlockHeroInfo().m_id;
        Assert.True(data.m_dbHeroLib.hasOwnHero(defaultHero));
        Assert.NotNull(data.m_dbToolLib.GetInfoByToolId(500001));
    }

    [Fact]
    public void SecondStartKeepsWhatTheFirstSaved()
    {
        string save = World.StartGame();
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin = 777;
        World.StartGame(save);
        Assert.Equal(777, BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin);
    }
}
