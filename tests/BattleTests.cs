using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle (scene "test"): jobs E01-E16 from the start, then the rules they rest on.</summary>
public class BattleTests
{
    static PlayerData Player => PlayerData.GetInstance();
    static BattleData Run => BattleData.GetInstance();

    /// <summary>
    /// From the start into a battle the way the ready panel sends the player: the hero screen visited, the level
    /// clicked, the mode set, then LoadScene("test"); returns once the hero stands in the built map.
    /// </summary>
    static void EnterBattle(BattleModel model, int level = 1, int weapon = 0)
    {
        LevelWorld.Start();
        if (weapon != 0) Wear(weapon);
        Enter(model, level);
    }

    /// <summary>The fighting hero wears a new weapon of that id, as the ready panel's quick equip does.</summary>
    static void Wear(int weapon)
    {
        DataMgr data = DataMgr.GetInstance();
        data.m_db.OpenDB();
        DBSingleHero hero = data.m_dbHeroLib.GetInfoByHeroId(Player.m_curFightingHeroId);
        data.m_dbWeaponLib.AddSingleInfo(weapon, 1, 1, 0);
        hero.m_wearWeaponId = data.m_dbWeaponLib.GetLaseInfo().m_id;
        data.m_db.CloseDB();
    }

    static void Enter(BattleModel model, int level)
    {
        GuideManager.GetInstance().SetCurStep(GuideManager.OVER_STEP);   // a player past the tutorial (GuideTests)
        Player.m_curClickPointName = level;
        Player.m_curBattleModel = model;
        SceneMgr.GetInstance().LoadScene("test", true);
        Assert.True(World.RunUntil(() => World.Scene == "test" && Run.hero != null && Run.hero.AnyHeroAble() && MapRoot.Instance.Inited, 10),
            "the battle never started");
        World.Do("wait 0.2");
    }

    static Transform Hero => Run.hero.GetHero();

