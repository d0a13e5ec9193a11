// Stand-in for Twitcher: the chat controller and its client; there is no chat connection, so the client never connects and sends nothing.
using UnityEngine;

namespace Twitcher
{
    public class TwitchClient
    {
        public bool Connected => false;

        /// <summary>Not connected: the message goes nowhere.</summary>
        public void SendPrivMessage(string message)
        {
        }
    }

    public class TwitchController : MonoBehaviour
    {
        public TwitchClient Client { get; private set; }

        public static TwitchController Create(string oauthToken, string channelName)
        {
            var controller = new GameObject("TwitchController " + channelName).AddComponent<TwitchController>();
            controller.Client = new TwitchClient();
            return controller;
        }

        /// <summary>Without chat no message reaches the vote; it still runs its own time out.</summary>
        public void StartVote(Vote vote)
        {
        }
    }
}
