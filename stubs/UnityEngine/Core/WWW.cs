// Stand-in for UnityEngine.WWW: file:// and jar:file://<dataPath>!/assets/<name> (read from StreamingAssets) at once, http:// through HttpClient.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> _task;
        byte[] _bytes;
        string _error;

        public WWW(string url)
        {
            try
            {
                string file = LocalPath(url);
                if (file != null)
                {
                    _bytes = File.ReadAllBytes(file);
                }
                else
                {
                    _task = Http.GetByteArrayAsync(url);
                }
            }
            catch (Exception e)
            {
                _bytes = new byte[0];
                _error = e.Message;
            }
        }

        /// <summary>A jar:file URL into the package reads the same file from StreamingAssets, as the Android player does.</summary>
        static string LocalPath(string url)
        {
            const string jar = "jar:file://";
            if (url.StartsWith(jar))
            {
                int bang = url.IndexOf("!/assets/", StringComparison.Ordinal);
                if (bang < 0) throw new FileNotFoundException(url);
                return Path.Combine(Application.streamingAssetsPath, url.Substring(bang + "!/assets/".Length));
            }
            if (url.StartsWith("file://")) return url.Substring("file://".Length);
            if (url.StartsWith("http://") || url.StartsWith("https://")) return null;
            return url;
        }

        void Complete()
        {
            if (_bytes != null || _task == null || !_task.IsCompleted) return;
            if (_task.IsFaulted || _task.IsCanceled)
            {
                _bytes = new byte[0];
                _error = _task.Exception != null ? _task.Exception.GetBaseException().Message : "canceled";
            }
            else
            {
                _bytes = _task.Result;
            }
        }

        public bool isDone
        {
            get
            {
                Complete();
                return _bytes != null;
            }
        }

        public string error
        {
            get
            {
                Complete();
                return _error;
            }
        }

        public byte[] bytes
        {
            get
            {
                Complete();
                return _bytes ?? new byte[0];
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public AssetBundle assetBundle
        {
            // Always null here; Unity builds an AssetBundle from the downloaded data.
            get { return null; }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version is ignored and nothing is cached, unlike Unity, which caches the bundle
            // under this version.
            return new WWW(url);
        }

        /// <summary>
        /// Does nothing here, so a pending HttpClient request runs on; Unity's Dispose aborts the
        /// download.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
