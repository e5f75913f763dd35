/*
 * Shows a popup menu that never navigates itself: taps on fixed controls, list selections and
 * searches all publish "GotoPage" through MessagingCenter with an AppPage naming the target type,
 * title and optional Param, and whatever subscribes does the navigation. The constructor builds
 * the page list, wires the taps, subscribes to resize, login and logout messages, and then sets
 * the account controls from the stored login state. That state lives only in the IsVisible flags
 * of loginsignup, myaccount and logout, which IsLoggedIn and IsLoggedOut switch together. The
 * dimmed background follows the system theme.
 */
using FFImageLoading.Svg.Forms;
using Plugin.StoreReview.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using GalviZa.CustomRenderers;
using GalviZa.Helpers;
using GalviZa.Objects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace GalviZa.Pages
{
    public partial class MenuPage : PopupPage
    {

        /// <summary>
        /// Filled once by SetupPages and reached by the XAML through BindingContext = this; the
        /// private setter stops callers from replacing the list.
        /// </summary>
        public IList<AppPage> Pages { get; private set; }

        public MenuPage(bool shouldCloseOnClick = true)
        {
            InitializeComponent();

            // Defaults to true; passing false keeps the menu open when the dimmed area around it
            // is tapped.
            CloseWhenBackgroundIsClicked = shouldCloseOnClick;

            SetBackgroundViewColour();

            // The tint is set once above for the current theme and again here on each later theme
            // change.
            Application.Current.RequestedThemeChanged += (s, a) =>
            {
                SetBackgroundViewColour();
            };

            // Must exist before SetupPages runs, because SetupPages adds to it rather than
            // creating it.
            Pages = new List<AppPage>();

            SetupInteractions();
            SetupPages();

            // Example: a top margin of 0 gives padding 35, and 44 gives 44 + 10 = 54. Display
            // height is in pixels, so dividing by density gives layout units, e.g. 2436 / 3 = 812,
            // leaving 812 - 54 = 758 for the menu. The lambda is marked async but awaits nothing.
            MessagingCenter.Subscribe<Page, Thickness>(this, "UpdateMenuDimensions", async (sender, iOSMargin) =>
            {
                var minTopMargin = 35;
                var additionalMargin = 10;
                Padding = new Thickness(0, iOSMargin.Top == 0 ? minTopMargin : iOSMargin.Top + additionalMargin, 0, 0);
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var height = mainDisplayInfo.Height / mainDisplayInfo.Density;
                menuContainer.HeightRequest = height - Padding.Top;
            });

            MessagingCenter.Subscribe<Page>(this, "UserLoggedIn", (sender) =>
            {
                IsLoggedIn();
            });

            MessagingCenter.Subscribe<Page>(this, "UserLoggedOut", (sender) =>
            {
                IsLoggedOut();
            });

            // CheckUserLoggedIn is async void and is not awaited, so the constructor finishes
            // before the login check does and the account controls change visibility afterwards.
            CheckUserLoggedIn();

            BindingContext = this;

        }

        private async void CheckUserLoggedIn()
        {
            // Only this first check reads simpleApp; the UserLoggedIn and UserLoggedOut handlers
            // call IsLoggedIn and IsLoggedOut directly.
            if (App.simpleApp == true)
            { 
                loginsignup.IsVisible = false;
                myaccount.IsVisible = false;
                logout.IsVisible = false;
            }
            else if (await Utilities.IsLoggedIn())
            {
                IsLoggedIn();
            }
            else
            {
                IsLoggedOut();
            }
        }

        private void SetBackgroundViewColour()
        {
            // A dark theme gets a 40% white overlay and any other theme a 40% black one, so the
            // dimmed area stands out from the page behind it.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                BackgroundColor = Color.FromRgba(255, 255, 255, .4);
            }
            else
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, .4);
            }

        }

        /// <summary>
        /// Each tap only sends a message with this menu as sender; closing and navigating are left
        /// to the message subscribers.
        /// </summary>
        public void SetupInteractions()
        {
            // Close
            var closeTapGestureRecognizer = new TapGestureRecognizer();
            closeTapGestureRecognizer.Tapped += (s, e) =>
            {
                MessagingCenter.Send(this, "CloseMenu");
            };
            closeCross.GestureRecognizers.Add(closeTapGestureRecognizer);

            // Settings
            var settingsTapGestureRecognizer = new TapGestureRecognizer();
            settingsTapGestureRecognizer.Tapped += (s, e) =>
            {
                MessagingCenter.Send(this, "GotoPage", new AppPage { Title = "Settings", PageType = typeof(SettingsPage) });
            };
            settings.GestureRecognizers.Add(settingsTapGestureRecognizer);

            // Login
            var loginTapGestureRecognizer = new TapGestureRecognizer();
            loginTapGestureRecognizer.Tapped += (s, e) =>
            {
                // Param carries SignUpType.SignIn so the shared sign-up and sign-in page opens in
                // sign-in mode.
                MessagingCenter.Send(this, "GotoPage", new AppPage { Title = "Log In", PageType = typeof(SignUpSignInPage), Param = Utilities.SignUpType.SignIn });
            };
            loginLnk.GestureRecognizers.Add(loginTapGestureRecognizer);

            // Sign Up
            var signupTapGestureRecognizer = new TapGestureRecognizer();
            signupTapGestureRecognizer.Tapped += (s, e) =>
            {
                MessagingCenter.Send(this, "GotoPage", new AppPage { Title = "Sign Up", PageType = typeof(SelectSubscriptionPage) });
            };
            signupLnk.GestureRecognizers.Add(signupTapGestureRecognizer);

            // Logout
            var logoutTapGestureRecognizer = new TapGestureRecognizer();
            logoutTapGestureRecognizer.Tapped += (s, e) =>
            {
                // Stored user data is cleared before anything is broadcast, so subscribers that
                // react to the logout already see the cleared state.
                Utilities.ClearUserData();

                // Build and display a popup
                var tempPage = new Page();
                // Sending from a plain Page makes the sender type Page, which matches the
                // Subscribe<Page> registrations, this menu's included, so the account controls are
                // hidden here too.
                MessagingCenter.Send(tempPage, "UserLoggedOut");

                var okButton = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"],
                    TextColor = Color.White,
                    Text = "Okay",
                    CornerRadius = 0
                };

                // The button first asks for open popups to close and then asks for Home, both
                // through messages sent after the tap.
                okButton.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send(tempPage, "ClosePopups");
                    MessagingCenter.Send(this, "GotoPage", new AppPage { Title = "Home", PageType = typeof(HomePage) });
                };

                var popup = new PopupItem { title = "Success!", content = "You have been successfully logged out.", buttons = new List<Button> { okButton } };
                // The popup is only described here; it is shown by whoever subscribes to
                // "LaunchPopup" with a Page sender.
                MessagingCenter.Send(tempPage, "LaunchPopup", popup);
            };
            logout.GestureRecognizers.Add(logoutTapGestureRecognizer);

            // My Account
            var myAccountTapGestureRecognizer = new TapGestureRecognizer();
            myAccountTapGestureRecognizer.Tapped += (s, e) =>
            {
                MessagingCenter.Send(this, "GotoPage", new AppPage { Title = "My Account", PageType = typeof(MyAccountPage) });
            };
            myaccount.GestureRecognizers.Add(myAccountTapGestureRecognizer);
        }

        /// <summary>
        /// The two state methods always set all three controls, so one account state never leaves
        /// the other's controls showing.
        /// </summary>
        public void IsLoggedIn()
        {
            loginsignup.IsVisible = false;
            myaccount.IsVisible = true;
            logout.IsVisible = true;
        }

        public void IsLoggedOut()
        {
            loginsignup.IsVisible = true;
            myaccount.IsVisible = false;
            logout.IsVisible = false;
        }

        /// <summary>
        /// List order follows the Add order; SelectionPage backs several entries that differ only
        /// in Param, and the 3D Body entry is added only when App.has3Dbody is true.
        /// </summary>
        public void SetupPages()
        {
            Pages.Add(new AppPage { Title = "Home", PageType = typeof(HomePage) });
            Pages.Add(new AppPage { Title = "Subjects", PageType = typeof(SelectionPage), Param = 0 });
            Pages.Add(new AppPage { Title = "Your Favourites", PageType = typeof(SelectionPage), Param = -1 });
            Pages.Add(new AppPage { Title = "Question Bank", PageType = typeof(QuickQuizPage) });
            if(App.has3Dbody == true)
                Pages.Add(new AppPage { Title = "3D Body", PageType = typeof(SelectionPage), Param = 16035 });
            Pages.Add(new AppPage { Title = "Contact Us", PageType = typeof(ContactPage) });
            Pages.Add(new AppPage { Title = "Our Apps", PageType = typeof(OtherApps) });

            pagesList.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem to null below raises ItemSelected again with null, and this
                // return drops that second event; the reset also lets the same row be tapped
                // again.
                if (e.SelectedItem == null) return;
                var currentPage = (AppPage)e.SelectedItem;
                MessagingCenter.Send(this, "GotoPage", currentPage);
                ((ListView)sender).SelectedItem = null;
            };

            // Keyboard completion and the magnifier tap both run HandleSearch, which reads
            // searchText directly and does not use its sender.
            searchText.Completed += HandleSearch;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                HandleSearch(searchText, EventArgs.Empty);
            };
            searchMagnifier.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private void HandleSearch(object sender, EventArgs e)
        {
            var searchTerm = searchText.Text;
            // A null, empty or whitespace-only term shows an alert and stops; any other term is
            // passed untrimmed as Param to SelectionPage.
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                // The alert task is not awaited, so the method returns while the alert is still
                // open.
                DisplayAlert("Search Required", "Please enter a search term before proceeding.", "OK");
                return;
            }
            MessagingCenter.Send(this, "GotoPage", new AppPage { Title = "Search Results", PageType = typeof(SelectionPage), Param = searchTerm });
        }

        // Invoked when a page is about to appear.
        protected override void OnAppearing()
        {
            // This and the lifecycle overrides below only forward to the base class and add no
            // behavior.
            base.OnAppearing();
        }

        // Invoked when a page is about to disappear.
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Called when appearing animation begins.
        /// </summary>
        protected override void OnAppearingAnimationBegin()
        {
            base.OnAppearingAnimationBegin();
        }

        /// <summary>
        /// Called when appearing animation ends.
        /// </summary>
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
        }

        /// <summary>
        /// Called when disappearing animation begins.
        /// </summary>
        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();
        }


        /// <summary>
        /// Called when disappearing animation ends.
        /// </summary>
        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();
        }

        ///<summary>
        ///  Called when appearing animation begins.
        /// </summary>
        /// <returns>The animation asynchronous.</returns>
        protected override Task OnAppearingAnimationBeginAsync()
        {
            // The async animation overrides return the base task unchanged, so the popup's
            // animation timing is the base class's.
            return base.OnAppearingAnimationBeginAsync();
        }

        ///<summary>
        ///	Called when appearing animation ends.
        /// </summary>
        /// <returns>The animation asynchronous.</returns>
        protected override Task OnAppearingAnimationEndAsync()
        {
            return base.OnAppearingAnimationEndAsync();
        }

        ///<summary>
        ///	Called when disappearing animation begins.
        /// </summary>
        /// <returns>The animation asynchronous.</returns>
        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return base.OnDisappearingAnimationBeginAsync();
        }

        ///<summary>
        ///	Called when disappearing animation ends.
        /// </summary>
        protected override Task OnDisappearingAnimationEndAsync()
        {
            return base.OnDisappearingAnimationEndAsync();
        }


        // Invoked when the Backbutton is pressed
        protected override bool OnBackButtonPressed()
        {
            // The result comes straight from the base class; this page adds no handling of its own
            // for the back button.
            return base.OnBackButtonPressed();
        }

        // Invoked when the background is clicked.
        protected override bool OnBackgroundClicked()
        {
            // Whether a tap on the background closes the menu follows the
            // CloseWhenBackgroundIsClicked value set in the constructor.
            return base.OnBackgroundClicked();
        }



    }
}
