/*
 * Presents the gold subscription offers and carries the user through a purchase. The constructor
 * hides the three offer frames, loads store products asynchronously and shows only the frames
 * whose product IDs match, while one shared tap recognizer copies the tapped frame's ClassId into
 * currentProduct and restyles all three frames. Subscribe passes currentProduct to RegisterPaid,
 * which awaits the purchase and either shows an error popup or stores the receipt and navigates
 * according to login state. On Android, the paying flag lets a Resuming message fetch the receipt
 * while a purchase is in flight, and SetHeights derives padding from safe-area insets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalviZa.Helpers;
using GalviZa.Objects;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Forms.Xaml;

namespace GalviZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSubscriptionPage : ContentPage
    {
        /// <summary>
        /// Product ID that Subscribe will buy; it holds "0" until SetupPrices finds an annual
        /// product or the user taps a frame.
        /// </summary>
        private string currentProduct = "0";
        /// <summary>
        /// True from the Subscribe click until MakePurchase returns; the Android Resuming handler
        /// acts only while it is set.
        /// </summary>
        private bool paying = false;
        public SelectSubscriptionPage(bool hideFree = false)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // UpdateIfLoggedIn and SetupPrices are async void, so the constructor returns before
            // the login check and the store query finish.
            UpdateIfLoggedIn();
            SetupInteractions();
            SetupPrices();
            SetHeights();
        }

        private async void SetupPrices()
        {
            MessagingCenter.Send(this as Page, "ShowLoadingOverlay");
            // Frames stay hidden until a matching product fills them, so a tap can only reach a
            // frame whose ClassId already holds a product ID.
            goldAnnual.IsVisible = false;
            goldHalfYear.IsVisible = false;
            goldQuarterly.IsVisible = false;
            var subscriptions = await PaymentHandling.GetItems();
            // An empty list is taken to mean the store could not be reached, and the else branch
            // shows the offline popup instead.
            if (subscriptions.Count > 0)
            {
                // Dismisses the loading overlay sent at the start of this method.
                MessagingCenter.Send(this as Page, "ClosePopups");
                foreach (var subscription in subscriptions)
                {
                    // Order of tests matters: an ID containing both "quarter" and "year" lands
                    // here, and if two products match one branch the later one overwrites the
                    // frame.
                    if (subscription.ProductId.Contains("quarter"))
                    {
                        goldQuarterly.IsVisible = true;
                        quarterlyPrice.Text = subscription.LocalizedPrice;
                        // Currency symbol is the leading run of characters before the first digit,
                        // '.' or ','; for "£11.97" it is "£", while for a price such as "11,97 €"
                        // it is empty.
                        var currency = new string(subscription.LocalizedPrice.TakeWhile(c => !Char.IsDigit(c) && c != '.' && c != ',').ToArray());
                        // Micros are millionths of the currency unit; 11,970,000 / 3 / 1,000,000 =
                        // 3.99, giving "(£3.99 a month)".
                        quarterlyMonthPrice.Text = "(" + currency + Math.Round(subscription.MicrosPrice / 3 / 1000000d, 2).ToString("F2") + " a month)";
                        goldQuarterly.ClassId = subscription.ProductId;
                    } else if (subscription.ProductId.Contains("monthly") || subscription.ProductId == "com.mibenix.TeachMeAnatomy.sub.gold")
                    {
                        goldHalfYear.IsVisible = true;
                        halfYearPrice.Text = subscription.LocalizedPrice;
                        // No per-month figure is shown for this frame.
                        halfYearMonthPrice.Text = "";
                        goldHalfYear.ClassId = subscription.ProductId;
                    } else if (subscription.ProductId.Contains("year"))
                    {
                        goldAnnual.IsVisible = true;
                        annualPrice.Text = subscription.LocalizedPrice;
                        var currency = new string(subscription.LocalizedPrice.TakeWhile(c => !Char.IsDigit(c) && c != '.' && c != ',').ToArray());
                        // Same derivation over twelve months: 47,880,000 / 12 / 1,000,000 = 3.99.
                        annualMonthPrice.Text = "(" + currency + Math.Round(subscription.MicrosPrice / 12 / 1000000d, 2).ToString("F2") + " a month)";
                        goldAnnual.ClassId = subscription.ProductId;
                        // Makes the annual product the default choice when the user buys without
                        // tapping a frame.
                        currentProduct = subscription.ProductId;
                    }
                }
            } else
            {
                PopupItem pi = new PopupItem()
                {
                    title = "",
                    content = "",
                    buttons = new List<Button>()
                };
                Button b = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    TextColor = Color.White,
                    Text = "Okay",
                    CornerRadius = 0
                };
                b.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send(this as Page, "ClosePopups");
                };
                pi.title = "Oops...";
                pi.content = "We were unable to get the in app purchases, are you offline?";
                pi.buttons.Add(b);
                // Closes the loading overlay before the error popup opens.
                MessagingCenter.Send(this as Page, "ClosePopups");
                MessagingCenter.Send(this as Page, "LaunchPopup", pi);
            }
        }

        private async void UpdateIfLoggedIn()
        {
            // Logged-in users came here to upgrade, so skip becomes a plain cancel and the login
            // button is hidden.
            if (await Utilities.IsLoggedIn())
            {
                skip.Text = "Cancel";
                login.IsVisible = false;
            } else
            {
                skip.Text = "No thanks, I'll stick with basic";
                login.IsVisible = true;
            }
        }

        private void SetupInteractions()
        {
            TapGestureRecognizer tgr = new TapGestureRecognizer();
            // One handler serves all three frames; it restyles every frame on each tap so exactly
            // the tapped one looks selected and the rest return to their default style.
            tgr.Tapped += async (s, e) =>
            {
                Frame box = (Frame)s;
                currentProduct = box.ClassId;
                if (box == goldAnnual)
                {
                    goldAnnual.HasShadow = false;
                    goldAnnual.BackgroundColor = (Color)App.Current.Resources["DarkBackgroundLighter"];
                    annualTitle.TextColor = Color.White;
                    annualPrice.TextColor = Color.White;
                    annualMonthPrice.TextColor = Color.White;
                    // The best-value badge follows the annual frame's background so it blends in
                    // when that frame is selected.
                    bestValue.BackgroundColor = (Color)App.Current.Resources["DarkBackgroundLighter"];
                }
                else
                {
                    goldAnnual.HasShadow = true;
                    goldAnnual.BackgroundColor = Color.White;
                    annualTitle.TextColor = (Color)App.Current.Resources["LightFontColour"];
                    annualPrice.TextColor = (Color)App.Current.Resources["primaryColour"];
                    annualMonthPrice.TextColor = (Color)App.Current.Resources["primaryColour"];
                    bestValue.BackgroundColor = (Color)App.Current.Resources["primaryColour"];
                }

                if(box == goldHalfYear)
                {
                    goldHalfYear.HasShadow = false;
                    goldHalfYear.BackgroundColor = (Color)App.Current.Resources["DarkBackgroundLighter"];
                    halfYearTitle.TextColor = Color.White;
                    halfYearPrice.TextColor = Color.White;
                    halfYearMonthPrice.TextColor = Color.White;
                }
                else
                {
                    goldHalfYear.HasShadow = true;
                    goldHalfYear.BackgroundColor = Color.White;
                    halfYearTitle.TextColor = (Color)App.Current.Resources["LightFontColour"];
                    halfYearPrice.TextColor = (Color)App.Current.Resources["primaryColour"];
                    halfYearMonthPrice.TextColor = (Color)App.Current.Resources["primaryColour"];
                }

                if (box == goldQuarterly)
                {
                    goldQuarterly.HasShadow = false;
                    goldQuarterly.BackgroundColor = (Color)App.Current.Resources["DarkBackgroundLighter"];
                    quarterlyTitle.TextColor = Color.White;
                    quarterlyPrice.TextColor = Color.White;
                    quarterlyMonthPrice.TextColor = Color.White;
                }
                else
                {
                    goldQuarterly.HasShadow = true;
                    goldQuarterly.BackgroundColor = Color.White;
                    quarterlyTitle.TextColor = (Color)App.Current.Resources["LightFontColour"];
                    quarterlyPrice.TextColor = (Color)App.Current.Resources["primaryColour"];
                    quarterlyMonthPrice.TextColor = (Color)App.Current.Resources["primaryColour"];
                }

            };
            goldAnnual.GestureRecognizers.Add(tgr);
            goldHalfYear.GestureRecognizers.Add(tgr);
            goldQuarterly.GestureRecognizers.Add(tgr);

            subscribe.Clicked += async (s, e) => {
                //if the user didn't sign in beforehand, remind them after purchase
                if(!await Utilities.IsLoggedIn())
                {
                    Preferences.Set("purchasing", "yes");
                }
                // Set before the purchase is awaited so the Android Resuming handler can recognise
                // that the store dialog is open.
                paying = true;
                await RegisterPaid(currentProduct);
            };

            login.Clicked += async (s, e) =>
            {
                // Users who have not seen the guide get HomePage inserted beneath this page, so
                // going back after sign-in lands on HomePage rather than on this page.
                if (Preferences.Get("seen_guide", "no") == "no")
                {
                    Navigation.InsertPageBefore(new HomePage(), this);
                    await Navigation.PushAsync(new SignUpSignInPage(Utilities.SignUpType.SignIn, false));
                    // Removed only after the push, so this page is not the visible page when it
                    // leaves the stack.
                    Navigation.RemovePage(this);
                }
                else
                {
                    await Navigation.PushAsync(new SignUpSignInPage(Utilities.SignUpType.SignIn, false));
                }
            };

            terms.Clicked += async (s, e) => {
                await Browser.OpenAsync("https://learning-site.example/terms-and-conditions-use/", BrowserLaunchMode.SystemPreferred);
            };

            privacy.Clicked += async (s, e) => {
                await Browser.OpenAsync("https://learning-site.example/privacy-policy/", BrowserLaunchMode.SystemPreferred);
            };

            // Logged-in users just return; new users who have not seen the guide are moved forward
            // to HomePage with this page dropped from the stack.
            skip.Clicked += async (s, e) => {
                if (await Utilities.IsLoggedIn())
                {
                    await Navigation.PopAsync();
                }
                else
                {
                    if (Preferences.Get("seen_guide", "no") == "no")
                    {
                        await Navigation.PushAsync(new HomePage());
                        Navigation.RemovePage(this);
                    }
                    else
                    {
                        await Navigation.PopAsync();
                    }
                }
            };
        }

        /// <summary>
        /// Returns true when the purchase succeeded; on failure it leaves the user on this page
        /// with a popup.
        /// </summary>
        private async Task<bool> RegisterPaid(string productId)
        {
            MessagingCenter.Send(this as Page, "ShowLoadingOverlay");
            ServerResponse receipt = await PaymentHandling.MakePurchase(productId);
            // Cleared right after the purchase returns, which stops the Android Resuming handler
            // from also navigating.
            paying = false;
            MessagingCenter.Send(this as Page, "ClosePopups");
            if (!receipt.success)
            {
                //problem - inform the user and stay on current page
                PopupItem pi = new PopupItem()
                {
                    title = "",
                    content = "",
                    buttons = new List<Button>()
                };
                Button b = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    TextColor = Color.White,
                    Text = "Okay",
                    CornerRadius = 0
                };
                b.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send(this as Page, "ClosePopups");
                };
                pi.title = "Oops...";
                // The server message is shown ahead of a hint to restore the purchase.
                pi.content = receipt.message + " If you believe this is an error, please try Restoring your purchase which should fix this.";
                pi.buttons.Add(b);
                Utilities.CheckUserLoggedIn();
                MessagingCenter.Send(this as Page, "LaunchPopup", pi);
                return false;
            } else
            {
                //remember the receipt, the user will see it when they log in
                App.receipt = receipt.message;
                // The receipt is already stored in App.receipt, so both branches can rely on it
                // after navigation.
                if (await Utilities.IsLoggedIn())
                {
                    //this user already logged in, they just want to upgrade.
                    await Navigation.PopAsync();
                    //need to re-register their account with this receipt
                    MessagingCenter.Send(this as Page, "registerAccount", receipt.message);
                }
                else
                {
                    //send them to login page with them being told their payment was accepted
                    Navigation.InsertPageBefore(new HomePage(), this);
                    // Same insert, push and remove order as the login button, leaving HomePage
                    // under the sign-up page.
                    await Navigation.PushAsync(new SignUpSignInPage(Utilities.SignUpType.SignUp, false));
                    Navigation.RemovePage(this);
                }
                return true;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The subscription is added on every appearance and removed in OnDisappearing, so it
            // is active only while this page is shown.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                //android, the users response doesn't register to us, need to get it server side
                MessagingCenter.Subscribe<App>(this, "Resuming", async (App sender) =>
                {
                    if (paying)
                    {
                        //re-register subscription
                        string mToken = await PaymentHandling.GetReceipt();
                        // Checked again after the await because RegisterPaid may have finished and
                        // cleared paying in the meantime, which prevents navigating twice.
                        if (paying)
                        {
                            App.receipt = mToken;
                            await Navigation.PushAsync(new SignUpSignInPage(Utilities.SignUpType.SignUp, false));
                            // Removal follows the push so the sign-up page replaces this one in
                            // the stack.
                            Navigation.RemovePage(this);
                        }
                    }
                });
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                MessagingCenter.Unsubscribe<App>(this, "Resuming");
            }
        }
        private void SetHeights()
        {
            var safeAreaPadding = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
            DisplayInfo screenData = DeviceDisplay.MainDisplayInfo;
            var screenHeight = screenData.Height / screenData.Density;
            // A top inset of 20 or less, or any Android device, gets 15 plus the inset (20 gives
            // 35); larger insets such as 44 use a fixed 55.
            if (safeAreaPadding.Top <= 20 || DeviceInfo.Platform == DevicePlatform.Android)
            {
                mainFrame.Padding = new Thickness(25, 15 + safeAreaPadding.Top, 25, -20);
            }
            else
            {
                mainFrame.Padding = new Thickness(25, 55, 25, -20);
            }
            // Passes the insets on so menu layout can use the same safe-area values.
            MessagingCenter.Send(this as Page, "UpdateMenuDimensions", safeAreaPadding);
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Insets can change after construction, so padding is recomputed whenever they are
            // updated.
            if (propertyName == "SafeAreaInsets") SetHeights();
        }
    }
}
