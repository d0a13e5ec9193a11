// Stand-in for Unity Services Remote Config: a fetch completes at once; it answers Remote with the keys and values of the JSON object in remote-config.json under the data folder when that file is there, else Default with no values.
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Unity.Services.RemoteConfig
{
    public enum ConfigOrigin
    {
        Default,
        Cached,
        Remote,
    }

    public struct ConfigResponse
    {
        public ConfigOrigin requestOrigin;
    }

    public class RuntimeConfig
    {
        public JObject config { get; }

        internal RuntimeConfig(JObject values)
        {
            config = values;
        }

        public bool HasKey(string key)
        {
            return config.ContainsKey(key);
        }

        public string GetJson(string key, string defaultValue = "{}")
        {
            return config.TryGetValue(key, out var value) ? value.ToString() : defaultValue;
        }
    }

    public class RemoteConfigService
    {
        public static RemoteConfigService Instance { get; } = new RemoteConfigService();

        public event Action<ConfigResponse> FetchCompleted;

        public RuntimeConfig appConfig { get; private set; } = new RuntimeConfig(new JObject());

        /// <summary>The service's answer is read from this file, when it is there.</summary>
        private static string FilePath => Path.Combine(Application.persistentDataPath, "remote-config.json");

        public void FetchConfigs<TUserAttributes, TAppAttributes>(TUserAttributes userAttributes, TAppAttributes appAttributes)
        {
            bool remote = File.Exists(FilePath);
            appConfig = new RuntimeConfig(remote ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject());
            FetchCompleted?.Invoke(new ConfigResponse { requestOrigin = remote ? ConfigOrigin.Remote : ConfigOrigin.Default });
        }

        public Task<RuntimeConfig> FetchConfigsAsync<TUserAttributes, TAppAttributes, TFilterAttributes>(TUserAttributes userAttributes, TAppAttributes appAttributes, TFilterAttributes filterAttributes)
        {
            FetchConfigs(userAttributes, appAttributes);
            return Task.FromResult(appConfig);
        }
    }

    public static class Utilities
    {
        public static bool CheckForInternetConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
