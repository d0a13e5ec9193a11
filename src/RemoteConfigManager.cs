/*
 * Fetches a fixed set of remote config keys at startup and rebroadcasts the response through a
 * UnityEvent. Start may initialize Unity Services and sign in, then subscribes the publisher to
 * FetchCompleted and requests the keys.
 */
using System;
using UnityEngine;
using System.Threading.Tasks;
using Unity.Services.RemoteConfig;
using Unity.Services.Core;
using Unity.Services.Authentication;
using UnityEngine.Events;

public class RemoteConfigManager : BasicManager<RemoteConfigManager>
{
	public bool isForbidden = false;

	public UnityEvent<ConfigResponse> RemoteConfigFetchCompleted = new UnityEvent<ConfigResponse>();

	private async Task Start()
	{
		// When set, Start returns before subscribing or fetching, so the event never fires.
		if (isForbidden)
		{
			return;
		}

		if (Utilities.CheckForInternetConnection())
		{
			await InitializeRemoteConfigAsync();
		}

		// Subscribing before the fetch call attaches the handler before the response can arrive.
		RemoteConfigService.Instance.FetchCompleted += PublishRemoteSettings;

		// Only these twelve keys are requested.
		RemoteConfigFilterAttributes filterAttributes = new RemoteConfigFilterAttributes
		{
			key = new string[]
			{
				"chapter-bogmarshes",
				"chapter-sewers",
				"chapter-caves",
				"chapter-dinosaurgraveyard",
				"chapter-lavacaves",
				"tc0",
				"tc1",
				"tc2",
				"tc3",
				"tc4",
				"tc5",
				"tc6"
			},
		};

		await RemoteConfigService.Instance.FetchConfigsAsync(new userAttributes(), new appAttributes(), filterAttributes);
	}

	protected void PublishRemoteSettings(ConfigResponse configResponse)
	{
		Debug.Log("RemoteConfigService.Instance.appConfig fetched: ");
		RemoteConfigFetchCompleted.Invoke(configResponse);
	}

	async Task InitializeRemoteConfigAsync()
	{
		await UnityServices.InitializeAsync();
		// Skips sign-in when a session already exists.
		if (!AuthenticationService.Instance.IsSignedIn)
		{
			await AuthenticationService.Instance.SignInAnonymouslyAsync();
		}
	}
}
