using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace GalviZa.Elements
{
    /// <summary>
    /// Shows one image, given by its file path, at the width of the screen.
    /// </summary>
    public partial class ImagePopup : PopupPage
    {
        public ImagePopup(string src)
        {
            InitializeComponent();

            popupImage.Source = src;

            closeButton.Clicked += (s, e) =>
            {
                MessagingCenter.Send<Page>(this, "ClosePopups");
            };
        }
    }
}
