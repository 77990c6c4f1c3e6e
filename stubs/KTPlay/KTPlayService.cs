// Stand-in for the KTPlay service behind the SDK: the signed-in user and the leaderboards of this run, in memory; Engine.Reset empties them.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Holds the signed-in user and board entries in static state; ReportScore needs a signed-in user
/// and keeps each user's highest score, Board pages the sorted copy, and Answer serializes before
/// deferring the callback.
/// </summary>
public static class KTPlayService
{
    private class Entry
    {
        public string gameUserId;
        public long score;
        public string scoreTag;
    }

    private static readonly Dictionary<string, List<Entry>> _boards = new Dictionary<string, List<Entry>>();
    private static string _userId;

    static KTPlayService()
    {
        Engine.OnReset += () =>
        {
            _boards.Clear();
            _userId = null;
        };
    }

    internal static KTUser Login(string gameUserId)
    {
        _userId = gameUserId;
        return new KTUser { gameUserId = gameUserId, nickname = gameUserId, rank = 0, score = "0", scoreTag = string.Empty };
    }

    internal static void Logout()
    {
        _userId = null;
    }

    internal static bool ReportScore(long score, string leaderboardId, string scoreTag)
    {
        if (_userId == null)
        {
            return false;
        }
        List<Entry> board;
        if (!_boards.TryGetValue(leaderboardId, out board))
        {
            board = new List<Entry>();
            _boards.Add(leaderboardId, board);
        }
        Entry entry = board.Find(e => e.gameUserId == _userId);
        if (entry == null)
        {
            board.Add(new Entry { gameUserId = _userId, score = score, scoreTag = scoreTag });
        }
        else if (score > entry.score)
        {
            entry.score = score;
            entry.scoreTag = scoreTag;
        }
        return true;
    }

    internal static List<KTUser> Board(string leaderboardId, int startIndex, int count)
    {
        List<KTUser> page = new List<KTUser>();
        List<Entry> board;
        if (!_boards.TryGetValue(leaderboardId, out board))
        {
            return page;
        }
        // A stable sort: equal scores keep the order they were first reported in.
        List<Entry> sorted = new List<Entry>(board);
        sorted.Sort((a, b) => b.score.CompareTo(a.score) != 0 ? b.score.CompareTo(a.score) : board.IndexOf(a).CompareTo(board.IndexOf(b)));
        for (int i = Math.Max(0, startIndex); i < sorted.Count && page.Count < count; i++)
        {
            Entry e = sorted[i];
            // Ranks count from the whole board: startIndex 2 gives the first row rank 3.
            page.Add(new KTUser { gameUserId = e.gameUserId, nickname = e.gameUserId, rank = i + 1, score = e.score.ToString(), scoreTag = e.scoreTag });
        }
        return page;
    }

    /// <summary>Gives the callback the result text on a later frame, unless the caller is gone by then.</summary>
    internal static void Answer(MonoBehaviour caller, Action<string> callback, JObject result)
    {
        string text = result.ToString(Newtonsoft.Json.Formatting.None);
        NativeBridge.Later(() =>
        {
            if (caller == null || callback == null)
            {
                return;
            }
            callback(text);
        });
    }
}
