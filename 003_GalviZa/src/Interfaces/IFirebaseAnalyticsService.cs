using System.Collections.Generic;

namespace GalviZa.Interfaces
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        /// <summary>
        /// visitor_type is the user's type from the server; an id of null or "0" is no known user.
        /// </summary>
        void SetUserId(string userId, string visitor_type, string institution);
    }
}
