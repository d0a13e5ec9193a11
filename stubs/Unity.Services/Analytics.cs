// Stand-in for Unity Services Analytics: nothing leaves the machine; while collection is on, the events it is sent are kept in order.
using System;
using System.Collections.Generic;

namespace Unity.Services.Analytics
{
    public class AnalyticsService
    {
        public static AnalyticsService Instance { get; } = new AnalyticsService();

        private readonly string _userID = Guid.NewGuid().ToString("N");
        private readonly List<(string name, Dictionary<string, object> data)> _events = new List<(string name, Dictionary<string, object> data)>();
        private bool _isCollecting;

        /// <summary>The events recorded while collection was on, oldest first.</summary>
        public IReadOnlyList<(string name, Dictionary<string, object> data)> Events => _events;

        public void StartDataCollection()
        {
            _isCollecting = true;
        }

        public void StopDataCollection()
        {
            _isCollecting = false;
        }

        public string GetAnalyticsUserID()
        {
            return _userID;
        }

        public void CustomData(string eventName, Dictionary<string, object> eventParams)
        {
            if (_isCollecting)
            {
                _events.Add((eventName, new Dictionary<string, object>(eventParams ?? new Dictionary<string, object>())));
            }
        }

        /// <summary>Events are kept as they are recorded, so there is nothing left to upload.</summary>
        public void Flush()
        {
        }
    }
}
