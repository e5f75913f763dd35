/*
 * Lets the user pick one of three text sizes and a quiz-mute switch, previews the size on a sample
 * label, and saves both choices to secure storage. The selected size button is marked by a border
 * width of 1.0. The save handler reads that border back to decide which size to store, so the
 * border doubles as the selection state. The host must call Subscribe so that an
 * "updateSettingsPage" message reloads the stored values into the controls, and Unsubscribe when
 * done. Calling SetAsModal switches the view to a fixed dark styling that later colour choices
 * follow.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using GalviZa.Helpers;
using GalviZa.Objects;
using GalviZa.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalviZa.Elements
{
    public partial class SettingsView : ContentView
    {
        /// <summary>
        /// Set only by SetAsModal. Once true, every colour decision in this view treats the theme
        /// as Dark whatever the device theme is, and saving skips the confirmation popup.
        /// </summary>
        bool isInModal = false;

        public SettingsView()
        {
            InitializeComponent();
            SetupInteractions();
        }

        /// <summary>
        /// The handler reads the stored font size, using "standard" when nothing is stored, and the
        /// mute flag, then re-highlights the matching button. A stored size other than the three
        /// known strings matches no case, so the buttons and sample text stay as they were.
        /// </summary>
        public void Subscribe()
        {
            MessagingCenter.Subscribe<Page>(this, "updateSettingsPage", async (sender) =>
            {
                var currentTheme = Application.Current.RequestedTheme;
                string fontsize = await SecureStorage.GetAsync("fontSize") ?? "standard";
                // The save handler stores the mute flag as "1" or "0". A missing value, or any
                // value other than "1", leaves the switch off.
                string muteQuizSound = await SecureStorage.GetAsync("muteQuiz");

                if (muteQuizSound != null)
                {
                    muteQuiz.IsToggled = (muteQuizSound == "1" ? true : false);
                }
                else
                {
                    muteQuiz.IsToggled = false;
                }

                if (isInModal) { currentTheme = OSAppTheme.Dark; }

                // Each case first clears all three buttons through ResetButtons, then gives the
                // chosen one a 1.0 border and the theme's own colours. The sample sizes are 16, 18
                // and 20 for standard, large and largest.
                switch (fontsize)
                {
                    case "standard":
                        ResetButtons();
                        standardTextSize.BorderWidth = 1.0;
                        standardTextSize.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                        standardTextSize.TextColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkFontColour"] : (Color)Application.Current.Resources["LightFontColour"];
                        sampleText.FontSize = 16;
                        break;
                    case "large":
                        ResetButtons();
                        largeTextSize.BorderWidth = 1.0;
                        largeTextSize.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                        largeTextSize.TextColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkFontColour"] : (Color)Application.Current.Resources["LightFontColour"];
                        sampleText.FontSize = 18;
                        break;
                    case "largest":
                        ResetButtons();
                        largestTextSize.BorderWidth = 1.0;
                        largestTextSize.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                        largestTextSize.TextColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkFontColour"] : (Color)Application.Current.Resources["LightFontColour"];
                        sampleText.FontSize = 20;
                        break;
                }
            });
        }

        public void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<Page>(this, "updateSettingsPage");
        }

        /// <summary>
        /// Besides setting the flag, this restyles the title, sample text and the three size
        /// buttons with fixed colours. It renames the save button to "Next" unless App.simpleApp is
        /// true. It does not re-run the highlight logic; the modal colouring of the selection
        /// appears on the next "updateSettingsPage" message or size tap.
        /// </summary>
        public void SetAsModal()
        {
            isInModal = true;
            if (App.simpleApp == false) { saveButton.Text = "Next"; }
            settingsTitle.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
            sampleText.TextColor = (Color)Application.Current.Resources["DarkFontColour"];

            largeTextSize.TextColor = (Color)Application.Current.Resources["LightFontColour"];
            largeTextSize.BackgroundColor = (Color)Application.Current.Resources["LightBackground"];

            standardTextSize.TextColor = (Color)Application.Current.Resources["LightFontColour"];
            standardTextSize.BackgroundColor = (Color)Application.Current.Resources["LightBackground"];

            largestTextSize.TextColor = (Color)Application.Current.Resources["LightFontColour"];
            largestTextSize.BackgroundColor = (Color)Application.Current.Resources["LightBackground"];
        }

        /// <summary>
        /// Puts all three buttons in the unselected style: border 0 and the opposite theme's
        /// colours. For example, in the Light theme they get DarkFontColour on DarkBackground,
        /// while the selected button then gets LightFontColour on LightBackground. An Unspecified
        /// theme matches neither case, so only the borders change.
        /// </summary>
        void ResetButtons()
        {
            var currentTheme = Application.Current.RequestedTheme;
            standardTextSize.BorderWidth = largeTextSize.BorderWidth = largestTextSize.BorderWidth = 0;
            if (isInModal) { currentTheme = OSAppTheme.Dark; }

            switch (currentTheme)
            {
                case OSAppTheme.Light:
                    standardTextSize.TextColor = largeTextSize.TextColor = largestTextSize.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
                    standardTextSize.BackgroundColor = largeTextSize.BackgroundColor = largestTextSize.BackgroundColor = (Color)Application.Current.Resources["DarkBackground"];
                    break;
                case OSAppTheme.Dark:
                    standardTextSize.TextColor = largeTextSize.TextColor = largestTextSize.TextColor = (Color)Application.Current.Resources["LightFontColour"];
                    standardTextSize.BackgroundColor = largeTextSize.BackgroundColor = largestTextSize.BackgroundColor = (Color)Application.Current.Resources["LightBackground"];
                    break;
            }
        }

        /// <summary>
        /// Wires the three size buttons and the save button. The size handlers only change the
        /// on-screen selection and preview; nothing is stored until save is tapped.
        /// </summary>
        void SetupInteractions()
        {
            // Same steps as the "standard" case in Subscribe: reset all buttons, then mark this
            // one with the 1.0 border the save handler looks for.
            standardTextSize.Clicked += (s, e) =>
            {
                ResetButtons();
                var currentTheme = Application.Current.RequestedTheme;
                if (isInModal) { currentTheme = OSAppTheme.Dark; }
                standardTextSize.BorderWidth = 1.0;
                standardTextSize.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                standardTextSize.TextColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkFontColour"] : (Color)Application.Current.Resources["LightFontColour"];
                sampleText.FontSize = 16;
            };

            largeTextSize.Clicked += (s, e) =>
            {
                ResetButtons();
                var currentTheme = Application.Current.RequestedTheme;
                if (isInModal) { currentTheme = OSAppTheme.Dark; }
                largeTextSize.BorderWidth = 1.0;
                largeTextSize.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                largeTextSize.TextColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkFontColour"] : (Color)Application.Current.Resources["LightFontColour"];
                sampleText.FontSize = 18;
            };

            largestTextSize.Clicked += (s, e) =>
            {
                ResetButtons();
                var currentTheme = Application.Current.RequestedTheme;
                if (isInModal) { currentTheme = OSAppTheme.Dark; }
                largestTextSize.BorderWidth = 1.0;
                largestTextSize.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                largestTextSize.TextColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkFontColour"] : (Color)Application.Current.Resources["LightFontColour"];
                sampleText.FontSize = 20;
            };

            saveButton.Clicked += (s, e) =>
            {
                // The choice is recovered from border widths, checked largest first. If no button
                // carries the 1.0 border, the value stays "standard".
                string settingsChoice = "standard";
                if (largestTextSize.BorderWidth == 1.0) { settingsChoice = "largest"; }
                else if (largeTextSize.BorderWidth == 1.0) { settingsChoice = "large"; }

                // The stored values match what Subscribe reads back: "1" or "0" for mute, and one
                // of the three size names.
                SecureStorage.SetAsync("muteQuiz", (muteQuiz.IsToggled ? "1" : "0"));
                SecureStorage.SetAsync("fontSize", settingsChoice);

                // In modal mode no popup is shown. Otherwise a "Saved!" popup is raised with the
                // top page of the navigation stack as sender, and its Okay button sends
                // "ClosePopups" from whichever page is on top when tapped.
                if (!isInModal)
                {
                    Button closeBtn = new Button
                    {
                        FontFamily = "Roboto-Medium",
                        FontSize = 18,
                        BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"],
                        TextColor = Color.White,
                        Text = "Okay",
                        CornerRadius = 0
                    };
                    closeBtn.Clicked += (s2, e2) =>
                    {
                        MessagingCenter.Send(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1], "ClosePopups");
                    };
                    MessagingCenter.Send(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1], "LaunchPopup", new Objects.PopupItem { title = "Saved!", content = "Your settings have been successfully saved.", buttons = new List<Button> { closeBtn } });
                    Utilities.LogEvent("settings_updated");
                }
                // Sent in both modes with a fresh Page as sender, so any subscriber listening for
                // "settingsSaved" from Page senders learns that the settings changed.
                MessagingCenter.Send(new Page(), "settingsSaved");
            };
        }
    }
}
