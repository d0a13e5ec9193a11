/*
 * Keeps the chat-integration settings in PlayerPrefs and owns a TwitchController connection built
 * from them. Start and UpdateCredentials both go through TryConnect. TryConnect discards any
 * current controller and creates a new one only when integration is enabled and both the channel
 * name and token are non-blank. Votes and chat messages go through only while IsConnected is true.
 */
using Cinemachine;
using Twitcher;
using UnityEngine;
using UnityEngine.Events;

public class TwitchManager : BasicManager<TwitchManager>
{
    const string IntegrationEnabledPlayerPrefsKey = "TwitchEnabled";
    const string ChannelNamePlayerPrefsKey = "TwitchChannelName";
    const string ChannelTokenPlayerPrefsKey = "TwitchChannelToken";

    TwitchController _twitchController;

    public bool IsIntegrationEnabled
    {
        // GetInt yields 0 for a missing key, so integration counts as disabled until it has been
        // set. The setter does not reconnect by itself.
        get => PlayerPrefs.GetInt(IntegrationEnabledPlayerPrefsKey) > 0;

        set => PlayerPrefs.SetInt(IntegrationEnabledPlayerPrefsKey, value ? 1 : 0);
    }

    public string ChannelName
    {
        get => PlayerPrefs.GetString(ChannelNamePlayerPrefsKey);
        private set => PlayerPrefs.SetString(ChannelNamePlayerPrefsKey, value);
    }

    public string ChannelToken
    {
        get => PlayerPrefs.GetString(ChannelTokenPlayerPrefsKey);
        private set => PlayerPrefs.SetString(ChannelTokenPlayerPrefsKey, value);
    }

    public bool IsConnected => _twitchController != null && _twitchController.Client != null && _twitchController.Client.Connected;

    public void UpdateCredentials(string channelName, string oauthToken)
    {
        // Blank or whitespace input deletes the stored value instead of saving it, which leaves
        // TryConnect unable to connect.
        if (!string.IsNullOrWhiteSpace(channelName))
        {
            ChannelName = channelName;
        }
        else
        {
            PlayerPrefs.DeleteKey(ChannelNamePlayerPrefsKey);
        }

        if (!string.IsNullOrWhiteSpace(oauthToken))
        {
            ChannelToken = oauthToken;
        }
        else
        {
            PlayerPrefs.DeleteKey(ChannelTokenPlayerPrefsKey);
        }

        TryConnect();
    }

    public bool TryStartTimedVote(string prefix, string[] options, float duration, Vote.VoteResultsDelegate onComplete, out TimedVote timedVote)
    {
        timedVote = null;

        if (IsConnected)
        {
            timedVote = new TimedVote(prefix, options, duration, onComplete);
            _twitchController.StartVote(timedVote);
        }

        // Returns false with a null vote when not connected, and nothing is queued to retry.
        return timedVote != null;
    }

    public void SendChatMessage(string message)
    {
        // Messages sent while disconnected are dropped.
        if (IsConnected)
        {
            _twitchController.Client.SendPrivMessage(message);
        }
    }

    public override void Start()
    {
        base.Start();

        TryConnect();
    }

    public override void OnDestroy()
    {
        if (IsConnected)
        {
            _twitchController = null;
        }

        base.OnDestroy();
    }

    private void TryConnect()
    {
        if (_twitchController != null)
        {
            // Destroys the old controller's object first, so a reconnect replaces the client
            // rather than adding another.
            Destroy(_twitchController.gameObject);
        }

        if (IsIntegrationEnabled && !string.IsNullOrWhiteSpace(ChannelName) && !string.IsNullOrWhiteSpace(ChannelToken))
        {
            Debug.Log("Trying to start Twitch client for channel " + ChannelName);
            _twitchController = TwitchController.Create(ChannelToken, ChannelName);
           
        }
    }
}
