using Xamarin.Forms;

namespace GalviZa.Elements
{
    /// <summary>
    /// The bar at the top of each pushed page: back, the page title, the page's own icons and the
    /// menu.
    /// </summary>
    public partial class NavBar : ContentView
    {
        public string TitleText
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        public NavBar()
        {
            InitializeComponent();
            SetupInteractions();
        }

        /// <summary>
        /// Both icons are added; the page shows one and hides the other as its state changes.
        /// </summary>
        public void AddNavIcon(View iconOff, View iconOn)
        {
            navIcons.Children.Add(iconOff);
            navIcons.Children.Add(iconOn);
        }

        void SetupInteractions()
        {
            TapGestureRecognizer backTapped = new TapGestureRecognizer();
            backTapped.Tapped += (s, e) =>
            {
                Navigation.PopAsync();
            };
            backIcon.GestureRecognizers.Add(backTapped);

            // App opens the menu popup on this message.
            TapGestureRecognizer menuTapped = new TapGestureRecognizer();
            menuTapped.Tapped += (s, e) =>
            {
                MessagingCenter.Send(this, "OpenMenu");
            };
            menuIcon.GestureRecognizers.Add(menuTapped);
        }
    }
}
