// Stand-in for the KTPlay SDK's account manager: signing in with the game's own user id always succeeds, as a reachable service would.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class KTAccountManager
{
    /// <summary>Signs the user in; the callback gets the result as text on a later frame.</summary>
    public static void loginWithGameUser(string gameUserId, MonoBehaviour caller, Action<string> callback)
    {
        KTUser user = KTPlayService.Login(gameUserId);
        JObject result = new JObject
        {
            ["event"] = KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventLoginSuccess.ToString(),
            ["user"] = user.ToJson(),
        };
        KTPlayService.Answer(caller, callback, result);
    }

    public static void logout()
    {
        KTPlayService.Logout();
    }

    /// <summary>Reads the text a sign-in callback gets.</summary>
    public class KTAccountManagerCallbackParams
    {
        public enum KTAccountManagerEvent
        {
            KTAccountManagerEventLoginSuccess,
            KTAccountManagerEventError,
        }

        public KTAccountManagerEvent accountManagerEventResult;
        public KTUser oneUser;
        public KTError playError;

        public KTAccountManagerCallbackParams(string param)
        {
            JObject json = JObject.Parse(param);
            accountManagerEventResult = (KTAccountManagerEvent)Enum.Parse(typeof(KTAccountManagerEvent), (string)json["event"]);
            oneUser = KTUser.FromJson(json["user"]);
            playError = KTError.FromJson(json["error"]);
        }
    }
}
