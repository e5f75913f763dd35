using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalviZa.Elements
{
    /// <summary>
    /// Sends the user to the website to reset a forgotten password, and back to log in.
    /// </summary>
    public partial class ForgottenPasswordView : ContentView
    {
        bool isInModal = false;

        public ForgottenPasswordView()
        {
            InitializeComponent();
            SetupInteractions();
        }

        public void SetAsModal()
        {
            isInModal = true;
            forgottenText.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
            backToLogin.TextColor = (Color)Application.Current.Resources["DarkFontColour"];
        }

        void SetupInteractions()
        {
            resetPassword.Clicked += async (s, e) =>
            {
                await Browser.OpenAsync("https://" + App.appDomain + "/wp-login.php?action=lostpassword", BrowserLaunchMode.SystemPreferred);
            };

            // In the setup modal the log in view is beside this one; elsewhere it is the page
            // below.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                if (isInModal) { MessagingCenter.Send<View>(this, "showSignIn"); }
                else
                {
                    Navigation.PopAsync();
                }
            };
            backToLogin.GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
