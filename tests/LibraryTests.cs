using System.Collections.Generic;
using System.IO;
using MyJson;
using UnityEngine;
using Xunit;

/// <summary>The game's own classes on the outside libraries' stand-ins: SQLite, MyJson, DOTween.</summary>
public class LibraryTests
{
    [Fact]
    public void GameDbCreatesInsertsAndReadsRowsWithABooleanColumn()
    {
        string save = World.Start();
        GameDB db = new GameDB("URI=file:" + Path.Combine(save, "lib.db"));
        db.OpenDB();
        Assert.True(db.CreateTable("activity", new[] { "id", "type", "advance", "isGet" }, new[] { "integer", "integer", "integer", "boolean" }));
        db.SQLInsertInto("activity", new[] { "1", "2", "30", "1" });
        db.SQLInsertInto("activity", new[] { "2", "1", "0", "0" });
        DBActivityLib lib = new DBActivityLib(db.GetAllTable("activity", new[] { "id", "type", "advance", "isGet" }));
        db.CloseDB();
        Assert.Equal(2, lib.m_infoList.Count);
        Assert.True(lib.GetDBById(1).m_isGet);
        Assert.Equal(30, lib.GetDBById(1).m_advance);
        Assert.Equal(ActivityType.EXPEND_DIAMOND, lib.GetDBById(1).m_type);
        Assert.False(lib.GetDBById(2).m_isGet);
    }

    [Fact]
    public void ToolRowsReadThroughMyJsonWithNullCellsAndBlankRows()
    {
        JsonNode_Array rows = (JsonNode_Array)JsonParser.Parse(
            "[{\"id\":500007,\"name\":\"a\",\"icon\":\"t1\",\"skills\":\"3,7\",\"max\":\"5\",\"costType\":2,\"costValue\":\"10:20\",\"desc\":\"d\"}," +
            " {\"id\":500008,\"name\":\"b\",\"icon\":\"t2\",\"skills\":null,\"max\":null,\"costType\":null,\"costValue\":\"\",\"desc\":\"\"}," +
            " {\"id\":null,\"name\":null,\"icon\":null,\"skills\":null,\"max\":null,\"costType\":null,\"costValue\":null,\"desc\":null}]");
        LibToolInfo lib = new LibToolInfo();
        lib.Init(rows);
        SingleToolInfo full = lib.GetInfoByID(500007);
        Assert.Equal(new List<int> { 3, 7 }, full.m_skillIdList);
        Assert.Equal(5, full.m_max);
        Assert.Equal(costType.diamond, full.m_costType);
        Assert.Equal(new List<int> { 10, 20 }, full.m_costValueList);
        SingleToolInfo blank = lib.GetInfoByID(500008);
        Assert.Null(blank.m_skillIdList);
        Assert.Equal(0, blank.m_max);
        Assert.Empty(blank.m_costValueList);
        Assert.Equal(2, lib.m_infoList.Count);
    }

    [Fact]
    public void FlyTipRisesFadesAndRemovesItselfOverFrames()
    {
        World.Start("GameStart");
        FlyTip tip = FlyTip.Create("hello");
        Engine.Step();
        Assert.Equal("hello", tip.txt.text);
        Engine.RunSeconds(1.05f);
        Assert.Equal(300f, tip.transform.localPosition.y, 1);
        Engine.RunSeconds(0.5f);
        Assert.InRange(tip.img.color.a, 0.01f, 0.99f);
        Engine.RunSeconds(0.6f);
        Assert.True(tip == null);
    }
}
