/*
 * Handles sign-in in two ways: a Google flow run in a system browser via WebAuthenticator, or an
 * email and password form posted to the server with Utilities.DoServerAction. Both paths end the
 * same way on success. The user ID and email go into secure storage, Utilities.SetupUser gets the
 * response, "UserLoggedIn" is broadcast, and a popup's Okay button closes the popup and pops the
 * page or modal. The view talks to its host only through MessagingCenter messages such as
 * "LaunchPopup", "ClosePopups", "ShowLoadingOverlay", "showSignUp" and "showForgotten", sent from
 * throwaway Page or View senders. SetAsModal changes text colours and makes success and
 * forgotten-password taps act on the modal rather than the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using GalviZa.Helpers;
using GalviZa.Objects;
using GalviZa.Pages;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace GalviZa.Elements
{
    public partial class SignInView : ContentView
    {
        /// <summary>
        /// Set only by SetAsModal. It decides whether a successful login pops a modal, after
        /// marking first-run as done, or pops a page, and whether the forgotten-password link asks
        /// the host or navigates.
        /// </summary>
        bool isInModal = false;

        public SignInView()
        {
            InitializeComponent();
            SetupInteractions();
            SetupGoogleLogin();
        }

        /// <summary>
        /// The Google flow opens the server's auth page and waits for a redirect to the
        /// galviza:/google-auth callback. The result's Properties carry userID and userEmail, and
        /// optionally userType.
        /// </summary>
        void SetupGoogleLogin()
        {
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                if (!Utilities.IsOnline()) { Utilities.ShowOfflineMessage(); return; }
                var popupItem = new PopupItem();
                popupItem.title = "";
                popupItem.content = "";
                popupItem.buttons = new List<Button>();

                var closeBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    TextColor = Color.White,
                    Text = "Go back",
                    CornerRadius = 0
                };

                // A throwaway Page that serves only as the sender of the popup and overlay
                // messages below.
                var tempPage = new Xamarin.Forms.Page();
                closeBtn.Clicked += (s2, e2) => { MessagingCenter.Send(tempPage, "ClosePopups"); };

                Uri authUrl = new Uri("https://" + App.appDomain + "/app-endpoint.php?google-auth=1");
                Uri callbackUrl = new Uri("galviza:/google-auth");

                try
                {
                    // An ephemeral browser session is requested, so the browser is asked not to
                    // share cookies with its normal session. Any exception in this block is
                    // swallowed by the empty catch and leaves no popup. This includes a cancelled
                    // sign-in, a missing userEmail key and a non-numeric userID.
                    var authResult = await WebAuthenticator.AuthenticateAsync(new WebAuthenticatorOptions { Url = authUrl, CallbackUrl = callbackUrl, PrefersEphemeralWebBrowserSession = true });
                    // The overlay is shown, held for 500 ms and then closed through "ClosePopups"
                    // before the result is checked. A result without userID therefore just returns
                    // to the form with nothing shown.
                    MessagingCenter.Send(tempPage, "ShowLoadingOverlay");
                    await Task.Delay(500);
                    MessagingCenter.Send(tempPage, "ClosePopups");
                    if (authResult != null && authResult.Properties != null && authResult.Properties.ContainsKey("userID"))
                    {
                        var userResponse = new ServerResponse
                        {
                            userType = authResult.Properties.ContainsKey("userType") ? authResult.Properties["userType"].Replace("#", "") : string.Empty,
                            userEmail = Uri.UnescapeDataString(authResult.Properties["userEmail"]),
                            userID = int.Parse(authResult.Properties["userID"])
                        };
                        
                        await SecureStorage.SetAsync("userID", userResponse.userID.ToString());
                        await SecureStorage.SetAsync("userEmail", userResponse.userEmail);
                        Utilities.SetupUser(userResponse);
                        Utilities.CheckUserLoggedIn();
                        popupItem.title = "Success!";
                        popupItem.content = "You have been successfully logged in.";
                        MessagingCenter.Send(tempPage, "UserLoggedIn");

                        closeBtn.Text = "Okay";
                        closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                        // This second handler runs after the one added when the button was
                        // created. A tap therefore first sends "ClosePopups" and then pops the
                        // modal or page.
                        closeBtn.Clicked += (s2, e2) =>
                        {
                            if (isInModal)
                            {
                                Preferences.Set("first_time_loaded_2", "yes");
                                Navigation.PopModalAsync();
                            }
                            else
                            {
                                Navigation.PopAsync();
                            }
                            
                        };
                        popupItem.buttons.Add(closeBtn);
                        Utilities.LogEvent("google_login");
                        MessagingCenter.Send(tempPage, "LaunchPopup", popupItem);
                    }
                }
                catch (Exception) { }
            };

            GoogleLoginButton.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Only sets the flag and darkens the text colours of the email, password and
        /// forgotten-password controls; the other controls keep their styling.
        /// </summary>
        public void SetAsModal()
        {
            isInModal = true;
            entryEmail.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
            entryPassword.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
            forgottenPassword.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
        }

        void SetupInteractions()
        {
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // In a modal the host handles "showForgotten". Otherwise a "GotoPage" request is sent
            // with a new MenuPage as sender, asking for a SignUpSignInPage in its ForgotPassword
            // mode.
            tapGestureRecognizer.Tapped += (s, e) => 
            {
                if (isInModal) { MessagingCenter.Send<View>(this, "showForgotten"); }
                else
                {
                    var menu = new MenuPage(true);
                    var page = new AppPage
                    {
                        Title = "Forgotten Password",
                        PageType = typeof(SignUpSignInPage),
                        Param = Utilities.SignUpType.ForgotPassword
                    };
                    MessagingCenter.Send(menu, "GotoPage", page);
                }
            };

            forgottenPassword.GestureRecognizers.Add(tapGestureRecognizer);

            // The page or modal holding this view listens for "showSignUp" to swap in the form.
            TapGestureRecognizer signUpTapGestureRecognizer = new TapGestureRecognizer();
            signUpTapGestureRecognizer.Tapped += (s, e) => { MessagingCenter.Send<View>(this, "showSignUp"); };
            signUpLink.GestureRecognizers.Add(signUpTapGestureRecognizer);

            // Every outcome of this handler funnels into the single "LaunchPopup" at the end; the
            // branches only fill in the title, text and buttons.
            submitLogin.Clicked += async (s, e) =>
            {
                if (!Utilities.IsOnline()) { Utilities.ShowOfflineMessage(); return; }
                var tempPage = new Xamarin.Forms.Page();

                var popupItem = new PopupItem();
                popupItem.title = "";
                popupItem.content = "";
                popupItem.buttons = new List<Button>();

                var closeBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    TextColor = Color.White,
                    Text = "Go back",
                    CornerRadius = 0
                };
                closeBtn.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send(tempPage, "ClosePopups");
                };

                // Null fields become empty strings and surrounding whitespace is trimmed. A field
                // holding only spaces therefore counts as empty and triggers the "fill in"
                // message.
                string email = (entryEmail.Text ?? "").Trim();
                string pass = (entryPassword.Text ?? "").Trim();

                if (email.Length > 0 && pass.Length > 0)
                {
                    // The overlay covers the wait for the server and is dismissed by "ClosePopups"
                    // before the result popup is launched.
                    MessagingCenter.Send(tempPage, "ShowLoadingOverlay");
                    // The platform is sent as "iOS" on iOS and as "Android" on every other
                    // platform, together with the app version string.
                    ServerResponse result = await Utilities.DoServerAction(new
                    {
                        actionType = "login", 
                        email = email,
                        password = pass, 
                        versionNum = AppInfo.VersionString,
                        platformType = (Device.RuntimePlatform == "iOS" ? "iOS" : "Android")
                    });
                    MessagingCenter.Send(tempPage, "ClosePopups");
                    // A null result is treated as a transport failure and gets a fixed network
                    // message. A result with success false shows the server's own message.
                    if (result != null)
                    {
                        if (result.success)
                        {
                            popupItem.title = "Success!";
                            popupItem.content = "You have been successfully logged in.";
                            await SecureStorage.SetAsync("userID", result.userID.ToString());
                            await SecureStorage.SetAsync("userEmail", result.userEmail);
                            Utilities.SetupUser(result);
                            entryEmail.Text = "";
                            MessagingCenter.Send(tempPage, "UserLoggedIn");

                            closeBtn.Text = "Okay";
                            closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                            // As in the Google flow, this handler is added after the one that
                            // sends "ClosePopups", so Okay closes the popup and then leaves the
                            // page or modal. The failure branches keep only the "Go back" handler.
                            closeBtn.Clicked += (s2, e2) =>
                            {
                                if (isInModal)
                                {
                                    Preferences.Set("first_time_loaded_2", "yes");
                                    Navigation.PopModalAsync();
                                }
                                else
                                {
                                    Navigation.PopAsync();
                                }
                                
                            };
                            popupItem.buttons.Add(closeBtn);
                            Utilities.LogEvent("login");
                        }
                        else
                        {
                            popupItem.title = "Oops...";
                            popupItem.content = result.message;
                            popupItem.buttons.Add(closeBtn);
                        }
                    }
                    else
                    {
                        popupItem.title = "Oops...";
                        popupItem.content = "There was an error sending your form submission, are you online?";
                        popupItem.buttons.Add(closeBtn);
                    }
                }
                else
                {
                    popupItem.title = "Oops...";
                    popupItem.content = "Please fill in your email address and password to login.";
                    popupItem.buttons.Add(closeBtn);
                }
                MessagingCenter.Send(tempPage, "LaunchPopup", popupItem);
            };
        }
    }
}