    /// <summary>Runs single frames until the condition holds, at most that many seconds.</summary>
    static bool FrameUntil(System.Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Time.unscaledDeltaTime) Engine.Step();
        return condition();
    }

    /// <summary>An object of the battle scene by name, active or not; loose objects (map pieces) when active.</summary>
    static GameObject Find(string name)
    {
        GameObject scene = SceneMgr.GetInstance().m_goCurScene;
        Transform found = scene == null ? null : scene.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
        return found != null ? found.gameObject
            : Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    static int Hearts => Enumerable.Range(1, 5).Count(i => Find("h" + i).activeSelf);

    /// <summary>
    /// After the level's end: the coin reward's button, then whatever offer was drawn, until the Win scene; the coins the
    /// player held just before Win credited the run's, or -1 if Win never came.
    /// </summary>
    internal static int TakeTheRewardsToWin(System.Action onGift = null)
    {
        if (!World.RunUntil(() => Find("singleReward").activeSelf, 3)) return -1;
        World.Do("wait 0.6");                                            // its entry, before a tap can reach it
        World.Do("click SingleReward OnclickBtn");
        int coins = -1;
        return World.RunUntil(() =>
        {
            if (World.Scene == "Win") return true;
            if (Find("singleReward3").activeSelf)
            {
                onGift?.Invoke();
                World.Do("click EndBuyPop OnclickClose");
            }
            else if (Find("cardGroup").activeSelf) World.Do("click CardGroupPanel OnClickCard 0");
            coins = Player.m_coin;
            return false;
        }, 8) ? coins : -1;
    }

    [Fact]
    public void E01_StartUpBuildsTheHeroTheHudAndTheParsedMap()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL);
        Assert.Equal(101, MapRoot.Instance.LevelMapId);
        Assert.Equal("hero01", Run.heroName);
        Assert.Equal(3, Hearts);
        Assert.NotNull(Find("end(Clone)"));
        Assert.NotNull(Find("fix(Clone)"));
        Assert.True(Find("RunnerProgress").activeInHierarchy);
        Assert.False(Find("FeverProgress").activeSelf);
    }

    [Fact]
    public void E01_AMapReadsItsDecimalsAlikeOnADeviceThatWritesThemWithAComma()
    {
        CultureInfo was = CultureInfo.DefaultThreadCurrentCulture;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        try
        {
            EnterBattle(BattleModel.BATTLE_LEVEL);
            Assert.Equal(-3.14f, Find("fix(Clone)").transform.position.x, 3);   // map 101 puts it at x -3.14
        }
        finally
        {
            CultureInfo.DefaultThreadCurrentCulture = was;
        }
    }

    [Fact]
    public void E02_TheHeroClimbsAndATapJumpsToTheOtherWall()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL);
        World.Do("wait 0.6");
        float y = Hero.position.y;
        Assert.True(Hero.position.x > 3f);
        World.Do("touch 300 600");
        World.Do("wait 0.5");
        Assert.True(Hero.position.x < -3f, "the tap did not take the hero to the left wall");
        Assert.True(Hero.position.y > y + 1f);
        Assert.True(Run.meter > 0);
        Assert.True(int.Parse(Text("Meter")) > 10);
        Assert.True(Camera.main.transform.position.y > Hero.position.y);   // the camera follows, the hero low on the screen
        World.Do("touch 300 600");                                          // the hero's jump level allows one more jump in the air
        World.Do("wait 0.1");
        Assert.Equal(HeroState.Jump1, Hero.GetComponent<HeroMove>().curHeroState);
        World.Do("touch 300 600");
        Assert.Equal(HeroState.Jump2, Hero.GetComponent<HeroMove>().curHeroState);
        World.Do("touch 300 600");                                          // but no third
        Assert.Equal(HeroState.Jump2, Hero.GetComponent<HeroMove>().curHeroState);
        World.Do("wait 0.5");
        Assert.True(Hero.position.x < -3f);
    }

    [Fact]
    public void E03_FruitCoinsAndAToolOnTheWayRaiseScoreCoinsAndEnergyAndFireTheToolsSkill()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL, 1, 300002);
        Assert.True(World.RunUntil(() => Run.fruitScore >= 100 && Run.coin >= 30, 3), "the fruits and coins were not all taken");
        Assert.Equal(30, Run.coin);                      // a silver coin of 10, a gold one worth twice that
        Assert.True(int.Parse(Text("Score")) >= 100);
        Assert.True(World.RunUntil(() => Run.energy == 100, 1));   // two energy orbs of 50 reached the skill button
        World.Do("wait 0.1");
        Assert.Equal("30", Text("Coin"));
        Assert.Equal(1f, Find("EnergyProgress").GetComponent<Image>().fillAmount);
        // The magnet tool: its name floats up, and the coin in the middle of the shaft flies to the hero.
        Assert.True(World.RunUntil(() => Find("toolbar(Clone)") != null, 2), "the tool was not picked up");
        Assert.Equal("磁铁", Find("toolbar(Clone)").GetComponent<ToolBar>().txt.text);
        Assert.True(World.RunUntil(() => Run.coin == 40, 2), "the magnet drew no coin");
    }

    [Fact]
    public void E04_AnObstacleOnTheOtherWallCostsAHeart()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL);
        World.Do("wait 0.6");
        World.Do("touch 300 600");
        Assert.Equal(3, Hearts);
        Assert.True(World.RunUntil(() => Hearts == 2, 3), "the obstacle never hurt the hero");
        Assert.False(Hero.GetComponent<HeroLife>().IsDie);
        Assert.Equal(0, Run.obstacleScore);              // a hurt hero does not break it

        EnterBattle(BattleModel.BATTLE_LEVEL, 7);                       // level 7: map 104, a transparent level
        SpriteRenderer hidden = Find("fix(Clone)").GetComponent<SpriteRenderer>();
        Assert.False(hidden.enabled);                                    // undrawn until the hero comes near
        Assert.True(World.RunUntil(() => hidden.enabled, 2), "the obstacle never showed");
        Assert.True(Hero.position.y < hidden.transform.position.y - 1f);
    }

    [Fact]
    public void E06_FullEnergyFiresTheWeaponSkill()
    {
        EnterBattle(BattleModel.BATTLE_ENDLESS, 1, 300002);
        Assert.True(World.RunUntil(() => Run.IsEnergyFull(), 15), "the fruit never filled the energy");
        World.Do("wait 0.5");
        Assert.True(Find("skillTool").activeSelf);
        World.Do("click SkillButton HeroSkill");
        HeroMove move = Hero.GetComponent<HeroMove>();
        Assert.True(move.IsShield);                       // the ice gloves' skill: a shield
        Assert.True(Run.IsOnEnergySKill);
        Assert.NotNull(Hero.GetComponentInChildren<Shield>());
        World.Do("wait 0.5");
        Assert.InRange(Run.energy, 50, 99);               // the bar drains over the skill's 5 s
        World.Do("touch 300 600");                        // on the left wall, the hero drawn mirrored
        Assert.True(World.RunUntil(() => !Run.IsOnEnergySKill && Run.IsEnergyFull(), 30), "the energy never filled again");
        World.Do("wait 0.5");
        World.Do("click SkillButton HeroSkill");
        Assert.Equal(Vector3.one, Hero.GetComponentsInChildren<Transform>().First(t => t.name == "skill_preparing(Clone)").localScale);
        Assert.Equal(0.2f, Time.timeScale);               // the skill's slow-down
        World.Do("click HeroLife Die");                   // a fall within it
        World.Do("wait 1");
        Assert.Equal(1f, Time.timeScale);                 // still runs out, for the fall and the revive offer
    }

    [Fact]
    public void E15_TheLevelsEndScoresTheRunAndLeadsThroughTheRewardsToTheWinScene()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL);
        int coins = Player.m_coin;
        Assert.True(World.RunUntil(() => Run.GameOver, 5), "the hero never reached the end");
        Assert.Equal(100, (int)Run.meter);               // the end line at the level's 100 m
        Assert.True(World.RunUntil(() => Find("singleReward").activeSelf, 3), "no coin reward after the win effect");
        Assert.Equal("X 100", Find("singleReward").GetComponent<SingleReward>().numTxt.text);
        World.Do("wait 0.6");
        int before = Player.m_coin;
        World.Do("click SingleReward OnclickBtn");
        World.Do("click SingleReward OnclickBtn");               // a second tap before it has closed
        Assert.Equal(before + 100, Player.m_coin);
        bool giftOffered = false;
        // Then a card group, the level's gift pack or nothing, drawn by the map's weights.
        Assert.True(TakeTheRewardsToWin(() => giftOffered = true) >= 0, "the rewards never led to the Win scene");
        DBSinglePoint point = DataMgr.GetInstance().m_dbPointLib.GetInfoByPointName(1);
        Assert.Equal(Run.GetTotalScoreWithRatio(), (int)point.m_curScore);
        Assert.True(Player.m_coin >= coins + 200);       // the level's coins, at the win and on the reward's button
        if (giftOffered)                                 // closing the time-limited pack starts its offer
            Assert.Contains(DataMgr.GetInstance().m_dbGiftLib.m_infoList, g => g.m_id == 5);
    }

    [Fact]
    public void E15_AWinLeftWhileItsScoreStillCountsUpLogsNoError()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL);
        Assert.True(World.RunUntil(() => Run.GameOver, 5));
        Assert.True(TakeTheRewardsToWin() >= 0);
        System.IO.StringWriter log = new System.IO.StringWriter();
        Engine.LogWriter = log;
        World.Do("wait 1.5");                                            // the door opens, the count-up begins
        World.Do("key Escape");                                          // back to the map before the bonuses count
        LevelWorld.WaitForScene("SelectLevel");
        World.Do("wait 2");
        Engine.LogWriter = null;
        Assert.DoesNotContain("Warning", log.ToString());
    }

    [Fact]
    public void E09_FeverInAnEndlessRunFliesTheHeroOnAfterItsMeters()
    {
        EnterBattle(BattleModel.BATTLE_ENDLESS);
        Assert.True(Find("FeverProgress").activeSelf);
        Assert.False(Find("RunnerProgress").activeSelf);
        World.Do("wait 5");
        Assert.InRange(int.Parse(Text("ProgressNum").Split('/')[0]), 200, 250);   // about 45 m a second
        Assert.True(World.RunUntil(() => Run.meter >= 480, 6));
        Assert.False(MapRoot.Instance.FeverOut);                          // not before its 500 m
        Assert.EndsWith("/500m", Text("ProgressNum"));
        Assert.True(World.RunUntil(() => MapRoot.Instance.FeverOut, 10), "no fever after 500 m");
        float y = Hero.position.y;
        Assert.True(Hero.GetComponent<HeroMove>().IsRush);    // the fever flight
        Assert.True(Run.NoOption);                             // no jumps during it
        World.Do("wait 0.5");
        Assert.Equal("0/500m", Text("ProgressNum"));
        Assert.True(World.RunUntil(() => !MapRoot.Instance.FeverOut && !Run.NoOption, 5), "the fever flight never ended");
        Assert.True(Hero.position.y > y + 13f);
        Assert.False(Hero.GetComponent<HeroLife>().IsDie);
    }

    // E11, F05
    [Fact]
    public void E11_ALimitedRunFromItsLobbyEndsWhenItsTimeRunsOutWithTheMaterialsItsDistanceReachedAndItsCoins()
    {
        LevelWorld.Start();
        Player.SetData("unlockForLimit", 1);
        MSGCenter.GetInstance().RunListener("updateMaterial", null);     // the unlock draws the lobby's three rewards, as clearing level 3 does
        int coins = Player.m_coin;
        FightFromTheLobby("Limit");
        int[] drawn = Hub.Data.m_dbLimitRewardLib.GetRewardIdList().ToArray();
        int[] owned = drawn.Select(LevelWorld.ItemCount).ToArray();
        Assert.False(Find("RunnerProgress").activeSelf);
        World.Do("wait 1");
        Assert.Equal("0:" + (int)Run.lastTime, Find("time(Clone)").transform.Find("txt").GetComponent<Text>().text);
        Assert.InRange(Run.lastTime, 57f, 59.5f);                        // the limit row's 60 s, counted down
        Assert.True(World.RunUntil(() => World.Scene == "EndLimite", 70), "the time ran out but the run went on");
        Assert.Equal(Run.GetTotalScore(), Player.m_battleLimitCurScore);
        Assert.Equal(drawn, Run.MaterialIDList);
        World.Do("wait 1");
        EndLimite end = BaseSingleSceneSingleton<EndLimite>.GetInstance();
        Assert.Equal("3", end.jiesuan3.text);
        Assert.Equal(((int)Run.meter).ToString(), end.jiesuan1.text);
        Assert.Equal(owned.Select(n => n + 1), drawn.Select(LevelWorld.ItemCount));
        Assert.Contains(new List<string> { drawn[0].ToString(), (owned[0] + 1).ToString() }, LevelWorld.Rows("item", "itemId", "num"));
        Assert.Equal(coins + MapRoot.Instance.levelCoin + Run.GetTotalCoinWithRatio(), Player.m_coin);
        Assert.Equal(Run.GetTotalScoreWithRatio(), (int)Player.m_bestScoreLimite);
        Assert.Equal(0f, Player.m_bestScoreEndless);                     // the endless best is the endless mode's own
        // Next: the lobby's ready panel again, over its three rewards shown taken.
        World.Do("click EndLimite NextLevel");
        LevelWorld.WaitForScene("BattleLimit", 10);
        World.Do("wait 1");
        Assert.NotNull(Object.FindObjectOfType<FightReadyPanel>());
        foreach (MaRewardGrid grid in BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance().m_bar.m_gridList)
        {
            Assert.NotEqual("", grid.m_tfName.text);
            Assert.True(grid.m_stateList[2].activeSelf);
        }
    }

    // E11, F06
    [Fact]
    public void E11_APowerRunFromItsLobbyEndsWhenItsChakraRunsOutAndItsRecordRewardIsClaimedInTheLobby()
    {
        LevelWorld.Start();
        FightFromTheLobby("Power");
        World.Do("wait 2");                                              // a point of chakra a second
        Assert.InRange(Run.chacla, 97f, 98.5f);
        Assert.Equal(((int)Run.chacla).ToString(), Find("power(Clone)").transform.Find("txt").GetComponent<Text>().text);
        int coins = Player.m_coin;
        Assert.True(World.RunUntil(() => Run.GameOver, 100), "the chakra ran out but the run went on");
        Assert.True(World.RunUntil(() => World.Scene == "EndPower", 8), "the run's end never led to its result");
        Assert.Equal(coins + MapRoot.Instance.levelCoin, Player.m_coin);     // the end line's coins only
        World.Do("wait 1");
        EndPower end = BaseSingleSceneSingleton<EndPower>.GetInstance();
        Assert.Equal(((int)Run.meter).ToString(), end.jiesuan1.text);
        Assert.Equal(Run.GetTotalCoinWithRatio().ToString(), end.jiesuan2.text);
        Assert.Equal("3", end.powerTxt.text);
        // The lobby: the record rewards its distance reached earned; the first one's tap gives the fragments.
        World.Do("click EndPower GotoMain");
        LevelWorld.WaitForScene("BattlePower", 10);
        PowerModelInfoPanel lobby = BaseSingleSceneSingleton<PowerModelInfoPanel>.GetInstance();
        foreach (ClGrid grid in lobby.m_bar.m_gridList)
        {
            Assert.NotNull(grid.m_ctIcon.Find("m200006(Clone)"));
            Assert.Equal(new[] { "英雄碎片", "x10" }, new[] { grid.m_tfName.text, grid.m_tfNum.text });
            Assert.True(grid.m_stateList[1].activeSelf);
        }
        Player.AddMateralToDB(200006, 3);                                 // fragments held before add to the claim
        World.Do("click m_bar/m_gridList[0]/m_ctIcon/m200006(Clone)");
        Assert.True(lobby.m_bar.m_gridList[0].m_stateList[2].activeSelf);
        Assert.Equal(13, LevelWorld.ItemCount(200006));
        // Enough fragments: the hero they make.
        Assert.True(lobby.m_needBar.m_btGet.interactable);
        World.Do("click NeedBar OnClickBtGet");
        Assert.True(Hub.Data.m_dbHeroLib.hasOwnHero(100006));
        Assert.Equal(3, LevelWorld.ItemCount(200006));
    }

    [Fact]
    public void E13_PauseStopsTheRunTheCountdownResumesItAndQuitLeavesForMain()
    {
        EnterBattle(BattleModel.BATTLE_ENDLESS);
        World.Do("click BattleManager PauseGameWithoutParam");
        Assert.True(Find("PauseLayer").activeSelf);
        float y = Hero.position.y;
        World.Do("wait 1");
        Assert.Equal(y, Hero.position.y);
        World.Do("touch 300 600");                        // no jumps while paused
        Assert.True(Hero.position.x > 3f);
        World.Do("click BattleUITxt ShowCountDown");
        Assert.False(Find("PauseLayer").activeSelf);
        Assert.Equal("3", Find("CounterLayer").GetComponent<CountDown>().txt.text);
        World.Do("wait 1.5");
        Assert.Equal("2", Find("CounterLayer").GetComponent<CountDown>().txt.text);
        Assert.Equal(y, Hero.position.y);                 // the count runs on unscaled time
        World.Do("wait 2");
        Assert.False(Find("CounterLayer").activeSelf);
        Assert.True(Hero.position.y > y + 2f);
        World.Do("click BattleManager PauseGameWithoutParam");
        World.Do("click BattleManager GameOver");
        Assert.True(World.RunUntil(() => World.Scene == "Main", 5));
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>Jumps to the left wall whenever the hero runs on the right one, until the left wall's obstacles fell it.</summary>
    internal static void DieOnTheLeftWall()
    {
        Assert.True(World.RunUntil(() =>
        {
            if (World.Scene != "test") return true;
            if (Hero.GetComponent<HeroMove>().curHeroState == HeroState.RunRight && !Run.NoOption) World.Do("touch 300 600");
            return Hero.GetComponent<HeroLife>().IsDie;
        }, 40), "the hero never fell");
    }

    [Fact]
    public void E14_AFallenHeroIsOfferedARevivePaidRevivesAnswerUnpaidAndTheEndlessRunEndsWithItsDistance()
    {
        LevelWorld.Start();
        Player.SetData("unlockForEndless", 1);
        Hub.Do("click Main OnClickBtEndless", "wait 1.5", "click FightReadyPanel OnClickBtGameStart");
        LevelWorld.WaitForScene("test", 10);
        Assert.True(World.RunUntil(() => Run.hero != null && Run.hero.AnyHeroAble() && MapRoot.Instance.Inited, 5));
        World.Do("wait 0.6");
        DieOnTheLeftWall();
        Assert.Equal(0, Hearts);
        Assert.True(World.RunUntil(() => Find("ReviveLayer").activeSelf, 1));
        World.Do("wait 0.1");
        Assert.True(Find("btnRevive1").activeSelf);       // no stored revives: the paid one
        Assert.False(Find("btnRevive2").activeSelf);
        World.Do("click RevivePanel OnClickRevive");
        World.Do("wait 0.5");
        Assert.Equal("15", Billing.LastPayId);            // the first-revive offer
        Assert.Equal(1f, Time.timeScale);                 // unpaid: the game goes on counting down
        Assert.True(Hero.GetComponent<HeroLife>().IsDie);
        int meter = (int)Run.meter;
        Assert.True(World.RunUntil(() => World.Scene == "EndEndless", 6), "the unused revive never ended the run");
        Assert.Equal(meter, (int)Player.m_bestDisEndless);
    }

    /// <summary>Falls on the left wall, waits for the revive panel, takes the revive given by that click and its countdown.</summary>
    static void DieAndRevive(string click)
    {
        DieOnTheLeftWall();
        Assert.True(World.RunUntil(() => Find("ReviveLayer").activeSelf, 1), "no revive offered");
        World.Do("wait 0.1");
        World.Do(click);
        World.Do("wait 0.2");
        Assert.True(Find("CounterLayer").activeSelf);
        Assert.True(World.RunUntil(() => !Hero.GetComponent<HeroLife>().IsDie, 4), "the countdown never revived the hero");
        World.Do("wait 1");
        Assert.Equal(3, Hearts);
    }

    [Fact]
    public void RevivesSpendStoredOnesOrPayAndTheSixthFallEndsTheRun()
    {
        LevelWorld.Start();
        Player.m_reviveTimes = 1;
        Enter(BattleModel.BATTLE_ENDLESS, 1);
        World.Do("wait 0.6");
        DieAndRevive("click RevivePanel OnClickReviveWithChance");     // 1: the stored revive
        Assert.Equal(0, Player.m_reviveTimes);
        Billing.AnswerPaid = true;
        int diamonds = Player.m_diamond;
        DieAndRevive("click RevivePanel OnClickRevive");                // 2: the first paid revive, with 100 diamonds
        Assert.Equal("15", Billing.LastPayId);
        Assert.Equal(diamonds + 100, Player.m_diamond);
        DieAndRevive("click RevivePanel OnClickRevive");                // 3: after it, the normal one
        Assert.Equal("13", Billing.LastPayId);
        DieAndRevive("click RevivePanel OnClickRevive10");              // 4: the pack of ten stores four more
        Assert.Equal("14", Billing.LastPayId);
        Assert.Equal(4, Player.m_reviveTimes);
        Hero.GetComponent<HeroMove>().Super();                          // 5: a fall in giant form
        World.Do("click HeroLife Die");
        DieAndRevive("click RevivePanel OnClickReviveWithChance");
        Assert.Equal(3, Player.m_reviveTimes);
        Assert.True(World.RunUntil(() => Run.hero.transform.localScale.y == 1f, 8), "the hero stayed a giant");
        Assert.Equal(1f, Time.timeScale);
        DieOnTheLeftWall();                                             // 6: no more revives in this run
        Assert.True(World.RunUntil(() => World.Scene == "EndEndless", 2), "a sixth revive was offered");
    }

    [Fact]
    public void E05_AnElementZoneSlowsTimeShowsItsEffectAndWordUntilItsEnd()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL, 3);                       // level 3: map 102, a fire zone in the fog
        Assert.Equal(102, MapRoot.Instance.LevelMapId);
        Assert.True(Find("nightsmall").activeSelf);                      // the fog's small circle of sight
        Assert.True(World.RunUntil(() => Time.timeScale == 0.2f, 2), "the zone never slowed time");
        World.Do("wait 0.5");
        Assert.NotNull(Find("fire(Clone)"));                             // the banner and the burst
        Assert.NotNull(Find("eff_fire(Clone)"));
        Assert.True(World.RunUntil(() => Find("elementword").activeSelf, 2));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(World.RunUntil(() => !Find("elementword").activeSelf, 3), "the zone's end never came");
        World.Do("wait 0.1");
        Assert.Null(Find("fire(Clone)"));
    }

    /// <summary>Tools in the bag, as the ready panel's purchases leave them.</summary>
    static void Buy(params int[] tools)
    {
        DataMgr data = DataMgr.GetInstance();
        data.m_db.OpenDB();
        foreach (int tool in tools) data.m_dbToolLib.UpdateToolNum(tool, 1);
        data.m_db.CloseDB();
    }

    [Fact]
    public void E07_TheHerosPassivesAndTheToolsBoughtStartTheRun()
    {
        LevelWorld.Start();
        Buy(500002, 500004, 500006);                                    // shield, rush, +20% gold
        Enter(BattleModel.BATTLE_LEVEL, 1);
        Assert.Equal(35, Run.GetCoinRatio());                            // the hero's +10% and level bonus +5%, the tool's +20%
        World.Do("wait 1");
        Assert.True(Hero.GetComponent<HeroMove>().IsShield);             // the shield tool at the start
        Assert.Equal("35%", Find("heroInfo(Clone)").GetComponent<HeroShortInfo>().coin.text);
        Assert.True(Find("RushBtn").activeSelf);                         // the rush tool waits for its button
        World.Do("click RushButton OnClick");
        Assert.True(Hero.GetComponent<HeroMove>().IsRush);
        Assert.Equal(500004, Run.rushToolId);
        Assert.True(World.RunUntil(() => Run.GameOver, 3));
        Assert.True(World.RunUntil(() => !Hero.GetComponent<HeroMove>().IsRush, 4));
        Assert.True(TakeTheRewardsToWin() >= 0);                         // the run ends: the rush tool is spent
        Assert.Equal(0, DataMgr.GetInstance().m_dbToolLib.GetInfoByToolId(500004).m_num);
    }

    [Fact]
    public void E08_ShieldAndRushBoughtWithDiamondsMidRun()
    {
        LevelWorld.Start();
        Player.m_diamond = 20;
        Enter(BattleModel.BATTLE_ENDLESS, 1);
        World.Do("wait 1");
        World.Do("click BattleUITxt OnClickShield");
        Assert.Equal(15, Player.m_diamond);
        Assert.True(Hero.GetComponent<HeroMove>().IsShield);
        float speed = Hero.GetComponent<HeroMove>().GetRealSpeed();
        World.Do("click BattleUITxt OnClickRush");
        Assert.Equal(5, Player.m_diamond);
        Assert.True(Hero.GetComponent<HeroMove>().IsRush);
        Assert.True(Hero.GetComponent<HeroMove>().GetRealSpeed() > 2 * speed);
        World.Do("wait 0.5");
        Assert.True(Find("rushBar").activeSelf);
        Assert.InRange(Find("RushProgress").GetComponent<Image>().fillAmount, 0.5f, 0.95f);
        World.Do("click BattleUITxt OnClickRush");                       // refused during a rush
        Assert.Equal(5, Player.m_diamond);
        World.Do("click BattleUITxt OnClickShield");
        Assert.Equal(0, Player.m_diamond);
        World.Do("click BattleUITxt OnClickShield");                     // too few diamonds: the quick buy, for a shield
        Assert.Equal(0, Player.m_diamond);
        Assert.Equal("shield", Run.preTool);
        Assert.Equal(20, Player.m_costDiamondInBattle);
    }

    /// <summary>The quick-buy box the tool button opened: its buy button once it is up, then the payment's answer.</summary>
    static void BuyTheOfferedPack()
    {
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<FastBuyBox>() != null, 2), "no quick-buy box");
        World.Do("wait 1");
        World.Do("click FastBuyBox OnClickBtBuy");
        World.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<FastBuyBox>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void E08_AQuickBuyInBattleGrantsTheWantedToolOnlyWhenPaid()
    {
        LevelWorld.Start();
        Enter(BattleModel.BATTLE_ENDLESS, 1);
        World.Do("wait 1");
        HeroMove move = Hero.GetComponent<HeroMove>();
        World.Do("click BattleUITxt OnClickShield");                     // no diamonds: the recommended diamond pack
        BuyTheOfferedPack();
        Assert.Equal("105", Billing.LastPayId);
        Assert.Equal(0, Player.m_diamond);                               // unpaid: no diamonds, no shield
        Assert.False(move.IsShield);

        Billing.AnswerPaid = true;
        World.Do("click BattleUITxt OnClickRush");
        BuyTheOfferedPack();
        Assert.True(move.IsRush);                                        // paid: the pack's 60 diamonds buy the rush
        Assert.False(move.IsShield);
        Assert.Equal(50, Player.m_diamond);
        Assert.Equal(10, Player.m_costDiamondInBattle);
    }

    [Fact]
    public void E12_TrialPickupsSwapTheHeroOrTheWeaponForTheRun()
    {
        LevelWorld.Start();
        // Level 6 lends hero 100004, as the ready panel sets it up for a level with a restricted hero.
        Player.m_useTempHero = true;
        Player.m_isCacheTempHero = true;
        Player.m_FightHeroData = new FightHeroData(100004, 1, -1, -1);
        Enter(BattleModel.BATTLE_LEVEL, 6);
        Assert.Equal("hero01", Run.heroName);                            // the run starts with the player's hero
        Assert.True(World.RunUntil(() => Find("tryhero(Clone)") != null, 2), "no hero trial offered");
        Assert.Equal(0f, Time.timeScale);
        World.Do("click TryHero OnTryClick");
        Assert.Equal("hero04", Run.heroName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(4, Hearts);                                         // the trial hero's hearts

        Enter(BattleModel.BATTLE_LEVEL, 8);                              // level 8 lends weapon 300008
        Assert.False(Run.HasSkill);
        Assert.True(World.RunUntil(() => Find("tryweapon(Clone)") != null, 2), "no weapon trial offered");
        World.Do("click TryWeapon OnTryClick");
        Assert.True(Run.HasSkill);
        Assert.Contains(Run.ClickSkillList, e => e.m_id == 410003);      // the bow's thunder skill
        Assert.True(Find("skillTool").activeSelf);
    }

    [Fact]
    public void E10_ABossLevelShowsItsBossWhichStrikesTheHerosLaneAndCountsTheDamageItTakes()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL, 5);                        // level 5: map 103, the fox
        Assert.NotNull(Find("bosswarn(Clone)"));
        Assert.NotNull(Find("fox(Clone)"));
        Assert.False(Run.boss.IsAnyBossAble());                          // parked above the screen during the warning
        Assert.True(World.RunUntil(() => Run.boss.IsAnyBossAble(), 6), "the boss never came down");
        // The homing-shot tools on the hero's wall: each pickup fires the tool's ForBoss effect, a shot that flies to
        // the boss and hurts it by one.
        Assert.Equal(2, Object.FindObjectsOfType<Tools>().Length);
        Assert.Equal(0, Run.damg);
        Assert.True(World.RunUntil(() => Run.damg == 2, 4), "the shots never reached the boss");
        Assert.Empty(Object.FindObjectsOfType<Tools>());
        Assert.True(World.RunUntil(() => Hearts < 3, 6), "the fox never struck the hero's lane");
        Assert.False(Run.boss.IsDie);
    }

    [Fact]
    public void AShieldTakesTheHitAndBreaksTheObstacleForItsRewards()
    {
        LevelWorld.Start();
        Player.m_diamond = 5;
        Enter(BattleModel.BATTLE_LEVEL, 1);
        World.Do("wait 0.6");
        World.Do("click BattleUITxt OnClickShield");
        World.Do("touch 300 600");
        Assert.True(World.RunUntil(() => Run.obstacleScore > 0, 3), "the shielded hero never met the obstacle");
        Assert.Equal(3, Hearts);
        Assert.Equal(30, Run.obstacleScore);                             // the obstacle's score and coins
        Assert.True(World.RunUntil(() => Run.coin >= 5 + 3, 2));         // and the three coins it throws out
        Assert.Equal(4, Hero.GetComponentInChildren<Shield>().howManyTimes);
    }

    [Fact]
    public void E04_ObstaclesThatWaitForTheHeroShowAndStrikeOnceHeReachesTheirTrigger()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL, 9);                        // level 9: map 105, an obstacle course on the hero's wall
        LineMoveObstacle line = Object.FindObjectOfType<LineMoveObstacle>();
        LockObstacle lockOn = Object.FindObjectOfType<LockObstacle>();
        Assert.True(line.IsDie);                                         // harmless and undrawn until triggered
        Assert.False(line.GetComponent<SpriteRenderer>().enabled);
        Assert.True(World.RunUntil(() => !line.IsDie, 3), "the hero never reached the line's trigger");
        Assert.True(line.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(3, Hearts);
        Assert.True(World.RunUntil(() => Hearts == 2, 2), "the line never struck");
        Assert.True(lockOn.IsDie);
        // The lock slides onto the hero's wall as he comes, then flies at him.
        Assert.True(World.RunUntil(() => !lockOn.IsDie, 2), "the hero never reached the lock's trigger");
        Assert.True(World.RunUntil(() => Mathf.Abs(lockOn.transform.position.x - Hero.position.x) < 0.01f, 1));
        Assert.True(World.RunUntil(() => Hearts == 1, 3), "the lock never struck");
        Assert.Equal(0, Run.obstacleScore);
    }

    [Fact]
    public void ACurveBrokenOnItsPathStopsThereAndRestsInItsPool()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL, 9);
        CurveObstacle curve = Object.FindObjectOfType<CurveObstacle>();
        Hero.GetComponent<HeroLife>().Imba = 1;                           // unhurt through the course below it
        Assert.True(World.RunUntil(() => !curve.IsDie && curve.transform.position.x > 1f, 10), "the curve never set off");
        World.Do("click CurveObstacle Die");                             // struck on its way, as a bullet does
        World.Do("wait 1");
        Assert.Equal(Vector3.zero, curve.transform.position);
    }

    [Fact]
    public void AShieldBreaksEachKindOfObstacleForItsRewardsAndOnePutOnAgainRightAfterTheLastHolds()
    {
        LevelWorld.Start();
        Player.m_diamond = 10;
        Enter(BattleModel.BATTLE_LEVEL, 9);
        HeroMove move = Hero.GetComponent<HeroMove>();
        World.Do("click BattleUITxt OnClickShield");
        bool again = false;
        Assert.True(World.RunUntil(() =>
        {
            if (!move.IsShield && !again)
            {
                World.Do("click BattleUITxt OnClickShield");             // as soon as the first one's 5 s are up
                again = true;
            }
            return Hero.position.y > 44f;
        }, 12), "the hero never got through the course");
        Assert.True(again);
        Assert.Equal(3, Hearts);
        // Line, lock, meteorite, windmill, bat, curve and swing: each broken for its score.
        Assert.Equal(7 * 30, Run.obstacleScore);
        Assert.Equal(0, Player.m_diamond);
    }

    [Fact]
    public void CombosShowFromTheSecondQuickCutAndInALimitedRunSpeedTheHeroUpUntilALull()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL, 1);
        GameObject combo = Find("Combo").transform.parent.gameObject;
        SeparateFruit apple = Find("apple(Clone)").GetComponent<SeparateFruit>(), melon = Find("watermelon(Clone)").GetComponent<SeparateFruit>();
        Assert.True(FrameUntil(() => apple.IsDie, 2));
        Engine.Step();
        Assert.False(combo.activeSelf);                                  // one cut is no combo
        Assert.True(FrameUntil(() => melon.IsDie, 1));
        Engine.Step();
        Assert.True(combo.activeSelf);
        Assert.Equal("2", Text("Combo"));
        World.Do("wait 1.2");
        Assert.False(combo.activeSelf);                                  // a second without cuts ends it

        EnterBattle(BattleModel.BATTLE_LIMIT);
        HeroMove move = Hero.GetComponent<HeroMove>();
        Assert.True(World.RunUntil(() => move.RunSpeed > 450f, 10), "no combo sped the hero up");
        Assert.True(World.RunUntil(() => move.RunSpeed == 450f, 5), "the lull never slowed the hero back down");
    }

    [Fact]
    public void E16_TheScoreBreakdownListsDistanceFruitObstacleWeaponAndHeroScores()
    {
        EnterBattle(BattleModel.BATTLE_LEVEL, 1, 300002);
        Assert.True(World.RunUntil(() => Run.GameOver, 5));
        int weaponRatio = (int)Run.weaponScoreRatio, heroRatio = (int)Run.heroScoreRatio;
        Assert.True(weaponRatio > 0 && heroRatio > 0);
        Assert.Equal(weaponRatio + heroRatio, Run.GetScoreRatio());
        int total = (int)(Run.distanceScore + Run.fruitScore + Run.obstacleScore);
        Assert.Equal(total, Run.GetTotalScore());
        Assert.Equal(total + total * weaponRatio / 100 + total * heroRatio / 100, Run.GetTotalScoreWithRatio());
        Assert.True(TakeTheRewardsToWin() >= 0);
        Assert.Equal("", World.Do("click Win ShowDetail"));
        DetailPanel detail = Find("DetailPannel").GetComponent<DetailPanel>();
        Assert.Equal("100", detail.distanceScore.text);
        Assert.Equal(((int)Run.fruitScore).ToString(), detail.fruitScore.text);
        Assert.Equal("0", detail.obstacleScore.text);
        Assert.Equal((total * weaponRatio / 100).ToString(), detail.weaponScore.text);
        Assert.Equal((total * heroRatio / 100).ToString(), detail.heroScore.text);
        Assert.Equal(Run.GetTotalScoreWithRatio().ToString(), detail.totalScore.text);
        World.Do("click DetailPanel OnClickPanel");
    }

    /// <summary>From the hub into a mode's lobby (the hub's button for it), its fight button, and Start on the ready panel.</summary>
    internal static void FightFromTheLobby(string mode)
    {
        Hub.Do("click Main OnClickBt" + mode);
        LevelWorld.WaitForScene("Battle" + mode);
        Hub.Do("click " + mode + "ModelInfoPanel OnClickBtFight", "wait 1.5", "click FightReadyPanel OnClickBtGameStart");
        LevelWorld.WaitForScene("test", 10);
        Assert.True(World.RunUntil(() => Run.hero != null && Run.hero.AnyHeroAble() && MapRoot.Instance.Inited, 5), "the battle never started");
    }

    [Fact]
    public void E10_ABossRunFromItsLobbyHurtsTheBossWithItsPickupsAndEndsOnDeathWithTheDamageAndBloodSettled()
    {
        LevelWorld.Start();
        Player.SetData("unlockForBoss", 1);
        MSGCenter.GetInstance().RunListener("updateBoss", null);    // the unlock rolls the first boss, as a first clear does
        FightFromTheLobby("Boss");
        Assert.Equal(106, MapRoot.Instance.LevelMapId);
        Assert.NotNull(Find("fox(Clone)"));                              // the lobby's boss: the fox, with its 20 blood
        Assert.True(World.RunUntil(() => Run.boss.IsAnyBossAble(), 6), "the boss never came down");
        // The homing-shot tools of the modes' map hurt it, from the blood kept for boss mode.
        Assert.True(World.RunUntil(() => Run.damg > 0, 15), "no shot reached the boss");
        Assert.Equal(20 - Run.damg, (int)Player.m_battleBossCurBlood);
        World.Do("wait 0.5");
        DieOnTheLeftWall();
        Assert.True(World.RunUntil(() => World.Scene == "EndBoss", 8), "the fallen hero's run never ended");
        World.Do("wait 1");
        EndBoss end = BaseSingleSceneSingleton<EndBoss>.GetInstance();
        Assert.Equal(Run.damg.ToString(), end.jiesuan1.text);
        Assert.Equal(Run.damg.ToString(), end.jiesuan3.text);            // the blood taken off this fight
        Assert.Equal(20 - Run.damg, (int)Player.m_battleBossCurBlood);
        Assert.False(Player.m_startFightBoss);
        Assert.Empty(Player.m_rewardIdListAfterBoss);                    // short of the first 5
    }
}
