/*
 * Runs the app's home screen, where the browse and quiz buttons sit side by side or stacked
 * depending on width, with a carousel of popular articles loaded from the local database, tap and
 * search handlers that navigate or send messages, and margins that follow screen height and
 * safe-area insets. The constructor builds everything once, with _width still zero.
 * OnSizeAllocated then rebuilds the grid and article sizes on each width change, and a
 * SafeAreaInsets change reruns SetHeights. The _width and appeared fields let OnAppearing and
 * OnSizeAllocated each start the first-run guide, but only once the other event has already
 * happened.
 */
using System;
using GalviZa.Elements;
using Xamarin.Essentials;
using Xamarin.Forms;
using GalviZa.Helpers;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using PanCardView;
using GalviZa.Objects;

namespace GalviZa.Pages
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Item height in device-independent units, defaulting to 150 until UpdateArticleSizes
        /// picks 120, 150 or 200.
        /// </summary>
        public static readonly BindableProperty ItemHeightProperty = BindableProperty.CreateAttached("ItemHeight", typeof(int), typeof(ContentPage), 150, BindingMode.OneWay);

        public int ItemHeight
        {
            get { return (int)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
        /// <summary>
        /// Assigned in SetupInteractions during construction, so TapCommand is null only before
        /// then.
        /// </summary>
        System.Windows.Input.ICommand tapCommand;
        public System.Windows.Input.ICommand TapCommand => tapCommand;
        /// <summary>
        /// Last width passed to OnSizeAllocated, zero until the first allocation; it lets a
        /// height-only resize skip the layout work.
        /// </summary>
        double _width;
        bool appeared = false;

        public HomePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            SetGrid();
            SetArticles();
            SetupInteractions();
            SetHeights();
            return;
        }

        /// <summary>
        /// Sizes come from the display metrics divided by density. For example, 1125x2436 pixels at
        /// density 3 gives 375x812, which is under 700 wide and not under 812 high, so ItemHeight
        /// is 150. At 375x667 it would be 120, and any width of 700 or more gives 200. Note that
        /// the width test uses the display width, not _width.
        /// </summary>
        void UpdateArticleSizes()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

            // Fallback for when no width has been allocated yet.
            if (_width == 0) {
                _width = mainDisplayInfo.Width / mainDisplayInfo.Density;
            }
            if (mainDisplayInfo.Width / mainDisplayInfo.Density < 700)
            {
                var height = mainDisplayInfo.Height / mainDisplayInfo.Density;
                ItemHeight = 150;
                if (height < 812)
                {
                    ItemHeight = 120;
                }
            }
            else
            {
                ItemHeight = 200;
            }
            // The carousel shift is the width left after fixed margins, the item and label space:
            // with _width 375 and ItemHeight 150 it is 375-50-150-20 = 155.
            double contentWidth = _width - 50;
            double labelSpace = 20;

            popularArticles.PositionShiftValue = contentWidth - ItemHeight - labelSpace;
        }

        /// <summary>
        /// Clearing the definitions first matters because this runs again on every width change,
        /// and repeated runs would otherwise keep adding rows and columns.
        /// </summary>
        void SetGrid()
        {
            buttonsGrid.BindingContext = null;

            if (buttonsGrid.RowDefinitions.Count > 0) { buttonsGrid.RowDefinitions.Clear(); }
            if (buttonsGrid.ColumnDefinitions.Count > 0) { buttonsGrid.ColumnDefinitions.Clear(); }
            // Over 600 wide, both buttons share one row of two equal columns with their images
            // shown; otherwise they stack in one column with the images hidden, which is the
            // layout the constructor gets while _width is zero.
            if (_width > 600)
            {
                buttonsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonsGrid.Children.Add(browseButton, 0, 0);
                buttonsGrid.Children.Add(quizButton, 1, 0);
                quizImage.IsVisible = true;
                browseImage.IsVisible = true;
                return;
            }
            buttonsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonsGrid.Children.Add(browseButton, 0, 0);
            buttonsGrid.Children.Add(quizButton, 0, 1);
			quizImage.IsVisible = false;
			browseImage.IsVisible = false;
			return;
        }

		/// <summary>
		/// The constructor does not await this method, so the carousel fills only after every
		/// lookup finishes. IDs are fetched one at a time in array order and missing ones are
		/// dropped, so the carousel keeps that order.
		/// </summary>
		async void SetArticles()
        {
            var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            List<ContentItem> popularFound = new List<ContentItem>();
            var popular = new int[] { 9636, 9975, 9337, 5727, 9231, 9601, 1151, 175, 1664, 9621, 9258, 6542, 110006 };
            foreach (var id in popular)
            {
                var thisPop = await App.Database.GetContentAsync(id);
                if (thisPop != null)
                {
                    popularFound.Add(thisPop);
                }
            }
            foreach (var pop in popularFound)
            {
                // Stored thumbnail values are turned into paths under the documents folder.
                pop.Thumbnail = documentsPath + "/wp-content/uploads/" + pop.Thumbnail;   
            }
            popularArticles.ItemsSource = popularFound;
            return;
        }

        /// <summary>
        /// Follows Parent links up to the item whose Parent is 0, then rejects that root if it is
        /// in App.ignorePosts. For example, item 40 with Parent 12, whose own Parent is 0, is
        /// allowed unless 12 is ignored. A missing link or any exception gives false, and
        /// exceptions are also logged.
        /// </summary>
        async Task<bool> ParentIsAllowed(ContentItem item)
        {
            try
            {
                if (item == null) { return false; }
                while (item.Parent != 0)
                {
                    item = await App.Database.GetContentAsync(item.Parent);
                    if (item == null) { return false; }
                }
                if (App.ignorePosts.Contains(item.ID)) { return false; }
                return true;
            }
            catch (Exception ex)
            {
                Utilities.LogEvent("Exception - ParentIsAllowed", new Dictionary<string, string>{
                    {"Exception", ex.Message},
                    {"Item", item.ID.ToString()}, 
                    {"Item Parent", item.Parent.ToString()}, 
                });
                return false;
            }
        }

        void SetupInteractions()
        {
            // The parameter is an item ID. Items with children open a SelectionPage listing them,
            // and leaf items open a TabPage for the item itself.
            tapCommand = new Command(async s => {
                var id = (int)s;
                var item = await App.Database.GetContentAsync(id);
                if (item.Children > 0)
                {
                    await App.PushAsync(new SelectionPage(item.Title, item.ID), true);
                }
                else
                {
                    await App.PushAsync(new TabPage(item), true);
                }
                return;
            });

            var tappy = new TapGestureRecognizer();
            tappy.Tapped += (s, e) => {
                // The menu is opened by message rather than through a reference to it.
                MessagingCenter.Send<NavBar>(new NavBar(), "OpenMenu");
            };
            menuIcon.GestureRecognizers.Add(tappy);


			var tappyBrowse = new TapGestureRecognizer();
            tappyBrowse.Tapped += new EventHandler(async (s, e) => {
                // ID 0 is the same value ParentIsAllowed treats as having no parent.
                await App.PushAsync(new SelectionPage("Subjects", 0), true);
                return;
            });
	browseButton.GestureRecognizers.Add(tappyBrowse);

            var tappyQuiz = new TapGestureRecognizer();
            tappyQuiz.Tapped += (s, e) => {
                // Quiz navigation goes through the GotoPage message with a description of the
                // page, not a direct push.
                MessagingCenter.Send<MenuPage, AppPage>(new MenuPage(true), "GotoPage", new AppPage{
                    Title = "Question Bank",
                    PageType = typeof(QuickQuizPage)                   
                });
            };
            quizButton.GestureRecognizers.Add(tappyQuiz);

            // Pressing the keyboard's completion key and tapping the magnifier both go through
            // HandleSearch.
            searchText.Completed += HandleSearch;

            var searchButton = new TapGestureRecognizer();
            searchButton.Tapped += (s, e) => {
                HandleSearch(searchText, EventArgs.Empty);
            };
            searchMagnifier.GestureRecognizers.Add(searchButton);
            return;
        }

        async void HandleSearch(object sender, EventArgs e)
        {
            var searchTerm = searchText.Text;
            // Blank or whitespace-only input only shows an alert and never opens a page.
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                await DisplayAlert("Search Required", "Please enter a search term before proceeding.", "OK");
                return;
            }

            var searchPage = new SelectionPage("Search results", -2);
            await App.PushAsync(searchPage, true);
            // The term is handed over only after the push has completed.
            searchPage.SetSearch(searchTerm);
        }

        /// <summary>
        /// Screens under 812 units tall get a smaller logo and tighter margins.
        /// </summary>
        void SetHeights()
        {
            var safeSpace = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            var height = mainDisplayInfo.Height / mainDisplayInfo.Density;
            if (height < 812)
            {
                logoText.Margin = new Thickness(0, 10, 0, 15);
                logo.HeightRequest = 120;
                logoText.HeightRequest = 67;
            }
            else
            {
                logoText.Margin = new Thickness(0, 20, 0, 20);
            }
            // On Android, or with a top inset of 20 or less, margins are offset by the inset: an
            // inset of 20 gives a frame top of 35 and a menu top of 50. Larger iOS insets use
            // fixed tops of 55 and 70 instead.
            if (safeSpace.Top <= 20 || DeviceInfo.Platform == DevicePlatform.Android)
            {
                mainFrame.Margin = new Thickness(25, 15 + safeSpace.Top, 25, -20);
                menuIconContainer.Margin = new Thickness(0, 30 + safeSpace.Top, 30, 0);
            } else {
                mainFrame.Margin = new Thickness(25, 55, 25, -20);
                menuIconContainer.Margin = new Thickness(0, 70, 30, 0);
            }
            // Sends the raw insets so the menu can size itself to match.
            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeSpace);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Insets can change after construction, so heights are recomputed when they do.
            if (propertyName == "SafeAreaInsets")
            {
				SetHeights();
			}
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.LoadContents(this);
            appeared = true;

            // An unset preference reads as "no". The guide waits for a known width and runs off
            // the UI thread.
            var guidance = Preferences.Get("seen_guide", "no");
            if (guidance == "no" && _width > 0)
            {
                Task.Run(() => LaunchGuide());
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Only width changes trigger work, because only the grid and the carousel depend on
            // width.
            if (_width != width)
            {
                _width = width;
                SetGrid();
                UpdateArticleSizes();

                var guidance = Preferences.Get("seen_guide", "no");
                // This covers the case where the page has appeared before its first real width
                // arrives.
                if (guidance == "no" && appeared)
                {
                    Task.Run(() => LaunchGuide());
                }
            }
            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// The popup is anchored at the browse button's top and horizontal centre, for example left
        /// 25 plus half of width 300 gives 175. While the top is under 100, the position is polled
        /// every 500 ms and the popup is sent once it reaches 100.
        /// </summary>
        async protected Task LaunchGuide()
        {
            var itemTop = Utilities.GetPosition(browseButton, "top");
            if (itemTop < 100)
            {
                while (itemTop < 100)
                {
                    await Task.Delay(500);
                    itemTop = Utilities.GetPosition(browseButton, "top");
                    if (itemTop >= 100)
                    {
                        var itemLeft = Utilities.GetPosition(browseButton, "left");
                        MessagingCenter.Send<Page, GuidePopup>(this, "LaunchGuide", new GuidePopup(
                            "Getting Started", 
                            "Welcome to IxraNexAnatomy. If you need a quick tour of the app, hit ‘Browse by region’ below.", 
                            itemTop, 
                            itemLeft + (browseButton.Width / 2), 
                            "top", 
                            "Next"
                        ));
                    }
                }
            }
            else
            {
                var itemLeft = Utilities.GetPosition(browseButton, "left");
                MessagingCenter.Send<Page, GuidePopup>(this, "LaunchGuide", new GuidePopup(
                    "Getting Started", 
                    "Welcome to IxraNexAnatomy. If you need a quick tour of the app, hit ‘Browse by region’ below.", 
                    itemTop, 
                    itemLeft + (browseButton.Width / 2), 
                    "top", 
                    "Next"
                ));
            }
        }
    }
}
