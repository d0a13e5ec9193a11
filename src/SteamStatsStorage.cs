/*
 * Mirrors a DataObjectStats object to Steam user stats through reflection. Each public instance
 * field name is a Steam stat name, and its value is sent as an int. The constructor requests the
 * current stats, and OnUserStatsReceived reads every field back and passes the filled object to
 * the callback. UpdateStats sets values and marks the data dirty, and StoreStats uploads only when
 * it is dirty. OnUserStatsStored reloads the values after a store rejected for an invalid
 * parameter.
 */
using Steamworks;

public class SteamStatsStorage : IStatsStorage
{
  private readonly StatsStorageEventHandler _statsReceivedCallback;
  private CGameID _gameID;
  private bool _isDataDirty;
  protected Callback<UserStatsReceived_t> _userStatsReceived;
  protected Callback<UserStatsStored_t> _userStatsStored;

  public SteamStatsStorage(StatsStorageEventHandler statsReceivedCallback)
  {
    _statsReceivedCallback = statsReceivedCallback;

    // When Steam is not initialized at construction, no callbacks are registered and no request is
    // sent, so this instance never receives stats.
    if (SteamManager.Initialized)
    {
      _gameID = new CGameID(SteamUtils.GetAppID());
      _userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
      _userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
      if (!SteamUserStats.RequestCurrentStats())
      {
        UnityEngine.Debug.LogWarning("Failed to request current stats");
      }
    }
  }

  public void UpdateStats(DataObjectStats stats)
  {
    const bool dirty = true;

    if (!SteamManager.Initialized)
    {
      return;
    }

    foreach (var field in stats.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
    {
      // The (int) unboxing cast requires every public instance field to hold an int. A field of
      // any other type throws InvalidCastException.
      if (SteamUserStats.SetStat(field.Name, (int)field.GetValue(stats)))
      {
        // Any successful SetStat marks the data dirty so the next StoreStats uploads it.
        _isDataDirty |= dirty;
      }
      else
      {
        UnityEngine.Debug.LogWarning("Failed to set Steam stats" + field);
      }
    }
  }

  public void StoreStats(DataObjectStats stats)
  {
    if (!SteamManager.Initialized || !_isDataDirty)
    {
      return;
    }

    if (!SteamUserStats.StoreStats())
    {
      UnityEngine.Debug.LogWarning("Failed to store Steam stats");
    }

    // The flag is cleared whether or not StoreStats succeeded, and a later successful UpdateStats
    // sets it again.
    _isDataDirty = false;
  }

  private void OnUserStatsReceived(UserStatsReceived_t pCallback)
  {
    // Callbacks for other app IDs are ignored by comparing them with the ID captured in the
    // constructor.
    if (!SteamManager.Initialized || (ulong)_gameID != pCallback.m_nGameID)
    {
      return;
    }

    if (EResult.k_EResultOK == pCallback.m_eResult)
    {
      UnityEngine.Debug.Log("Received stats from Steam\n");

      var dataObject = new DataObjectStats();

      foreach (var field in dataObject.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
      {
        if (SteamUserStats.GetStat(field.Name, out int value))
        {
          // A field whose stat cannot be read keeps its default of 0, and the object is still
          // delivered.
          field.SetValue(dataObject, value);
        }
        else
        {
          UnityEngine.Debug.LogError("Failed to get Steam stat: " + field.Name);
        }
      }

      _statsReceivedCallback?.Invoke(dataObject);
    }
    else
    {
      UnityEngine.Debug.LogWarning($"Requesting stats from Steam failed: {pCallback.m_eResult}");
    }
  }

  private void OnUserStatsStored(UserStatsStored_t pCallback)
  {
    if ((ulong)_gameID != pCallback.m_nGameID)
    {
      return;
    }

    if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
    {
      UnityEngine.Debug.LogWarning("Invalid parameter when storing Steam stats");
      // One or more stats we set broke a constraint. They've been reverted,
      // and we should re-iterate the values now to keep in sync.
      var pvoidCallbackCopy = new UserStatsReceived_t { m_eResult = EResult.k_EResultOK, m_nGameID = (ulong)_gameID };
      OnUserStatsReceived(pvoidCallbackCopy); // Fake up a callback here so that we re-load the values.
    }
    else if (EResult.k_EResultOK != pCallback.m_eResult)
    {
      UnityEngine.Debug.LogError($"Storing Steam stats failed: {pCallback.m_eResult}");
    }
  }
}
