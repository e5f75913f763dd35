using System;
using GalviZa.Objects;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace GalviZa.Elements
{
    /// <summary>
    /// Shows a PopupItem: its title, an optional image from the uploads folder, its content and
    /// its buttons. The buttons close it, by sending "ClosePopups".
    /// </summary>
    public partial class Popup : PopupPage
    {
        bool closeOnlyByButtons;

        /// <summary>
        /// With closeOnlyByButtons, neither a tap on the background nor the back button closes it.
        /// </summary>
        public Popup(PopupItem popupItem, bool closeOnlyByButtons)
        {
            InitializeComponent();

            this.closeOnlyByButtons = closeOnlyByButtons;
            CloseWhenBackgroundIsClicked = !closeOnlyByButtons;

            popupFrame.VerticalOptions = popupItem.VerticalOption;
            titleLabel.Text = popupItem.title;
            contentLabel.Text = popupItem.content;

            // Images are named relative to the uploads folder, as the quiz question images are.
            if (!string.IsNullOrEmpty(popupItem.image))
            {
                popupImage.Source = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/wp-content/uploads/" + popupItem.image;
                popupImage.IsVisible = true;
            }

            foreach (Button button in popupItem.buttons)
            {
                buttonsStack.Children.Add(button);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return closeOnlyByButtons || base.OnBackButtonPressed();
        }
    }
}
