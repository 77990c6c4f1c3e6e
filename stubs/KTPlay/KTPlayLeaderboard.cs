// Stand-in for the KTPlay SDK's leaderboards: a reported score goes on the named board under the signed-in user, and a board lists the scores reported in this run, highest first.
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class KTPlayLeaderboard
{
    /// <summary>
    /// Reports the signed-in user's score to the board; a board keeps each user's highest score.
    /// Without a signed-in user the callback gets an error.
    /// </summary>
    public static void ReportScore(long score, string leaderboardId, string scoreTag, MonoBehaviour caller, Action<string> callback)
    {
        JObject result;
        if (KTPlayService.ReportScore(score, leaderboardId, scoreTag))
        {
            result = new JObject { ["event"] = KTLeaderboardCallbackParams.KTLeaderboardEvent.REPORT_SCORE.ToString() };
        }
        else
        {
            KTError error = new KTError { code = 401, description = "no user signed in" };
            result = new JObject
            {
                ["event"] = KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLeaderboardEventError.ToString(),
                ["error"] = error.ToJson(),
            };
        }
        KTPlayService.Answer(caller, callback, result);
    }

    /// <summary>Lists count users of the board from the 0-based startIndex, with their 1-based ranks.</summary>
    public static void GlobalLeaderboard(string leaderboardId, int startIndex, int count, MonoBehaviour caller, Action<string> callback)
    {
        JArray items = new JArray();
        foreach (KTUser user in KTPlayService.Board(leaderboardId, startIndex, count))
        {
            items.Add(user.ToJson());
        }
        JObject result = new JObject
        {
            ["event"] = KTLeaderboardCallbackParams.KTLeaderboardEvent.GLOBAL_LEADERBOARD_SCORE.ToString(),
            ["paginator"] = new JObject { ["items"] = items },
        };
        KTPlayService.Answer(caller, callback, result);
    }

    /// <summary>One page of a leaderboard: items holds KTUser rows.</summary>
    public class KTLeaderboardPaginator
    {
        public ArrayList items = new ArrayList();
    }

    /// <summary>Reads the text a leaderboard callback gets.</summary>
    public class KTLeaderboardCallbackParams
    {
        public enum KTLeaderboardEvent
        {
            KTLeaderboardEventCloseView,
            KTLeaderboardEventError,
            GLOBAL_LEADERBOARD_SCORE,
            REPORT_SCORE,
        }

        public KTLeaderboardEvent leaderboardEventResult;
        public KTLeaderboardPaginator globalLeaderboardPaginator;
        public KTError playError;

        public KTLeaderboardCallbackParams(string param)
        {
            JObject json = JObject.Parse(param);
            leaderboardEventResult = (KTLeaderboardEvent)Enum.Parse(typeof(KTLeaderboardEvent), (string)json["event"]);
            playError = KTError.FromJson(json["error"]);
            JToken paginator = json["paginator"];
            if (paginator != null)
            {
                globalLeaderboardPaginator = new KTLeaderboardPaginator();
                foreach (JToken item in paginator["items"])
                {
                    globalLeaderboardPaginator.items.Add(KTUser.FromJson(item));
                }
            }
        }
    }
}
