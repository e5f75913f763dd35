/*
 * Returns the app data directory, parsed through Android.Net.Uri, as the base URL string.
 */
using Android.Net;
using GalviZa.Interfaces;
using Xamarin.Essentials;

namespace GalviZa.Droid.Interfaces {
    public class BaseUrl : IBaseUrl {
        public string Get()
            => Uri.Parse(FileSystem.AppDataDirectory).ToString();
    }
}
