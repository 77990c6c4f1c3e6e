// Stand-in for the KTPlay SDK's user: a signed-in player, or one row of a leaderboard.
using Newtonsoft.Json.Linq;

public class KTUser
{
    public string gameUserId;
    public string nickname;
    /// <summary>1-based place on a leaderboard; 0 outside a leaderboard.</summary>
    public long rank;
    /// <summary>The score as text, as the leaderboard lists it.</summary>
    public string score;
    /// <summary>The tag given with the reported score.</summary>
    public string scoreTag;

    internal JObject ToJson()
    {
        return new JObject
        {
            ["gameUserId"] = gameUserId,
            ["nickname"] = nickname,
            ["rank"] = rank,
            ["score"] = score,
            ["scoreTag"] = scoreTag,
        };
    }

    internal static KTUser FromJson(JToken json)
    {
        if (json == null || json.Type == JTokenType.Null)
        {
            return null;
        }
        return new KTUser
        {
            gameUserId = (string)json["gameUserId"],
            nickname = (string)json["nickname"],
            rank = (long)json["rank"],
            score = (string)json["score"],
            scoreTag = (string)json["scoreTag"],
        };
    }
}
