// Stand-in for Twitcher: the chat controller and its client as a small local chat; a client created with a token and channel is connected, chat messages handed to it reach the running votes, and messages it sends go to the log.
using System.Collections.Generic;
using UnityEngine;

namespace Twitcher
{
    public class TwitchClient
    {
        private readonly string _channelName;
        internal readonly List<Vote> Votes = new List<Vote>();

        internal TwitchClient(string oauthToken, string channelName)
        {
            _channelName = channelName;
            Connected = !string.IsNullOrWhiteSpace(oauthToken) && !string.IsNullOrWhiteSpace(channelName);
        }

        public bool Connected { get; }

        /// <summary>Writes the message to the channel's chat, here the log.</summary>
        public void SendPrivMessage(string message)
        {
            if (Connected)
            {
                Debug.Log("#" + _channelName + " " + message);
            }
        }

        /// <summary>The stand-in's own entry: a chat message from a voter reaches the client and each running vote.</summary>
        public void ReceiveMessage(string voter, string message)
        {
            Votes.RemoveAll(vote => vote.IsEnded);
            foreach (Vote vote in Votes.ToArray())
            {
                vote.TryVote(voter, message);
            }
        }
    }

    public class TwitchController : MonoBehaviour
    {
        public TwitchClient Client { get; private set; }

        public static TwitchController Create(string oauthToken, string channelName)
        {
            var controller = new GameObject("TwitchController " + channelName).AddComponent<TwitchController>();
            controller.Client = new TwitchClient(oauthToken, channelName);
            return controller;
        }

        /// <summary>The vote counts the chat messages that reach the client until it ends.</summary>
        public void StartVote(Vote vote)
        {
            Client.Votes.Add(vote);
        }
    }
}
