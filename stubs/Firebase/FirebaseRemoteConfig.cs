// Stand-in for Firebase Remote Config: serves the defaults set on it, or what a test puts in ServerValues; no server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly object value;

        internal ConfigValue(object value) { this.value = value; }

        public string StringValue => value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        public long LongValue => long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l : 0;
        public double DoubleValue => double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
        public bool BooleanValue => Array.IndexOf(new[] { "1", "true", "t", "yes", "y", "on" }, StringValue.ToLowerInvariant()) >= 0;
    }

    public class FirebaseRemoteConfig
    {
        public static FirebaseRemoteConfig DefaultInstance { get; } = new FirebaseRemoteConfig();
        public static Dictionary<string, object> ServerValues { get; } = new Dictionary<string, object>();

        private Dictionary<string, object> defaults = new Dictionary<string, object>();
        private Dictionary<string, object> active = new Dictionary<string, object>();
        private Dictionary<string, object> fetched;

        public Task SetDefaultsAsync(IDictionary<string, object> values)
        {
            defaults = new Dictionary<string, object>(values);
            return Task.CompletedTask;
        }

        /// <summary>
        /// cacheExpiration is ignored and every call copies ServerValues at once, while the real
        /// FetchAsync can answer from its cache within that span, or fail or be throttled.
        /// </summary>
        public Task FetchAsync(TimeSpan cacheExpiration)
        {
            fetched = new Dictionary<string, object>(ServerValues);
            return Task.CompletedTask;
        }

        public Task<bool> ActivateAsync()
        {
            if (fetched == null)
            {
                return Task.FromResult(false);
            }
            active = fetched;
            fetched = null;
            return Task.FromResult(true);
        }

        public ConfigValue GetValue(string key)
        {
            return new ConfigValue(active.TryGetValue(key, out object v) || defaults.TryGetValue(key, out v) ? v : null);
        }
    }
}
