/*
 * Runs first-launch setup in a modal page that stacks a settings view with sign-in, sign-up and
 * forgotten-password views and shows one at a time. Visibility switches and the exit from setup
 * are driven by MessagingCenter messages subscribed in OnAppearing and removed in OnDisappearing
 * with the same subscriber objects. Saving settings either leaves setup for HomePage in the simple
 * app or reveals sign-in, and a finishSetup message leaves setup the same way. SetHeights sizes
 * the auth views from the screen and safe-area insets, and runs again whenever those insets
 * change.
 */
using GalviZa.Objects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using static GalviZa.Helpers.Utilities;
using System;
using Rg.Plugins.Popup.Contracts;
using GalviZa.Elements;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Forms.Xaml;

namespace GalviZa.Pages
{
    public partial class SetupModal : ContentPage
    {
        public SetupModal()
        {
            InitializeComponent();

            SetHeights();

            settingsView.SetAsModal();
            signInView.SetAsModal();
            signUpView.SetAsModal();
            forgottenView.SetAsModal();

            signUpView.Subscribe();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            settingsView.Subscribe();
            
            // get initial theme
            MessagingCenter.Send<Page>(this, "updateSettingsPage");

            MessagingCenter.Subscribe<Page>(this, "finishSetup", async (sender) =>
            {
                await Navigation.PopModalAsync();
                await Navigation.PushAsync(new HomePage(), false);

                // Removes the page that was on top before HomePage was pushed, the one under
                // HomePage now that the push has completed.
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count-2]);
            });

            // The View argument here is the subscriber key, not a sender filter, so the callback
            // runs for any View that sends the message, and OnDisappearing must unsubscribe with
            // this same object.
            MessagingCenter.Subscribe<View>(signInView, "showSignIn", (sender) =>
            {
                signInView.IsVisible = true;
                signUpView.IsVisible = false;
                forgottenView.IsVisible = false;
            });

            // Only the sign-in and sign-up views swap here; forgottenView keeps its current
            // visibility.
            MessagingCenter.Subscribe<View>(signInView, "showSignUp", (sender) =>
            {
                signInView.IsVisible = false;
                signUpView.IsVisible = true;
            });

            MessagingCenter.Subscribe<View>(forgottenView, "showForgotten", (sender) =>
            {
                signInView.IsVisible = false;
                forgottenView.IsVisible = true;
            });

            MessagingCenter.Subscribe<Page>(this, "settingsSaved", async (sender) =>
            {
                settingsView.IsVisible = false;

                // if simple app version, then skip signing up and load app no personalisation
                if (App.simpleApp)
                {

                    await Navigation.PopModalAsync();
                    await Navigation.PushAsync(new HomePage(), false);

                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);

                }
                else
                    signInView.IsVisible = true;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            settingsView.Unsubscribe();

            MessagingCenter.Unsubscribe<View>(signInView, "showSignIn");
            MessagingCenter.Unsubscribe<View>(signInView, "showSignUp");
            MessagingCenter.Unsubscribe<Page>(this, "settingsSaved");
            MessagingCenter.Unsubscribe<View>(forgottenView, "showForgotten");

            MessagingCenter.Unsubscribe<Page>(this, "finishSetup");
        }

        private void SetHeights()
        {
            var safeInset = this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();

            // A top inset above 20 on a platform other than Android gets a top margin of 55
            // instead of 35; for example, an inset of 44 gives 55 and one of 20 gives 35.
            if (safeInset.Top > 20 && Xamarin.Essentials.DeviceInfo.Platform != Xamarin.Essentials.DevicePlatform.Android)
                mainFrame.Margin = new Thickness(25, 55, 25, -20);
            else
                mainFrame.Margin = new Thickness(25, 35, 25, -20);

            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Pixel height divided by density gives device-independent units, for example 2436 / 3
            // = 812; with Padding.Top at 0 and a bottom inset of 34, each auth view then requests
            // 778.
            double height = mainDisplayInfo.Height / mainDisplayInfo.Density;

            forgottenView.HeightRequest = signUpView.HeightRequest = signInView.HeightRequest = height - this.Padding.Top - safeInset.Bottom;

            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeInset);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                // Runs SetHeights again when the platform reports new insets, which replaces the
                // values computed in the constructor.
                case "SafeAreaInsets":
                    SetHeights();
                    break;
            }
        }
    }
}
