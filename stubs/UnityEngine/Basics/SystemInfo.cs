// Stand-in for Unity's SystemInfo (UnityEngine): a device id that stays the same on one machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string sId;

        /// <summary>SHA-1 hex of the machine id (or host and user name when there is none).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (sId != null) return sId;
                string seed = null;
                foreach (var f in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                    if (seed == null && File.Exists(f)) seed = File.ReadAllText(f).Trim();
                if (string.IsNullOrEmpty(seed)) seed = Environment.MachineName + "/" + Environment.UserName;
                sId = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                return sId;
            }
        }
    }
}
