/*
 * Android launcher activity that switches from the splash theme, initializes ads,
 * Xamarin.Essentials, Xamarin.Forms and several renderer plugins, then loads the shared Forms App.
 * It also acts as the listener for HKServices: when the SDK reports it is valid, the activity
 * requests the models once, and when they finish loading it broadcasts "hkServicesReady" through
 * MessagingCenter. Pause and resume are passed on to Forms code as background and foreground
 * messages. Phones are locked to portrait, while large and extra-large screens may rotate.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using GalviZa;

using Xamarin.Forms;
using Android.Gms.Ads;
using Com.Rentania.Humansdk;

namespace GalviZa.Droid
{
    [Activity(Label = "GalviZa", Icon = "@mipmap/icon", Theme = "@style/MainTheme.Splash", MainLauncher = true, Exported = true, LaunchMode = LaunchMode.SingleInstance, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]

    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity, IHKServicesInterface
    {
        App app;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // The splash theme from the attribute is replaced before base.OnCreate, so the
            // activity's views are built with MainTheme.
            SetTheme(Resource.Style.MainTheme);
            base.OnCreate(savedInstanceState);

            MobileAds.Initialize(ApplicationContext);

            Forms.SetFlags("AppTheme_Experimental", "RadioButton_Experimental");
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Plugin.HybridWebView.Droid.HybridWebViewRenderer.Initialize();

            if (has3DBody) {
                // This activity is passed for both arguments; because it implements
                // IHKServicesInterface, the On...SDK and On...Model callbacks below are called on
                // it.
                HKServices.Instance.Setup(this, this);
            }

            Rg.Plugins.Popup.Popup.Init(this);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            FFImageLoading.Forms.Platform.CachedImageRenderer.InitImageViewHandler();
            PanCardView.Droid.CardsViewRenderer.Preserve();

            app = new App();
            if (!IsTablet())
            {
                // LOCK the screen orientation to PORTRAIT..
                this.RequestedOrientation = ScreenOrientation.Portrait;
            }

            LoadApplication(app);
        }

        private bool IsTablet()
        {
            var context = ApplicationContext;
            // Only the size bits of ScreenLayout are compared, so only Large or Xlarge count as a
            // tablet; Small and Normal screens are treated as phones.
            return (context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) == Android.Content.Res.ScreenLayout.SizeLarge || (context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) == Android.Content.Res.ScreenLayout.SizeXlarge;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Essentials must receive the result here, or its pending permission requests do not
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }


        bool SDKLoaded;

        public void OnInvalidSDK()
        {
            System.Console.WriteLine("INVALID");
        }

        public void OnModelDownloaded(string modelId)
        {
            System.Console.WriteLine("DOWNLOADED " + modelId);
        }

        public void OnModelsLoaded()
        {
            System.Console.WriteLine("LOADED");
            // The sender is a new Page, so subscribers must register with Page as the sender type
            // to receive this message.
            MessagingCenter.Send(new Page(), "hkServicesReady");
        }

        public void OnValidSDK()
        {
            // SDKLoaded starts false, so repeated validity callbacks ask for the models only once.
            if (!SDKLoaded)
            {
                SDKLoaded = true;
                System.Console.WriteLine("VALID");
                HKServices.Instance.GetModels(); 
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            MessagingCenter.Send<object>(this, "AppEnteringBackground");
        }

        protected override void OnResume()
        {
            base.OnResume();
            MessagingCenter.Send<object>(this, "AppEnteringForeground");
        }

        readonly Android.Content.Context context = global::Xamarin.Essentials.Platform.AppContext;
        readonly Android.App.Activity activity = global::Xamarin.Essentials.Platform.CurrentActivity;
        /// <summary>
        /// Read only in OnCreate; while it is true, HKServices is set up there.
        /// </summary>
        Boolean has3DBody = true;
    }
}
