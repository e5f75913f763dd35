/*
 * Lists other apps that can be opened from this page, with padding set from the iOS safe-area
 * insets. Tapping an entry maps its ID to a URL scheme and a store URL, tries to open the
 * installed app through the scheme, and otherwise opens the store page. Padding is recomputed
 * whenever the SafeAreaInsets property changes, and the raw insets are sent on each pass as an
 * "UpdateMenuDimensions" message.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace GalviZa.Pages
{
    public partial class OtherApps : ContentPage
    {
        public OtherApps()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            SetHeights();
        }

        private void SetHeights()
        {
            int verticalMargin = 25;
            int horizontalMargin = 10;

            var safeAreaInsets = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();

            // A zero inset on the left or right gives zero padding on that side; a nonzero one
            // gets a 10-unit margin added. The top gets 25 when its inset is zero, otherwise inset
            // plus 10. For example, insets (0, 44, 0, 0) give padding (0, 54, 0, 0), and all-zero
            // insets give (0, 25, 0, 0).
            Padding = new Thickness(safeAreaInsets.Left == 0 ? 0 : safeAreaInsets.Left + horizontalMargin, safeAreaInsets.Top == 0 ? verticalMargin : safeAreaInsets.Top + horizontalMargin, safeAreaInsets.Right == 0 ? 0 : safeAreaInsets.Right + horizontalMargin, 0);

            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeAreaInsets);
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }
        }

        private async void OnAppTapped(object sender, EventArgs e)
        {
            // This assumes the sender is a StackLayout whose first gesture recognizer is a
            // TapGestureRecognizer with a string CommandParameter; any other arrangement makes
            // these casts throw.
            string appID = (string)((TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0]).CommandParameter;

            var (appScheme, appStoreUrl) = GetAppUrlInfo(appID);

            // The scheme is opened only if the platform reports it can be opened. The first two
            // IDs have an empty store URL, so if that app is missing the tap does nothing.
            if (!string.IsNullOrEmpty(appScheme) && await Launcher.CanOpenAsync(appScheme))
            {
                await Launcher.OpenAsync(appScheme);
            }
            else if (!string.IsNullOrEmpty(appStoreUrl))
            {
                await Launcher.OpenAsync(appStoreUrl);
            }
        }

        /// <summary>
        /// Returns the URL scheme and store URL for an app ID, with the store URL chosen for iOS or
        /// for any other platform. Unknown IDs return two empty strings, which makes OnAppTapped do
        /// nothing.
        /// </summary>
        private (string, string) GetAppUrlInfo(string appID)
        {
            switch (appID)
            {
                case "ixranex_obgyn":
                    return ("tmobgyn://", "");
                case "ixranex_paediatrics":
                    return ("tmpaediatrics://", "");
                case "ixranex_anatomy":
                    var appScheme = "galviza://";
                    var appUrl = (Device.RuntimePlatform == Device.iOS) ? "https://apps.apple.com/gb/app/ixranex-anatomy-3d-human-body/id1047116087" : "https://play.google.com/store/apps/details?id=com.belvivio.ixranexanatomy&hl=en&gl=US&pli=1";
                    return (appScheme, appUrl);
                case "ixranex_surgery":
                    // appScheme and appUrl are the variables declared in the previous case, since
                    // all sections of a switch share one scope.
                    appScheme = "tmsurgery://";
                    appUrl = (Device.RuntimePlatform == Device.iOS) ? "https://apps.apple.com/gb/app/ixranex-surgery/id1482336964" : "https://play.google.com/store/apps/details?id=com.syberia.tmsurgery&hl=en&gl=US";
                    return (appScheme, appUrl);
                case "ixranex_physiology":
                    appScheme = "tmphysiology://";
                    appUrl = (Device.RuntimePlatform == Device.iOS) ? "https://apps.apple.com/gb/app/ixranex-physiology-human-body/id1564407398" : "https://play.google.com/store/apps/details?id=com.syberia.tmphysiology&hl=en&gl=US";
                    return (appScheme, appUrl);
                default:
                    return ("", "");
            }
        }
    }
}
