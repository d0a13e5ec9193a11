// Stand-in for Unity Services Remote Config: a fetch completes at once with no remote values, so the game keeps its own defaults.
using System;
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
        public JObject config { get; } = new JObject();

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

        public RuntimeConfig appConfig { get; } = new RuntimeConfig();

        public void FetchConfigs<TUserAttributes, TAppAttributes>(TUserAttributes userAttributes, TAppAttributes appAttributes)
        {
            FetchCompleted?.Invoke(new ConfigResponse { requestOrigin = ConfigOrigin.Default });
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
