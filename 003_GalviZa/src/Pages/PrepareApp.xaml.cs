/*
 * Loading page that shows preparation progress and hands the app off once its contents are ready.
 * The constructor subscribes to "Progress" messages, which update the label and bar, and to
 * "ContentLoaded", which navigates onward. On the first appearance it starts the logo animation,
 * waits a bounded time for the database, shows an alert if the database is still not ready, and
 * then calls App.LoadContents with this page. The layout is sized from the display height and the
 * safe-area insets, and the back button is disabled while the page is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using GalviZa.Objects;
using GalviZa.Helpers;

using Xamarin.Forms;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Essentials;

namespace GalviZa.Pages
{
    public partial class PrepareApp : ContentPage
    {
        /// <summary>
        /// Set on the first OnAppearing so the animation and the loading sequence do not run again
        /// if the page reappears.
        /// </summary>
        public bool initialized = false;

        public PrepareApp()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<Page, ProgressItem>(this, "Progress", (sender, progressValue) =>
            {
                progressText.Text = $"Preparing {progressValue.type}";
                // ProgressBar expects a value from 0 to 1, so the sender must supply progress on
                // that scale.
                progressBar.Progress = progressValue.progress;
            });

            NavigationPage.SetHasNavigationBar(this, false);

            MessagingCenter.Subscribe<Page>(this, "ContentLoaded", async (sender) =>
            {
                // A stored "first_time_loaded_2" value of "yes" leads to HomePage; a missing or
                // other value leads to SetupPage. Both pages are pushed without animation.
                if(Preferences.Get("first_time_loaded_2", "no") == "yes")
                {
                    await Navigation.PushAsync(new HomePage(), false);
                }else
                {
                    await Navigation.PushAsync(new SetupPage(), false);
                }
                // The page is removed after the new one is pushed, so the loading page leaves the
                // stack and back navigation cannot return to it.
                Navigation.RemovePage(this);
            });

            List<string> criticalFacts = new List<string> {
                "The gracilis muscle of the medial thigh can be transplanted to create a new anal sphincter.",
                "The plantaris muscle is also known as 'freshman's nerve', as its long tendon can be mistaken for the tibial nerve.",
                "The sartorius muscle takes its name from the Latin ‘sartor’, meaning tailor. This is because the sartorius muscle is responsible for flexing the knee and laterally rotating the hip to place the leg in the classical tailor’s position",
                "There are 45 miles of nerves in the average human.",
                "It wasn’t until William Harvey published “De Moto Cordis” in 1628 that it was accepted that blood circulated around the body ",
                "Harvey Cushing, regarded as the father of modern neuroscience, gives his name to both Cushing’s disease of the pituitary and Cushing’s triad of raised intracranial pressure.",
                "The triradiate cartilage of the acetabulum fuses at the age of 12 for girls and 14 for boys.",
                "The use of the term tennis elbow to describe the lateral epicondylitis was first seen in a paper by H.P. Major in the British Journal of Sports Medicine entitled 'Lawn Tennis Elbow' in 1883.",
                "There are approximately 9,000 taste buds on the surface of the tongue, in the throat, and on the roof of the mouth; all contributing to our sense of taste.",
                "The anterior cruciate ligament can withstand forces up to 250kg - that's enough to suspend 2-3 people or a sports motorbike!",
                "Based on force produced for its weight, the strongest muscle in the body is the masseter muscle. It drives the action of the jaw, clamping the molar teeth together and producing forces of around 200 psi.",
                "In 1929, German physician Werner Forssman put himself under local anesthetic, inserted a catheter into a vein of his arm and passed the catheter into his heart. 27 years later he shared the Nobel Prize with Andre Cournand and Dickinson Richards for developing the procedure of cardiac catheterisation.",
                "The smallest muscle of the human body is the tiny stapedius muscle of the middle ear, while the largest is the gluteus maximus.",
                "The study of anatomy goes back as far as 1600BC, in Ancient Egypt. The Edwin Smith Surgical Papyrus was produced around this time, and contained studies of the heart, liver, spleen, kidneys, hypothalamus, uterus and bladder.",
                "Charles Bell was a surgeon and anatomist famous for describing Bell's palsy. He was also a keen artist and produced detailed paintings of surgical procedures.",
                "The hyoid bone of the neck is the only bone in the human body not to be connected to any other.",
                "If you laid all the blood vessels from your body end to end, they would measure around 60,000 miles - or 2.5 times the circumference of the Earth."
            };

            Utilities.Shuffle(criticalFacts);

            SetHeights();
        }

        private void SetHeights()
        {
            var safeAreaInsets = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();

            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // The height is converted from pixels to device-independent units. For example, 2436
            // px at density 3 gives 812, which keeps the larger layout, while 1334 px at density 2
            // gives 667, which takes the compact sizes below.
            var height = mainDisplayInfo.Height / mainDisplayInfo.Density;

            if (height < 812)
            {
                logoText.Margin = new Thickness(0, 10, 0, 15);
                logo.HeightRequest = 120;
                logoText.HeightRequest = 67;

                logoNoBanner.WidthRequest = 64;
                logoNoBanner.HeightRequest = 64;
                logoNoBanner.Margin = new Thickness(25, 61, 25, -20);

                logoTop.WidthRequest = 90;
                logoTop.Margin = new Thickness(25, 20, 25, -20);
            }else
            {
                logoText.Margin = new Thickness(0, 40, 0, 50);
            }

            // On non-Android platforms, a top inset above 20 gets a fixed top margin of 55.
            // Otherwise the margin is 15 plus the inset, for example 35 with an inset of 20 or 15
            // with none.
            if(safeAreaInsets.Top > 20 && DeviceInfo.Platform != DevicePlatform.Android)
            {
                mainFrame.Margin = new Thickness(25, 55, 25, -20);
            } else
            {
                mainFrame.Margin = new Thickness(25, 15 + safeAreaInsets.Top, 25, -20);
            }

            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeAreaInsets);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!initialized)
            {
                initialized = true;

                if (Animation.IsEnabled)
                {
                    // The animation start is queued on the main thread because UI elements must be
                    // touched there.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Animate.RotateAnimate(logoNoBanner);
                    });
                }

                // The database state is checked before each one-second wait, and the loop breaks
                // when attempts reaches 6. The page therefore waits at most about six seconds.
                int attempts = 0;
                while (!App.Database.IsInitialized())
                {
                    await Task.Delay(1000);

                    attempts++;
                    if (attempts > 5)
                        break;
                }

                // The alert only informs the user; App.LoadContents below still runs after it is
                // dismissed.
                if (!App.Database.IsInitialized())
                {
                    await DisplayAlert("Error!", $"There was an error creating the contents database, please try again or contact us through our website {App.appDomain} if the problem persists.", "Okay");
                }

                App.LoadContents(this);
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // The layout is recomputed whenever the safe-area insets change, for example on
            // rotation.
            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the user cannot leave while
            // loading is in progress.
            return true;
        }
    }
}
