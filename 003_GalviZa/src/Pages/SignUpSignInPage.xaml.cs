/*
 * Hosts the sign-in, sign-up and forgotten-password views on a standalone page with its own nav
 * bar, showing whichever one the SignUpType names. The sign-in and sign-up views swap on
 * MessagingCenter messages that are subscribed while the page is showing, and a user who is
 * already signed in is popped straight back. View heights are derived from the screen, the
 * safe-area insets and the nav bar, and are recalculated when the nav bar's size or the insets
 * change. When the page is constructed with hasPurchased, the first real layout raises a popup
 * saying the payment was taken and places HomePage beneath this page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static GalviZa.Helpers.Utilities;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Essentials;
using GalviZa.Elements;
using GalviZa.Objects;
using Plugin.InAppBilling;
using Newtonsoft.Json;

namespace GalviZa.Pages
{
    public partial class SignUpSignInPage : ContentPage
    {
        /// <summary>
        /// Set only by the constructor and read once in OnSizeAllocated to decide whether to show
        /// the payment popup.
        /// </summary>
        private bool hasPurchased = false;
        /// <summary>
        /// Stays zero until the first layout with a positive width, then holds that width so the
        /// popup logic runs only once.
        /// </summary>
        private double _width = 0;
        
        public SignUpSignInPage(SignUpType signUpType, bool hasPurchased = false)
        {
            InitializeComponent();

            this.hasPurchased = hasPurchased;

            NavigationPage.SetHasNavigationBar(this, false);

            // Only the selected view is made visible here; the other views keep the visibility
            // their XAML gives them.
            switch (signUpType)
            {

                case SignUpType.SignIn:
                    navBar.TitleText = "Log In";
                    signInView.IsVisible = true;
                    break;

                case SignUpType.SignUp:
                    navBar.TitleText = "Sign Up";
                    signUpView.IsVisible = true;
                    break;

                case SignUpType.ForgotPassword:
                    navBar.TitleText = "Forgotten Password";
                    forgottenView.IsVisible = true;
                    break;
            }

            SetHeights();
            // Again once the nav bar is laid out and has its height.
            navBar.SizeChanged += (s, e) => SetHeights();
            SetupInteractions();

            // subscribe to sign up events
            signUpView.Subscribe();
        }


        private void SetHeights()
        {
            int topHeight = 25;
            int paddingArea = 10;
            var safeInset = this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();

            // A side inset of 0 gives no padding, otherwise the inset plus 10; a top inset of 0
            // gives 25, otherwise the inset plus 10, so 44 becomes 54.
            Padding = new Thickness(safeInset.Left == 0 ? 0 : safeInset.Left + paddingArea, (safeInset.Top == 0 ? topHeight : safeInset.Top + paddingArea), safeInset.Right == 0 ? 0 : safeInset.Right + paddingArea, 0);

            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // With an 812-unit screen, top padding of 54, a 44-unit nav bar and a bottom inset of
            // 34, each view requests 812 - 54 - 44 - 34 = 680.
            double height = mainDisplayInfo.Height / mainDisplayInfo.Density;
		
            // navBar.Height is -1 before layout, which adds one unit to the height on the first
            // pass until the nav bar's size or the insets trigger a recalculation.
            forgottenView.HeightRequest = signUpView.HeightRequest = signInView.HeightRequest = height - this.Padding.Top - navBar.Height - safeInset.Bottom;

            // Sends the raw insets, not the padding derived from them above.
            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeInset);
        }

        private void SetupInteractions()
        {
            
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case "SafeAreaInsets":
                    SetHeights();
                    break;
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // A signed-in user is sent back, before the handlers below are subscribed.
            if (await IsLoggedIn())
            {
                await Navigation.PopAsync();
                return;
            }

            // Both subscriptions are keyed by signInView as the subscriber, and OnDisappearing
            // removes them with the same key; forgottenView is not toggled by either message.
            MessagingCenter.Subscribe<View>(signInView, "showSignIn", (sender) =>
            {
                signInView.IsVisible = true;
                signUpView.IsVisible = false;
            });

            MessagingCenter.Subscribe<View>(signInView, "showSignUp", (sender) =>
            {
                signInView.IsVisible = false;
                signUpView.IsVisible = true;
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<View>(signInView, "showSignIn");
            MessagingCenter.Unsubscribe<View>(signInView, "showSignUp");
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // OnSizeAllocated can run with zero or repeated sizes; this guard acts only on the
            // first positive width, so calls with 0, then 375, then 375 act once, at 375.
            if (_width == 0 && width > 0)
            {
                _width = width;

                // display 'payment successful , continue signing up' if payment has been taken but app has crashed before confirming signup
                if (hasPurchased)
                {
                    // A throwaway page serves as the message sender, because both Send calls need
                    // a Page instance.
                    var tempPage = new Page();

                    Button button = new Button
                    {
                        FontFamily = "Roboto-Medium",
                        FontSize = 18,
                        CornerRadius = 0,
                        BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"],
                        TextColor = Color.White,
                        Margin = new Thickness(0, 0, 0, 10),
                        Text = "Continue"
                    };

                    button.Clicked += (s2, e2) =>
                    {
                        // Tapping the button only sends ClosePopups; closing the popup is left to
                        // whatever handles that message.
                        MessagingCenter.Send<Page>(tempPage, "ClosePopups");
                        
                    };

                    // push popup to nav stack and ensure you can only close popup through accept button so you dont see underlying page loaded
                    var dialogItem = new PopupItem
                    {
                        title = "It looks like there has been an error.",
                        content = "Your payment has been taken so please continue signing up.",

                        buttons = new List<Button>
                        {
                            button
                        }
                    };

                    MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", dialogItem);

                    // HomePage is inserted directly beneath this page, so leaving this page lands
                    // on HomePage rather than on the page that pushed it.
                    Navigation.InsertPageBefore(new HomePage(), this);
                }
            }
        }
    }
}
