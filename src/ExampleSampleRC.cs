using System.Threading.Tasks;
using UnityEngine;
using Unity.Services.RemoteConfig;

using Unity.Services.Analytics;
using Unity.Services.Core;
using Unity.Services.Authentication;
using Unity.Services.Core.Environments;

public partial class ExampleSampleRC : MonoBehaviour
{
    
    /// <summary>
    /// Unity Services must be initialized before sign-in, and sign-in is skipped when a session
    /// already exists so repeated starts don't fail.
    /// </summary>
    private async Task InitializeRemoteConfigAsync()
    {
        // initialize handlers for unity game services
        await UnityServices.InitializeAsync();

        // remote config requires authentication for managing environment information
        if (!AuthenticationService.Instance.IsSignedIn)
        {
            await AuthenticationService.Instance.SignInAnonymouslyAsync();
        }
    }

    /// <summary>
    /// Without a connection the services are never initialized, yet the fetch below still runs, so
    /// the fetch callback has to handle non-remote origins.
    /// </summary>
    async Task Start()
    {
        // initialize Unity's authentication and core services, however check for internet connection
        // in order to fail gracefully without throwing exception if connection does not exist
        if ( Utilities.CheckForInternetConnection () ) 
        {
            await InitializeRemoteConfigAsync();
        }
        
        // subscribe to the fetch completed event and request the latest values from the configuration
        RemoteConfigService.Instance.FetchCompleted += ApplyRemoteSettings;
        // The handler is attached before fetching so the completion of this request is not missed.
        RemoteConfigService.Instance.FetchConfigs(new userAttributes(), new appAttributes());
    }

    /// <summary>
    /// Called once per completed fetch; only a remote response carries fresh values, while default
    /// and cached origins are just logged.
    /// </summary>
    void ApplyRemoteSettings (ConfigResponse configResponse)
    {
        // conditionally update settings, depending on the response's origin
        switch (configResponse.requestOrigin) 
        {
            case ConfigOrigin.Default:
                Debug.Log ("Default values will be returned");
                break;
            case ConfigOrigin.Cached:
                Debug.Log ("Cached values loaded");
                break;
            case ConfigOrigin.Remote:
                Debug.Log ("Remote Values changed");
                
                // appConfig is read only in the remote case, where the fetch has just filled it.
                Debug.Log("RemoteConfigService.Instance.appConfig fetched: " + RemoteConfigService.Instance.appConfig.config.ToString());
                
                break;
        }
    }

}
