using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SyriraOnlineServices
{
    /// <summary>
    /// Stands in for the licence server. It refuses every request: it grants, extends, confirms and
    /// releases nothing. It remembers which device first sent each key, so a key sent from a second
    /// device is refused as already in use, as the real server tells.
    /// </summary>
    public class LicensingService
    {
        private readonly Dictionary<string, string> mDeviceByKey = new Dictionary<string, string>();

        public JObject Refuse(string path, JObject request)
        {
            var deviceId = (string)request["DeviceId"];
            var key = (string)request["Key"];
            var keyAlreadyInUse = false;

            if (!string.IsNullOrEmpty(key))
            {
                lock (mDeviceByKey)
                {
                    string firstDevice;
                    if (mDeviceByKey.TryGetValue(key, out firstDevice))
                        keyAlreadyInUse = firstDevice != deviceId;
                    else
                        mDeviceByKey[key] = deviceId;
                }
            }

            return new JObject
            {
                ["Granted"] = false,
                ["KeyAlreadyInUse"] = keyAlreadyInUse,
                ["Reason"] = keyAlreadyInUse
                    ? "This key is already activated on another device."
                    : "The licence server stand-in grants no licence; this request (" + path + ") was refused."
            };
        }
    }
}
