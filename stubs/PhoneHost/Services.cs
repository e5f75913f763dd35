// Stands in for 004_GalviZaDroid/src/Interfaces (the Android side of GalviZa.Interfaces) and the
// SDKs behind them: the 3D body SDK (HKServices), the ads SDK's interstitials, Firebase Analytics,
// the older app's favourites and the app's data folder. Their files are kept in the phone's storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalviZa.Interfaces;
using Xamarin.Forms;

namespace PhoneHost
{
    static class Services
    {
        /// <summary>
        /// The phone's storage, looked up on each use, as tests change it.
        /// </summary>
        public static string Storage => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        public static void Register()
        {
            DependencyService.Register<IFunctions, Functions>();
            DependencyService.Register<IInterstitialAdService, InterstitialAdService>();
            DependencyService.Register<IFirebaseAnalyticsService, FirebaseAnalyticsService>();
            DependencyService.Register<IGetData, GetData>();
            DependencyService.Register<IBaseUrl, BaseUrl>();
        }

        /// <summary>
        /// HKServices.Setup: the SDK checks its licence and loads its list of models in the
        /// background, then tells the activity the models are loaded (OnModelsLoaded).
        /// </summary>
        public static void SetUpBody(Action modelsLoaded)
        {
            Device.BeginInvokeOnMainThread(modelsLoaded);
        }
    }

    /// <summary>
    /// The 3D body SDK's models: the ones this app's account offers, and which of them are on the
    /// phone (listed in a file in its storage, as the SDK keeps its downloads).
    /// </summary>
    sealed class Functions : IFunctions
    {
        static readonly string[] models = { "studyapp-skeleton", "studyapp-skull", "studyapp-heart", "studyapp-arm" };

        static string Downloads => Path.Combine(Services.Storage, "3d-models.txt");

        public void DownloadModels(string[] models)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (models != null)
                {
                    foreach (string model in models)
                    {
                        File.AppendAllLines(Downloads, new[] { model });
                        Console.WriteLine("DOWNLOADED " + model);
                    }
                }
            });
        }

        public string[] GetModels() => models;

        public bool IsModelDownloaded(string model) => File.Exists(Downloads) && File.ReadAllLines(Downloads).Contains(model);

        public string GetDeviceBrand() => "generic";

        public int GetAPILevel() => 33;
    }

    /// <summary>
    /// The ads SDK's full-screen ads: there is none to show here, so the ad is over at once and
    /// the loading screen is hidden again.
    /// </summary>
    sealed class InterstitialAdService : IInterstitialAdService
    {
        public void LoadAd()
        {
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(new object(), "HideAdLoadingScreen"));
        }
    }

    /// <summary>
    /// Firebase Analytics: events and the user's properties, written to analytics.log in the
    /// phone's storage.
    /// </summary>
    sealed class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        public void LogEvent(string eventId)
        {
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            Write(eventId + (parameters == null ? "" : " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value))));
        }

        public void SetUserId(string userId, string visitor_type, string institution)
        {
            Write("user " + (userId != null && userId != "0" ? userId + " " : "") + "visitor_type=" + visitor_type + " institution=" + institution);
        }

        static void Write(string line)
        {
            File.AppendAllLines(Path.Combine(Services.Storage, "analytics.log"), new[] { DateTime.Now.ToString("s") + " " + line });
        }
    }

    /// <summary>
    /// Favourites of the older app: none are kept on this platform.
    /// </summary>
    sealed class GetData : IGetData
    {
        public string[] GetFavs() => new string[] { };
    }

    /// <summary>
    /// The app's data folder, where local study pages are loaded from.
    /// </summary>
    sealed class BaseUrl : IBaseUrl
    {
        public string Get() => Services.Storage;
    }
}
