/*
 * Shows a contact form whose four trimmed fields are checked and posted to the server, with each
 * outcome reported through popups raised over MessagingCenter. SetHeights sets the page padding
 * from the iOS safe-area insets and fits the form container between the nav bar and the submit
 * button. It runs at construction, whenever the nav bar resizes, and whenever SafeAreaInsets
 * changes. The submit handler checks connectivity, then blank fields, then email format, and only
 * then shows a loading overlay and awaits the server call. Every path past the offline check
 * builds one PopupItem with a single close button and sends it as "LaunchPopup".
 */
using System;
using System.Collections.Generic;
using GalviZa.Helpers;
using GalviZa.Objects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Switch = Xamarin.Forms.Switch;

namespace GalviZa.Pages
{
    public partial class ContactPage : ContentPage
    {
        public ContactPage()
        {
            InitializeComponent();
            welcomeTxt.Text = "Get in touch with the QuaraDex team";
            NavigationPage.SetHasNavigationBar(this, false);
            // First pass at construction, before layout has measured the nav bar or the submit
            // container.
            SetHeights();
            // Again once the nav bar is laid out and has its height.
            navBar.SizeChanged += (s, e) => SetHeights();
            SetupInteractions();
        }

        private void SetHeights()
        {
            // A side with a nonzero inset gets the inset plus 10, otherwise 0, except the top,
            // which falls back to 25; a top inset of 47 gives top padding 57, and a top inset of 0
            // gives 25.
            var topOffset = 25;
            var extraOffset = 10;
            Thickness safeInsets = this.On<iOS>().SafeAreaInsets();
            Padding = new Thickness(safeInsets.Left == 0 ? 0 : safeInsets.Left + extraOffset, safeInsets.Top == 0 ? topOffset : safeInsets.Top + extraOffset, safeInsets.Right == 0 ? 0 : safeInsets.Right + extraOffset, 0);
            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Pixel height divided by density gives device-independent units that match layout
            // sizes, e.g. 2436 / 3 = 812.
            var height = mainDisplayInfo.Height / mainDisplayInfo.Density;
            // Bottom padding stays 0, so the bottom inset is subtracted here instead: 812 − 57 top
            // − 60 nav bar − 80 submit bar − 34 inset leaves 581 for the form.
            formContainer.HeightRequest = height - Padding.Top - navBar.Height - submitButtonContainer.Height - safeInsets.Bottom;
            // Broadcasts the raw insets under "UpdateMenuDimensions" for subscribers elsewhere.
            MessagingCenter.Send<Xamarin.Forms.Page, Thickness>(this, "UpdateMenuDimensions", safeInsets);
        }

        private void SetupInteractions()
        {
            submitContact.Clicked += async (s, e) => {
                // Offline submissions stop here, without validating or building a popup.
                if (!Utilities.IsOnline())
                {
                    Utilities.ShowOfflineMessage();
                    return;
                }
                // Exactly one branch below fills in the title and content; both start empty.
                PopupItem popupItem = new PopupItem { title = "", content = "", buttons = new List<Button>()};
                Button closeBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    TextColor = Color.White,
                    Text = "Go back",
                    CornerRadius = 0
                };
                // The same button serves every outcome; on success its text and colour are changed
                // before it is added.
                closeBtn.Clicked += ((s2, e2) =>
                {
                    MessagingCenter.Send<Xamarin.Forms.Page>(this, "ClosePopups");
                });

                var name = entryName.Text.Trim();
                var email = entryEmail.Text.Trim();
                var subject = entrySubject.Text.Trim();
                var message = entryMessage.Text.Trim();
                // Trimming first means whitespace-only input counts as blank.
                if (name.Length > 0 && email.Length > 0 && subject.Length > 0 && message.Length > 0) {
                    if (Utilities.IsValidEmail(email))
                    {
                        // The overlay is shown before the await and dismissed by the ClosePopups
                        // send right after it, before the result popup launches.
                        MessagingCenter.Send<Xamarin.Forms.Page>(this, "ShowLoadingOverlay");
                        // Besides the form fields, the request carries the app version and a
                        // platform label: "iOS" on iOS and "Android" on any other runtime.
                        var result = await Utilities.DoServerAction(new { action = "contactUs", name = name, email = email, subject = subject, message = message, version = AppInfo.VersionString, platform = Device.RuntimePlatform == Device.iOS ? "iOS" : "Android" });
                        MessagingCenter.Send<Xamarin.Forms.Page>(this, "ClosePopups");
                        // A null result is reported as a send failure; a result without success
                        // shows the server's own message text.
                        if (result != null)
                        {
                            if (result.success)
                            {
                                // Fields are cleared only after a confirmed success, so a failed
                                // submission keeps the user's input.
                                entryName.Text = entryEmail.Text = entrySubject.Text = entryMessage.Text = "";
                                popupItem.title = "Thank you!";
                                popupItem.content = "Your message has been sent, we will get back to you as soon as possible.";
                                closeBtn.Text = "Okay";
                                closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                                popupItem.buttons.Add(closeBtn);
                            } else 
                            {
                                popupItem.title = "Oops...";
                                popupItem.content = result.message;
                                popupItem.buttons.Add(closeBtn);
                            }
                        } else {
                             popupItem.title = "Oops...";
                            popupItem.content = "There was an error sending your form submission, are you online?";
                            popupItem.buttons.Add(closeBtn);
                        }
                    } else
                    {
                        popupItem.title = "Oops...";
                        popupItem.content = "The email you entered was invalid please correct it and try again.";
                        popupItem.buttons.Add(closeBtn);
                    }
                } else
                {
                    popupItem.title = "Oops...";
                    popupItem.content = "You have left one or more fields blank. Please fill in all required fields to submit your message.";
                    popupItem.buttons.Add(closeBtn);
                }
                // Sent for every validation or server outcome; only the offline path returned
                // earlier.
                MessagingCenter.Send<Xamarin.Forms.Page, PopupItem>(this, "LaunchPopup", popupItem);
            };
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Recomputes padding and form height when the page's safe-area insets change.
            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }
        }
    }
}
