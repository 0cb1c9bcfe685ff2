// Stand-in for Firebase Remote Config (service not rebuilt): no server holds values, so a fetch succeeds empty and reads give the defaults set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public enum FetchFailureReason { Error, Throttled }

    public class ConfigInfo
    {
        public DateTime FetchTime { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public LastFetchStatus LastFetchStatus { get; internal set; }
    }

    public struct ConfigValue
    {
        readonly object data;

        internal ConfigValue(object data) { this.data = data; }

        public long LongValue { get { return Convert.ToInt64(data, CultureInfo.InvariantCulture); } }
        public bool BooleanValue { get { return Convert.ToBoolean(data, CultureInfo.InvariantCulture); } }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        static readonly ConfigInfo info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };
        static bool fetched;

        public static ConfigInfo Info { get { return info; } }

        public static IEnumerable<string> Keys { get { lock (defaults) return new List<string>(defaults.Keys); } }

        public static void SetDefaults(IDictionary<string, object> values)
        {
            lock (defaults)
            {
                defaults.Clear();
                foreach (KeyValuePair<string, object> kv in values) defaults[kv.Key] = kv.Value;
            }
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            info.FetchTime = DateTime.UtcNow;
            info.LastFetchStatus = LastFetchStatus.Success;
            fetched = true;
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            bool activated = fetched;
            fetched = false;
            return activated;
        }

        public static ConfigValue GetValue(string key)
        {
            object value;
            lock (defaults) defaults.TryGetValue(key, out value);
            return new ConfigValue(value);
        }
    }
}
