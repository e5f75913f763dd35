/*
 * Runs account sign-up from a form view. The submit button checks the entries, asks the server
 * whether the email is free, then sends a RegisterInfo. On success it stores the user ID and email
 * in SecureStorage, sets up the user and broadcasts UserLoggedIn. The loading overlay and result
 * popups are shown through MessagingCenter messages. After Subscribe, a registerAccount message
 * carrying a receipt sends the pending registration again. Both paths share dataStore, which holds
 * the request only while its server call is in flight.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Essentials;
using GalviZa.Objects;
using GalviZa.Helpers;

using MagicGradients;
using GalviZa.CustomRenderers;

namespace GalviZa.Elements
{
    public partial class SignUpView : ContentView
    {
        /// <summary>
        /// Set by SetAsModal; on success it decides whether the view pops a modal or the navigation
        /// stack.
        /// </summary>
        private bool isInModal = false;
        /// <summary>
        /// The pending registration. It is set just before the server call and cleared after the
        /// reply, or when registerCancelled arrives.
        /// </summary>
        private RegisterInfo dataStore;
        public SignUpView()
        {
            InitializeComponent();

            SetupInteractions();
        }

        /// <summary>
        /// Until this is called, the view ignores registerCancelled and registerAccount messages.
        /// </summary>
        public void Subscribe()
        {
            MessagingCenter.Subscribe<Page>(this, "registerCancelled", (sender) => {

                dataStore = null;
            });

            // Puts the receipt from the message into the pending request and sends it; if nothing
            // is pending, it returns at once.
            MessagingCenter.Subscribe<Page, string>(this, "registerAccount", async (sender, receipt) => {
                
                if (dataStore == null) return;
                
                if (!Utilities.IsOnline())
                {
                    Utilities.ShowOfflineMessage();
                    return;
                }

                //Show loading popup
                Page tempPage = new Page();


                //show error message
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
                    // tempPage is a throwaway sender, since subscribers listen by message name and
                    // the Page type rather than by instance.
                    MessagingCenter.Send<Page>(tempPage, "ClosePopups");
                };

                MessagingCenter.Send<Page>(tempPage, "ShowLoadingOverlay");
                dataStore.receipt = receipt;
                // The email is copied here because dataStore is cleared as soon as the server
                // replies.
                string userEmail = dataStore.userEmail;
                var result = await Utilities.DoServerAction(dataStore);
                // Cleared before any result is shown, so a later registerAccount message without a
                // new request does nothing.
                dataStore = null;
                MessagingCenter.Send<Page>(tempPage, "ClosePopups");
                // A null result means no usable reply; a reply that is not a success carries the
                // server's message for the popup.
                if (result != null)
                {
                    if (result.success)
                    {
                        popupItem.title = "Success!";
                        popupItem.content = "You have been successfully registered and logged in.";

                        await SecureStorage.SetAsync("userID", result.userID.ToString());
                        // The email that was registered, whatever the field holds now.
                        await SecureStorage.SetAsync("userEmail", userEmail);

                        Utilities.SetupUser(result);

                        MessagingCenter.Send<Page>(tempPage, "UserLoggedIn");

                        // The button keeps its first handler as well, so tapping Okay closes the
                        // popup and then leaves the page.
                        closeBtn.Text = "Okay";
                        closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                        closeBtn.Clicked += (s2, e2) =>
                        {
                            // A modal presentation also sets the first_time_loaded_2 preference
                            // before it is dismissed.
                            if (isInModal)
                            {
                                Preferences.Set("first_time_loaded_2", "yes");
                                Navigation.PopModalAsync();
                            }
                            else
                                Navigation.PopAsync();
                        };
                        popupItem.buttons.Add(closeBtn);
                        Utilities.LogEvent("sign_up");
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
                // One LaunchPopup message covers all three outcomes built above.
                MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
            });
        }

        public void Unsubscribe()
        {
            // Removes the registerAccount handler added by Subscribe, so this view stops resending
            // registrations.
            MessagingCenter.Unsubscribe<Page, List<string>>(this, "interestsSelected");
            MessagingCenter.Unsubscribe<Page, string>(this, "registerAccount");
        }

        /// <summary>
        /// Call this for the modal presentation: it darkens the entry text and makes a successful
        /// sign-up pop the modal.
        /// </summary>
        public void SetAsModal()
        {
            isInModal = true;
            entryEmail.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
            entryPassword.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
            entryPassword2.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
            entryName.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
        }


        #region Interaction Methods
        private void SetupInteractions()
        {
            // Checks run in this order, and each failure shows its own "Oops..." popup: all fields
            // filled, a valid email, matching emails, matching passwords, then an available email.
            // Example: a valid email typed differently in the second field stops at the email
            // mismatch message and never reaches the server.
            submitNext.Clicked += async (s, e) => {

                if (!Utilities.IsOnline())
                {
                    Utilities.ShowOfflineMessage();
                    return;
                }

                //Show loading popup
                Page tempPage = new Page();
                //show error message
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
                    MessagingCenter.Send<Page>(tempPage, "ClosePopups");
                };

                // Null entries are read as empty text, and whitespace-only fields count as empty.
                var email = (entryEmail.Text ?? "").Trim();
                if ((entryName.Text ?? "").Trim().Length > 0 && email.Length > 0 && (entryEmail2.Text ?? "").Trim().Length > 0 && (entryPassword.Text ?? "").Trim().Length > 0 && (entryPassword2.Text ?? "").Trim().Length > 0)
                {
                    if (Utilities.IsValidEmail(email))
                    {
                        if (email == entryEmail2.Text.Trim())
                        {
                            // Passwords are trimmed here and again when sent, so leading or
                            // trailing spaces are never part of the password.
                            if (entryPassword.Text.Trim() == entryPassword2.Text.Trim())
                            {
                                // The overlay stays up through both server calls and is closed by
                                // ClosePopups after registration.
                                MessagingCenter.Send<Page>(tempPage, "ShowLoadingOverlay");
                                var checkExists = await Utilities.DoServerAction(new
                                {
                                    action = "checkEmailIsAvailable",
                                    userEmail = entryEmail.Text.Trim(),
                                    version = AppInfo.VersionString,
                                    platform = Device.RuntimePlatform == "iOS" ? "iOS" : "Android"
                                });
                                // Registration continues only when a reply came back and reports
                                // success; otherwise the email-in-use popup is shown.
                                if (checkExists != null && checkExists.success)
                                {
                                    // The store receipt is fetched and sent with the registration
                                    // only when a purchase is marked in progress.
                                    if (Preferences.Get("purchasing", "no") == "yes")
                                    {
                                        App.receipt = await PaymentHandling.GetReceipt();
                                    }

                                    // The first word becomes firstName and the last word lastName,
                                    // and middle words are dropped. Example: "Ann Marie Lee" gives
                                    // Ann and Lee, and "Ann" alone gives an empty lastName.
                                    var names = entryName.Text.Trim().Split(' ');
                                    dataStore = new RegisterInfo
                                    {
                                        action = "registerAccount",
                                        userEmail = email,
                                        userPass = entryPassword.Text.Trim(),
                                        firstName = names[0],
                                        lastName = (names.Length > 1) ? names[names.Length - 1] : "",
                                        interests = "",
                                        gradeJob = "",
                                        receipt = App.receipt,
                                        version = AppInfo.VersionString,
                                        platform = Device.RuntimePlatform == "iOS" ? "iOS" : "Android"
                                    };
                                    var result = await Utilities.DoServerAction(dataStore);
                                    // Cleared right after the reply, so the registerAccount path
                                    // finds nothing pending.
                                    dataStore = null;
                                    MessagingCenter.Send<Page>(tempPage, "ClosePopups");
                                    if (result != null && result.success)
                                    {
                                        // A successful registration clears the
                                        // purchase-in-progress flag.
                                        Preferences.Set("purchasing", "no");

                                        popupItem.title = "Success!";
                                        popupItem.content = "You have been successfully registered and logged in.";

                                        await SecureStorage.SetAsync("userID", result.userID.ToString());
                                        await SecureStorage.SetAsync("userEmail", email);
                                        
                                        Utilities.SetupUser(result);
                                        MessagingCenter.Send<Page>(tempPage, "UserLoggedIn");

                                        closeBtn.Text = "Okay";
                                        closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                                        // Added on top of the first handler, so tapping Okay both
                                        // closes the popup and leaves the page.
                                        closeBtn.Clicked += (s2, e2) =>
                                        {
                                            if (isInModal)
                                            {
                                                Preferences.Set("first_time_loaded_2", "yes");
                                                Navigation.PopModalAsync();
                                            }
                                            else
                                                Navigation.PopAsync();
                                        };
                                        popupItem.buttons.Add(closeBtn);
                                        MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
                                        Utilities.LogEvent("sign_up");
                                    }
                                    else
                                    {
                                        popupItem.title = "Oops...";
                                        // Shows the server's message when a reply arrived, else a
                                        // generic connectivity message.
                                        popupItem.content = result != null ? result.message : "There was an error sending your form submission, are you online?";
                                        popupItem.buttons.Add(closeBtn);
                                        MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
                                    }
                                }
                                else
                                {
                                    popupItem.title = "Oops...";
                                    popupItem.content = "The email you entered is already in use.";
                                    popupItem.buttons.Add(closeBtn);
                                    MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
                                }
                            }
                            else
                            {
                                popupItem.title = "Oops...";
                                popupItem.content = "The passwords you entered didn't match, please correct it and try again.";
                                popupItem.buttons.Add(closeBtn);
                                MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
                            }
                        }
                        else
                        {
                            popupItem.title = "Oops...";
                            popupItem.content = "The emails you entered didn't match, please correct it and try again.";
                            popupItem.buttons.Add(closeBtn);
                            MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
                        }
                    }
                    else
                    {
                        popupItem.title = "Oops...";
                        popupItem.content = "The email you entered was invalid please correct it and try again.";
                        popupItem.buttons.Add(closeBtn);
                        MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
                    }
                }
                else
                {
                    popupItem.title = "Oops...";
                    popupItem.content = "Please fill in all fields to register for an account.";
                    popupItem.buttons.Add(closeBtn);
                    MessagingCenter.Send<Page, PopupItem>(tempPage, "LaunchPopup", popupItem);
                }
                
            };
        }
        #endregion

    }
}
