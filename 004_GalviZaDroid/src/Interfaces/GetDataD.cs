/*
 * Registers Android implementations of IGetData and IFunctions with DependencyService. GetData
 * returns an empty favourites list. Functions passes model downloads and lookups to the HKServices
 * singleton, and it also reports the app data path, device brand, API level and screen height.
 */
using System;
using GalviZa.Droid.Interfaces;
using GalviZa.Interfaces;

using Xamarin.Forms;
using Xamarin.Essentials;
using Com.Rentania.Humansdk;
using System.Collections.Generic;

[assembly: Dependency(typeof(GetData))]
[assembly: Dependency(typeof(Functions))]
namespace GalviZa.Droid.Interfaces
{
    public class GetData : IGetData
    {
        public string[] GetFavs()
        {
            return new string[] { };
        }
    }
    public class Functions : IFunctions
    {
        public void DownloadModels(string[] models)
        {
            // The download is queued on the UI thread. A null HKServices instance, or a null
            // models array, makes the call do nothing.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (HKServices.Instance != null)
                {

                    if (models != null)
                    {
                        HKServices.Instance.Download( models);
                    }
                }
            });
        }
        

        public string GetBase()
        {
            // Returns the app data directory as a URI string, the same base that other code joins
            // with file paths.
            return Android.Net.Uri.Parse(FileSystem.AppDataDirectory).ToString();
        }

        public string[] GetModels()
        {
            List<string> models = new List<string>();
            foreach (HKModel model in HKServices.Instance.Models)
            {
                // Collects only the id of each model known to HKServices, in the SDK's order.
                models.Add(model.Id);
            }
            return models.ToArray();

        }
        public bool IsModelDownloaded(string model)
        {
            return (bool)HKServices.Instance.ModelDownloaded(model);
        }

        public string GetDeviceBrand()
        {
            // Lower-cased with the invariant culture so that comparisons do not depend on locale.
            // A null Brand gives null.
            return Android.OS.Build.Brand?.ToLowerInvariant();
        }
        public int GetAPILevel()
        {
            return (int)Android.OS.Build.VERSION.SdkInt;

        }
        public int GetDisplayHeight()
        {
            // Height in raw pixels, taken from the system display metrics.
            return Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels;
        }
    }
}
