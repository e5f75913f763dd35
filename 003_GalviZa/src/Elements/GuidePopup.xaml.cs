using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace GalviZa.Elements
{
    /// <summary>
    /// One step of the first-run guide, pointing at a place on the screen. Its button sends
    /// "ContinueGuide", on which App and the page open the next step; Skip sends "CloseGuide".
    /// Both close it first, by sending "ClosePopups".
    /// </summary>
    public partial class GuidePopup : PopupPage
    {
        double top;
        string position;

        /// <summary>
        /// top and left are the screen point to show. With position "top" the box sits above the
        /// point with its arrow pointing down at it; with "bottom" it sits below, pointing up.
        /// With steps above 0 the box also shows which step of how many this is.
        /// </summary>
        public GuidePopup(string title, string content, double top, double left, string position, string buttonText, int steps = 0, int step = 0)
        {
            InitializeComponent();

            this.top = top;
            this.position = position;

            titleLabel.Text = title;
            contentLabel.Text = content;
            nextButton.Text = buttonText;
            if (steps > 0)
            {
                stepLabel.Text = "Step " + step + " of " + steps;
                stepLabel.IsVisible = true;
            }

            // The arrows are 20 wide, so this centres them on left.
            arrowUp.Margin = arrowDown.Margin = new Thickness(left - 10, 0, 0, 0);
            arrowUp.IsVisible = position == "bottom";
            arrowDown.IsVisible = position == "top";

            guideBox.SizeChanged += (s, e) => PlaceBox();

            SetupInteractions();
        }

        /// <summary>
        /// A box above the point needs its own height, so it is placed again whenever that
        /// changes.
        /// </summary>
        void PlaceBox()
        {
            double y = position == "top" ? top - guideBox.Height : top;
            AbsoluteLayout.SetLayoutBounds(guideBox, new Rectangle(0, y, 1, AbsoluteLayout.AutoSize));
        }

        void SetupInteractions()
        {
            nextButton.Clicked += (s, e) =>
            {
                MessagingCenter.Send<Page>(this, "ClosePopups");
                MessagingCenter.Send<Page>(this, "ContinueGuide");
            };

            skipButton.Clicked += (s, e) =>
            {
                MessagingCenter.Send<Page>(this, "ClosePopups");
                MessagingCenter.Send<Page>(this, "CloseGuide");
            };
        }
    }
}
