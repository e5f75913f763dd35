using Rg.Plugins.Popup.Pages;

namespace GalviZa.Elements
{
    /// <summary>
    /// Covers the screen while something loads. Only its sender closes it: "ClosePopups" for a
    /// server call, "HideAdLoadingScreen" for an advert.
    /// </summary>
    public partial class LoadingOverlay : PopupPage
    {
        public LoadingOverlay(bool isAdvert)
        {
            InitializeComponent();

            CloseWhenBackgroundIsClicked = false;

            if (isAdvert)
            {
                loadingLabel.Text = "Loading advert...";
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
