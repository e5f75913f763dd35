using GalviZa.Helpers;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace GalviZa.Elements
{
    /// <summary>
    /// Tells a non-subscriber that a feature is premium. Upgrading or logging in sends
    /// "PopupGotoSignIn", on which App closes the popups and opens the page; closing sends
    /// "DenyPopupClosed", on which the page behind leaves the feature. Only its buttons close it,
    /// so the feature can't be reached by dismissing it.
    /// </summary>
    public partial class PremiumPopup : PopupPage
    {
        public PremiumPopup(string content)
        {
            InitializeComponent();

            CloseWhenBackgroundIsClicked = false;
            contentLabel.Text = content;

            SetupInteractions();
        }

        void SetupInteractions()
        {
            upgradeButton.Clicked += (s, e) =>
            {
                MessagingCenter.Send<Page, Utilities.SignUpType>(this, "PopupGotoSignIn", Utilities.SignUpType.SignUp);
            };

            signInButton.Clicked += (s, e) =>
            {
                MessagingCenter.Send<Page, Utilities.SignUpType>(this, "PopupGotoSignIn", Utilities.SignUpType.SignIn);
            };

            closeButton.Clicked += (s, e) =>
            {
                MessagingCenter.Send<Page>(this, "ClosePopups");
                MessagingCenter.Send<Page>(this, "DenyPopupClosed");
            };
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
