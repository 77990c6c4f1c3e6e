// Stand-in for UnityEngine.SystemInfo: what the device supports and its id.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string _deviceId;

        public static bool supportsImageEffects => true;

        /// <summary>A stable id for this machine: a hash of its machine and user names (40 hex digits, like Unity's).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_deviceId == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    _deviceId = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return _deviceId;
            }
        }
    }
}
