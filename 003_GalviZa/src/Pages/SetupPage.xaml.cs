/*
 * Shows a four-slide introduction in setupSteps, with one Frame per slide in stepControls acting
 * as a position indicator: the current slide's frame is opaque and the rest are at 0.4. The next
 * button moves the slide and the indicator together. On the last slide, the next button stores the
 * first-launch preference and replaces this page with the subscription page, or with HomePage for
 * a signed-in user; the skip button always goes to the subscription page. On appearing, the page
 * waits for the database to be ready and then has App load contents for it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalviZa.Objects;
using Xamarin.Forms;
using Xamarin.Essentials;
using static GalviZa.Helpers.Utilities;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Forms.Xaml;

namespace GalviZa.Pages
{
    public partial class SetupPage : ContentPage
    {
        public SetupPage()
        {
            InitializeComponent();
            
            NavigationPage.SetHasNavigationBar(this, false);

            SetupInteractions();
            SetupItems();
            SetHeights();
        }

        private void SetupItems()
        {
            // Only the fourth slide sets premiumFeature, and it alone uses a FormattedString
            // description with two spans in different fonts; the other slides use plain strings.
            List<SetupItem> items = new List<SetupItem>
            {
                new SetupItem { title = "Study with essential anatomy articles" , description = "Use our comprehensive and detailed notes to study human anatomy", image = "setup1.png", premiumFeature = false},
                new SetupItem { title = "Visualise with high definition images" , description = "Over 1000 full colour, high definition illustrations and clinical images", image = "setup2.png", premiumFeature = false},
                new SetupItem { title = "Test your knowledge" , description = "1700 multiple choice questions to test your knowledge, with explanations to aid your learning", image = "setup3.png", premiumFeature = false},
                new SetupItem { title = "Question Bank and 3D Model" ,
                    description = new FormattedString { Spans =
                        {
                            new Span{ Text = "Full access to the question bank with ", FontFamily = "Roboto-Light", FontSize=18},
                            new Span{ Text = "1700 questions and the 3D model", FontFamily = "Roboto-Medium", FontSize=18}
                        }
                    }, image = "setup4.png", premiumFeature = true},
            };

            // The theme is read once, so the indicator colours follow the theme in effect when the
            // page is built.
            var currentTheme = Xamarin.Forms.Application.Current.RequestedTheme;
            for (int i = 0; i < items.Count; i++)
            {
                // One frame is added per item, in order, so frame i matches slide i, provided
                // stepControls starts empty; the next button relies on this when it indexes
                // stepControls.Children by SelectedIndex.
                stepControls.Children.Add(new Frame
                {
                    CornerRadius = 0,
                    BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"],
                    Opacity = i == 0 ? 1 : 0.4
                });
            }

            setupSteps.ItemsSource = items;
        }

        private void SetHeights()
        {
            var safeInset = this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();

            // With a top inset over 20 on a platform other than Android, the top padding is fixed
            // at 55; otherwise it is 15 plus the inset, for example 39 on Android with a 24 inset,
            // or 35 on iOS with a 20 inset.
            if (safeInset.Top > 20 && Xamarin.Essentials.DeviceInfo.Platform != Xamarin.Essentials.DevicePlatform.Android)
                mainFrame.Padding = new Thickness(25, 55, 25, -20);
            else
                mainFrame.Padding = new Thickness(25, 15 + safeInset.Top, 25, -20);

            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeInset);
        }

        private void SetupInteractions()
        {
            nextButton.Clicked += async (s, e) =>
            {
                // IsEnabled is cleared only on the last slide, so taps during the finishing
                // navigation are ignored while earlier taps keep advancing.
                if (IsEnabled)
                {
                    // With four items the finish path runs when SelectedIndex is 3; from index 1
                    // the else branch dims frame 1, moves to slide 2 and brightens frame 2.
                    if (setupSteps.SelectedIndex == setupSteps.ItemsCount - 1)
                    {
                        IsEnabled = false;

                        // Written before anything is awaited, so the value is stored whichever
                        // page follows.
                        Preferences.Set("first_time_loaded_2", "yes");
                        if (!await IsLoggedIn())
                        {
                           await Navigation.PushAsync(new SelectSubscriptionPage(false));
                        }
                        else
                        {
                            await Navigation.PushAsync(new HomePage());
                           
                        }
                        
                        // Removed after the push, so going back from the new page does not return
                        // to the introduction.
                        Navigation.RemovePage(this);
                    }
                    else
                    {
                        (stepControls.Children[setupSteps.SelectedIndex] as Frame).Opacity = 0.4;

                        setupSteps.SelectedIndex += 1;

                        (stepControls.Children[setupSteps.SelectedIndex] as Frame).Opacity = 1;
                    }
                }
            };

            skipButton.Clicked += async (s, e) =>
                {
                    // Skipping always goes to subscriptions, even for a signed-in user, unlike the
                    // last-slide path. As there, IsEnabled is cleared so a second tap during
                    // navigation does nothing.
                    if (!IsEnabled) return;
                    IsEnabled = false;
                    await Navigation.PushAsync(new SelectSubscriptionPage(false));

                    Navigation.RemovePage(this);
                    Preferences.Set("first_time_loaded_2", "yes");
                };
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // if database hasn't been initialised then wait while it initialises
            while (!App.Database.IsInitialized())
            {
                // Polls once a second; the await yields between checks, and the loop ends only
                // when IsInitialized returns true.
                await Task.Delay(1000);
            }

            // Reached only after IsInitialized has returned true.
            App.LoadContents(this);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                // Applies the padding again when the insets change after construction.
                case "SafeAreaInsets":
                    SetHeights();
                    break;
            }
        }
    }
}
