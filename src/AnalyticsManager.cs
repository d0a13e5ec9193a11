/*
 * Gates Unity Analytics data collection on a player consent flag kept in PlayerPrefs, and sends
 * custom events to the analytics service. Awake restores the flag, and assigning it through the
 * setter already starts initialization when it is true; Start then calls initialization again.
 * Initialization is async, is skipped when offline, and starts collection only while the flag is
 * set. SendAnalyticsEvent drops an event when consent is off, a TutorialManager instance is valid,
 * cheat mode is on, the device is offline or the service is missing, and it logs any exception as
 * a warning.
 */
using System;
using System.Collections.Generic;
using Unity.Services.Analytics;
using Unity.Services.Core;
using Unity.Services.Core.Environments;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class AnalyticsManager : MonoBehaviour {

	public static AnalyticsManager instance;

	[SerializeField]
	protected bool transmissionLegal;

	public Toggle toggle;

	public bool TransmissionLegal
	{
		get
		{
			return transmissionLegal;
		}

		set
		{
			transmissionLegal = value;

			//Here we save the settings to player prefs
			PlayerPrefs.SetString("transmitAnalytics", value.ToString());
			PlayerPrefs.Save();

			if (value)
			{
				InitializeAnalytics();
			}
			else if(!value)
			{
				Unity.Services.Analytics.AnalyticsService.Instance.StopDataCollection();
				Debug.Log("Stopped Analytics Data Collection");
			}
		}
	}

	public void Awake()
	{
		instance = this;

		// A missing key defaults to "true", so consent is on until the player turns it off.
		// Assigning through the property also saves the value and runs the initialize or stop
		// branch.
		TransmissionLegal = bool.Parse(PlayerPrefs.GetString("transmitAnalytics", "true"));

		toggle.isOn = TransmissionLegal;
	}

	public void Start()
	{
		InitializeAnalytics();
	}
	
	private async void InitializeAnalytics()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Enabling Analytics is not possible because there is no internet connection");
            return;
        }
        try
        {
            // A failed initialization is only logged, so the method goes on and still checks the
            // service instance below.
            await UnityServices.InitializeAsync(new InitializationOptions().SetEnvironmentName("production"));
        }
        catch (ServicesInitializationException e)
        {
            Debug.LogWarning($"Failed to initialize Unity Services: {e.Message}");
        }

        if (Unity.Services.Analytics.AnalyticsService.Instance != null && Unity.Services.Analytics.AnalyticsService.Instance.GetAnalyticsUserID() != null)
        {
            Debug.Log($"Started UGS Analytics Sample with user ID: {Unity.Services.Analytics.AnalyticsService.Instance.GetAnalyticsUserID()}");
        }
        else
        {
            Debug.Log("Failed to start UGS Analytics Sample");
        }

        // Collection starts only while consent holds. With consent on, both the Awake path and
        // Start can reach this point.
        if (TransmissionLegal)
        {
            Unity.Services.Analytics.AnalyticsService.Instance.StartDataCollection();
            Debug.Log("Started Analytics Session");
        }
    }

	public void ToggleAnalyticsTransmission(bool value)
	{
		TransmissionLegal = value;
	}

	public void SendAnalyticsEvent(string eventName, Dictionary<string, object> eventData)
	{
		try
		{
			if (!TransmissionLegal)
			{
				Debug.LogWarning($"Analytics Transmission failed: Transmission not legal");
				return;
			}
			
			if (BasicManager<TutorialManager>.IsInstanceValid)
			{
				// Don't send analytics during tutorial
				return;
			}
			if (BasicManager<CheatManager>.IsInstanceValid && BasicManager<CheatManager>.instance.CheatMode)
			{
				// Don't send analytics in cheat mode
				return;
			}
			
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.LogWarning($"Analytics Transmission failed: No internet connection");
				return;
			}
			
			if (Unity.Services.Analytics.AnalyticsService.Instance == null)
			{
				Debug.LogWarning($"Analytics Transmission failed: AnalyticsService not initialized");

				return;
			}
			

			// Flush asks the service to upload buffered events right away instead of waiting for
			// its own schedule.
			Unity.Services.Analytics.AnalyticsService.Instance.CustomData(eventName, eventData);
			Unity.Services.Analytics.AnalyticsService.Instance.Flush();
		}
		catch (Exception e)
		{
			Debug.LogWarning($"Failed to send analytics event {eventName}: {e.Message}");
		}
	}
}
