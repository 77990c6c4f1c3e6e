using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelScratch
{
    readonly ITestOutputHelper _out;
    public LevelScratch(ITestOutputHelper o) { _out = o; }

    [Fact]
    public void Scratch()
    {
        Engine.LogWriter = new System.IO.StringWriter();
        World.StartGame();
        var sw = (System.IO.StringWriter)Engine.LogWriter;
        var pd = BaseAllSceneSingleton<PlayerData>.GetInstance();
        pd.m_curFightingHeroId = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetDefaultUnlockHeroInfo().m_id;
        _out.WriteLine("hero " + pd.m_curFightingHeroId + " own " + DataMgr.GetInstance().m_dbHeroLib.hasOwnHero(pd.m_curFightingHeroId) + " panel " + BaseAllSceneSingleton<PanelMgr>.GetInstance().m_curOpenPanel);
        if (System.IO.File.Exists("/tmp/levels/setup.txt")) foreach (var kv in System.IO.File.ReadAllLines("/tmp/levels/setup.txt")) { var a = kv.Split('='); pd.SetData(a[0], int.Parse(a[1])); }
        foreach (var line in System.IO.File.ReadAllLines("/tmp/levels/cmds.txt"))
        {
            string r = World.Do(line);
            if (!string.IsNullOrEmpty(r)) _out.WriteLine("> " + line + "\n" + r);
        }
        if (System.IO.File.Exists("/tmp/levels/gameover"))
        {
            var bd = BattleData.GetInstance();
            bd.distanceScore = 900; bd.fruitScore = 150; bd.coin = 120;
            var bm = UnityEngine.Object.FindObjectOfType<BattleManager>();
            _out.WriteLine("bm " + bm + " errors " + Engine.Errors.Count);
            try { bm.GameOverClear(true); } catch (Exception e) { _out.WriteLine("GO " + e); }
            World.RunUntil(() => World.Scene == "Win", 5);
            World.Do("wait 3");
            _out.WriteLine(World.Do("screen"));
        }
        _out.WriteLine("scene " + World.Scene + " model " + pd.m_curBattleModel + " power " + pd.m_power + " coin " + pd.m_coin + " next " + SceneMgr.GetInstance().m_nextScene);
        _out.WriteLine(sw.ToString());
        foreach (var e in Engine.Errors) { var ls = e.Split('\n'); _out.WriteLine("ERR " + string.Join("\n", ls, 0, Math.Min(4, ls.Length))); }
    }
}
