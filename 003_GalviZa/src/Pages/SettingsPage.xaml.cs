/*
 * Hosts the settings view and pads the page to clear iOS safe-area insets, recomputing when the
 * insets change. It also keeps the settings view's subscriptions active only while the page is
 * visible.
 */
using GalviZa.Elements;
using Xamarin.Forms;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Forms.Xaml;

namespace GalviZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SetHeights();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs before the send, so anything Subscribe registers is already in place when
            // updateSettingsPage goes out.
            settingsView.Subscribe();
            MessagingCenter.Send(this as Page, "updateSettingsPage");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            settingsView.Unsubscribe();
        }

        private void SetHeights()
        {
            var header = 25;
            var headerBuffer = 10;
            var safeAreaPadding = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
            // A side with no inset gets 0 (top gets 25); otherwise inset plus 10, so a top inset
            // of 44 gives 54.
            Padding = new Thickness(safeAreaPadding.Left == 0 ? 0 : safeAreaPadding.Left + headerBuffer, safeAreaPadding.Top == 0 ? header : safeAreaPadding.Top + headerBuffer, safeAreaPadding.Right == 0 ? 0 : safeAreaPadding.Right + headerBuffer, 0);
            MessagingCenter.Send(this as Page, "UpdateMenuDimensions", safeAreaPadding);
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Padding is recalculated whenever the safe-area insets change.
            if (propertyName == "SafeAreaInsets") SetHeights();
        }
    }
}
