// Stand-in for the public net time service SDKManager asks: a tiny HTTP server on 127.0.0.1 at the URL of the setting StreamingAssets/TimeUrl.txt, answering "0=<unix time in milliseconds>" as that service does.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

public static class TimeServer
{
    /// <summary>The setting file in StreamingAssets that holds the time service URL.</summary>
    public const string SettingFile = "TimeUrl.txt";

    private static readonly object _lock = new object();
    private static HttpListener _listener;
    private static DateTime? _fixedUtc;

    /// <summary>
    /// For tests: the UTC time the server answers instead of the clock; null answers the
    /// clock. Engine.Reset sets it back to null.
    /// </summary>
    public static DateTime? FixedUtc
    {
        get { lock (_lock) { return _fixedUtc; } }
        set { lock (_lock) { _fixedUtc = value; } }
    }

    static TimeServer()
    {
        Engine.OnReset += () => FixedUtc = null;
    }

    /// <summary>
    /// Starts serving the URL of the setting (host 127.0.0.1 or localhost) and gives its port.
    /// Starting again does nothing; when the port can't be served (another stand-in time server
    /// may answer there), the start goes on without it.
    /// </summary>
    public static int Start()
    {
        lock (_lock)
        {
            string url = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, SettingFile)).Trim();
            Uri uri = new Uri(url);
            if (!uri.IsLoopback)
            {
                throw new InvalidOperationException("TimeServer: the time URL must be on 127.0.0.1, not " + url);
            }
            if (_listener != null)
            {
                return uri.Port;
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://" + uri.Host + ":" + uri.Port + "/");
            try
            {
                listener.Start();
            }
            catch (Exception e)
            {
                try { listener.Close(); } catch (Exception) { }
                // The port is taken (or the listener failed): another stand-in there serves as well; with none, the
                // game's own poll goes on without an answer, as it does offline.
                if (!AnswersLikeTimeServer(url)) Debug.LogWarning("TimeServer: can't serve " + url + ": " + e.Message);
                return uri.Port;
            }
            _listener = listener;
            Task.Run(() => Serve(listener));
            return uri.Port;
        }
    }

    /// <summary>The answer body: "0=" and the Unix time in milliseconds.</summary>
    public static string Answer()
    {
        DateTime utc = FixedUtc ?? DateTime.UtcNow;
        long milliseconds = (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        return "0=" + milliseconds;
    }

    private static async Task Serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                // Closed by Stop.
                return;
            }
            try
            {
                byte[] body = Encoding.ASCII.GetBytes(Answer());
                context.Response.StatusCode = 200;
                context.Response.ContentType = "text/plain";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The asker went away; the next request is served as usual.
            }
        }
    }

    private static bool AnswersLikeTimeServer(string url)
    {
        try
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(2) })
            {
                string body = client.GetStringAsync(url).GetAwaiter().GetResult();
                return Regex.IsMatch(body, "^0=\\d{13}$");
            }
        }
        catch (Exception)
        {
            return false;
        }
    }
}
