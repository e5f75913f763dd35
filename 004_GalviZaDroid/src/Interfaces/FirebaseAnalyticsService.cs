/*
 * Forwards analytics events and user identity from shared code to Firebase Analytics on Android,
 * turning string dictionaries into Bundles, with the two shorter overloads routed through the
 * dictionary overload.
 */
using System.Collections.Generic;
using GalviZa;
using GalviZa.Interfaces;
using Android.OS;
using Xamarin.Essentials;
using GalviZa.Droid.Interfaces;
using Firebase.Analytics;
using Xamarin.Forms;
using Plugin.InAppBilling;
using Plugin.StoreReview;

[assembly: Xamarin.Forms.Dependency(typeof(FirebaseAnalyticsService))]

namespace GalviZa.Droid.Interfaces
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        public void LogEvent(string eventId)
        {
            // Passing null selects the branch that logs the event with no parameter bundle.
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // A collection initializer calls Add, so a null paramName throws before anything is
            // logged.
            LogEvent(eventId, new Dictionary<string, string>()
            {
                { paramName, value }
            });
        }
        public void SetUserId(string userId,string visitor_type,string institution)
        {
            FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(Platform.CurrentActivity.ApplicationContext);
            firebaseAnalytics.SetUserProperty("visitor_type", visitor_type);
            firebaseAnalytics.SetUserProperty("institution", institution);
            // The user id is set only when it is neither null nor the string "0". The two user
            // properties are always set.
            if(userId!=null && userId!="0")
            {
                firebaseAnalytics.SetUserId(userId);
            }
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            // Relies on Platform.CurrentActivity being set when called.
            FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(Platform.CurrentActivity.ApplicationContext);

            if (parameters == null)
            {
                firebaseAnalytics.LogEvent(eventId, null);
            }
            else
            {
                Bundle firebaseParameters = new Bundle();

                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    // Every value is sent as a string parameter. Dictionary keys are unique, so no
                    // entry is overwritten.
                    firebaseParameters.PutString(parameter.Key, parameter.Value);
                }

                firebaseAnalytics.LogEvent(eventId, firebaseParameters);
            }
        }
    }
}
