/*
 * Shows a grid of content tiles for one topic's children, for the saved favourites (_parent -1) or
 * for search results (_parent -2). OnAppearing and SetSearch call GetSubjects, which loads
 * _contents from App.Database and hands it to SetSubjects; that method derives a column count and
 * spacing from the page width and builds one tappable Frame per item. When the width changes after
 * the first appearance, the grid is rebuilt, or grey placeholders are drawn by SetDummySubjects if
 * nothing is loaded. A tapped item is opened at once, or held in nextContent until a
 * "HideAdLoadingScreen" message arrives when an interstitial is due. Non-subscribers get a native
 * or web view banner whose height follows "AdLoaded" messages; the web view is refreshed every 30
 * seconds until OnDisappearing stops the timer and drops the per-appearance subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using GalviZa.Helpers;

namespace GalviZa.Pages
{
    public partial class SelectionPage : ContentPage
    {
        /// <summary>
        /// Topic ID given to the constructor; CheckIfSubscribed also checks it against
        /// App.ignorePosts.
        /// </summary>
        private int _parent;
        /// <summary>
        /// Set only at the end of OnAppearing. Until then SetSearch only stores the text and
        /// OnSizeAllocated only records the width, so no grid is built before the first load.
        /// </summary>
        private bool _hasAppeared;
        /// <summary>
        /// Last width passed to OnSizeAllocated. While it is 0, both layout methods use the screen
        /// width in device-independent units instead.
        /// </summary>
        private double _width;

        /// <summary>
        /// Read only in search mode. An empty value means no query has been run, so GetSubjects
        /// leaves _contents as it was.
        /// </summary>
        private string _searchText = "";

        /// <summary>
        /// Items behind the current tiles. Each tile's ClassId is an index into this list, so the
        /// list and the grid must be rebuilt together.
        /// </summary>
        private List<Objects.ContentItem> _contents = new List<Objects.ContentItem>();

        /// <summary>
        /// Item tapped while an interstitial was due; the HideAdLoadingScreen handler opens it and
        /// clears it.
        /// </summary>
        private Objects.ContentItem nextContent;

        /// <summary>
        /// OnDisappearing clears this, and the refresh timer returns false on its next tick, which
        /// stops it.
        /// </summary>
        private bool isTimerRunning;

        private CustomRenderers.AdsWebView adBanner;
        private CustomRenderers.AdsView nativeAdBanner;

        public SelectionPage(string title, int parent)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // SetSubjects later sets this binding context to null when it draws real tiles.
            subjectsGrid.BindingContext = new { show = true };

            navBar.TitleText = title;
            _parent = parent;

            SetInteractions();
            // Runs once now with whatever heights are available at construction.
            SetHeights();
            // Again once the nav bar is laid out and has its height.
            navBar.SizeChanged += (s, e) => SetHeights();
            // Not awaited: the banner is added once the subscription check returns, which may be
            // after OnAppearing has started.
            CheckIfSubscribed(parent);

            // Unlike the subscriptions made in OnAppearing, this one is not removed in
            // OnDisappearing.
            MessagingCenter.Subscribe<object>(this, "HideAdLoadingScreen", (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (nextContent != null) 
                    { 
                        // Does nothing when no tap is pending, so an extra message is harmless.
                        NavigateToPage(nextContent);
                        nextContent = null;
                    }
                });
            });
        }

        /// <summary>
        /// Non-subscribers opening a topic listed in App.ignorePosts get the denied popup; when it
        /// closes, the DenyPopupClosed handler in OnAppearing pops this page. Banner visibility and
        /// type are then set from the same subscription result.
        /// </summary>
        private async void CheckIfSubscribed(int parent)
        {
            bool isSubscriber = await Utilities.IsSubscriber();
            if (App.ignorePosts.Contains(parent) && !isSubscriber)
            {
                MessagingCenter.Send<Page, string>(this, "ShowDeniedPopup", "3D model is a premium feature");
            }
            if (isSubscriber)
            {
                premiumAd.IsVisible = false;
                adBannerContainer.IsVisible = false;
            }
            else
            {
                premiumAd.IsVisible = true;
                adBannerContainer.IsVisible = true;

                // App.GetShowNativeBanner picks the native view or the web view banner; the same
                // flag decides in OnAppearing whether the refresh timer starts.
                if (App.GetShowNativeBanner())
                {
                    AddNativeAdBanner();
                }
                else
                {
                    AddWebViewBanner();
                }
            }
        }

        /// <summary>
        /// Adds a banner only to an empty container, so repeated calls never stack banners. The
        /// field keeps the reference for height updates and removal.
        /// </summary>
        private void AddNativeAdBanner()
        {
            if (adBannerContainer.Children.Count == 0)
            {
                nativeAdBanner = new CustomRenderers.AdsView();
                adBannerContainer.Children.Add(nativeAdBanner);
            }
        }

        private void AddWebViewBanner()
        {
            if (adBannerContainer.Children.Count == 0)
            {
                adBanner = new CustomRenderers.AdsWebView
                {
                    Source = "https://ads.example/adpushup/iframe/ap-banner.html"
                };

                adBannerContainer.Children.Add(adBanner);
            }
        }

        /// <summary>
        /// Removes the banner from whichever layout holds it, then drops the reference so the
        /// AdLoaded handler skips it.
        /// </summary>
        public void RemoveNativeAdBanner()
        {
            if (nativeAdBanner != null)
            {
                Layout<View> layout = nativeAdBanner.Parent as Layout<View>;
                if (layout != null)
                {
                    layout.Children.Remove(nativeAdBanner);
                }
                nativeAdBanner = null;
            }
        }

        public void RemoveWebViewBanner()
        {
            if (adBanner != null)
            {
                Layout<View> layout = adBanner.Parent as Layout<View>;
                if (layout != null)
                {
                    layout.Children.Remove(adBanner);
                }
                adBanner = null;
            }
        }

        /// <summary>
        /// Callable from outside the page. Before the first appearance the text is only stored, and
        /// the GetSubjects call in OnAppearing uses it.
        /// </summary>
        public void SetSearch(string text)
        {
            searchText.Text = text;
            _searchText = text;

            if (_hasAppeared)
            {
                GetSubjects();
            }
        }

        /// <summary>
        /// Reached from both the keyboard's Completed event and the magnifier tap. Blank input
        /// leaves the current results in place.
        /// </summary>
        private async void HandleSearch(object sender, EventArgs e)
        {

            string searchQuery = searchText.Text;

            if (string.IsNullOrWhiteSpace(searchQuery))
            {
                // Show an alert if the search text is empty or whitespace
                await DisplayAlert("Search Required", "Please enter a search term before proceeding.", "OK");
                return; // Exit the method to prevent further execution
            }

            // Proceed with search logic since the search text is not empty
            SetSearch(searchQuery);
        }

        private void SetInteractions()
        {
            // Fired when the user confirms input from the keyboard.
            searchText.Completed += HandleSearch;

            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) =>
            {
                // HandleSearch reads searchText.Text directly, so the arguments passed here are
                // not used.
                HandleSearch(searchText, EventArgs.Empty);
            };
            searchMagnifier.GestureRecognizers.Add(tgr);

            TapGestureRecognizer premiumAdTap = new TapGestureRecognizer();
            premiumAdTap.Tapped += async (s, e) =>
            {
                // For subscriptions
                MessagingCenter.Send(new Pages.MenuPage(true), "GotoPage", new Objects.AppPage { PageType = typeof(Pages.SelectSubscriptionPage) });
            };
            premiumAd.GestureRecognizers.Add(premiumAdTap);
        }

        /// <summary>
        /// _parent -1 lists favourites, -2 is search mode, and any other value lists that topic's
        /// children. With no favourites the list is emptied; if the search text is empty, _contents
        /// keeps its previous value before SetSubjects runs.
        /// </summary>
        private async void GetSubjects()
        {
            if (_parent == -1)
            {
                List<int> favourites = await Utilities.GetFavourites();
                if (favourites.Count > 0)
                {
                    // Reversed, then the OrderBy sorts the rows by their index in the reversed
                    // list. For example, stored IDs [3, 8, 5] are shown as 5, 8, 3.
                    favourites.Reverse();
                    // The query returns rows in table order, so they are put back in list order.
                    _contents = (await App.Database.GetContentItems(favourites)).OrderBy(c => favourites.IndexOf(c.ID)).ToList();
                }
                else
                {
                    _contents = new List<Objects.ContentItem>();
                    // Nothing in this page hides the label again.
                    noFavouritesLabel.IsVisible = true;
                }
            }
            else if (_parent == -2)
            {
                // The search bar is shown only in this mode.
                searchBar.IsVisible = true;
                if (_searchText != "")
                {
                    _contents = await App.Database.GetContentsBySearch(_searchText);
                }
            }
            else
            {
                _contents = await App.Database.GetContentItemsByParent(_parent);
            }

            // Always runs, even for an empty list, so the old tiles and placeholders are cleared.
            SetSubjects();
        }

        private void SetHeights()
        {
            // Used as the top padding only when the top safe inset is 0.
            int statusBarHeight = 25; // Status bar height while in landscape
            int padding = 10;
            var safeInsets = iOSSpecific.Page.SafeAreaInsets(On<iOS>());
            // A side with no safe inset gets no padding (top gets 25). Otherwise it gets the inset
            // plus 10; for example, a top inset of 44 gives top padding 54.
            Padding = new Thickness(
                safeInsets.Left == 0 ? 0 : safeInsets.Left + padding,
                safeInsets.Top == 0 ? statusBarHeight : safeInsets.Top + padding,
                safeInsets.Right == 0 ? 0 : safeInsets.Right + padding,
                0
            );

            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Converts pixels to device-independent units; for example, 2436 pixels at density 3
            // gives 812.
            var screenHeight = mainDisplayInfo.Height / mainDisplayInfo.Density;

            // The container takes the screen height left below the top padding and the nav bar.
            // The nav bar's height can change after layout, so the SizeChanged handler runs this
            // again.
            subjectsContainer.HeightRequest = screenHeight - Padding.Top - navBar.Height;

            // To properly position the header we need to factor in the safe insets on the menu page
            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeInsets);
        }

        /// <summary>
        /// A change to safe area insets or width can change the padding and heights, so both
        /// recompute them.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }

            if (propertyName == "Width")
            {
                SetHeights();
            }
        }

        /// <summary>
        /// After the first appearance, any width change rebuilds the grid: real tiles if items are
        /// loaded, placeholders otherwise. Before that, only the width is stored, and the first
        /// layout uses it.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            if (_hasAppeared && _width != width)
            {
                _width = width;
                if (_contents.Count > 0)
                {
                    SetSubjects();
                }
                else
                {
                    SetDummySubjects();
                }
            }
            else if (_width != width)
            {
                _width = width;
            }

            base.OnSizeAllocated(width, height);
        }



        private async void SetSubjects()
        {
            subjectsGrid.BindingContext = null;

            // Thumbnails are read from files under wp-content/uploads in the app's Documents
            // folder.
            string docPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            // Each build starts from an empty grid, with no children, rows or columns.
            if (subjectsGrid.Children.Count > 0)
            {
                subjectsGrid.Children.Clear();
            }
            if (subjectsGrid.RowDefinitions.Count > 0)
            {
                subjectsGrid.RowDefinitions.Clear();
            }
            if (subjectsGrid.ColumnDefinitions.Count > 0)
            {
                subjectsGrid.ColumnDefinitions.Clear();
            }

            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            int columnWidth = 160;
            int imageHeight = 120;
            int minSpace = 10;
            int MIN_SUBJECT_CELLS = 2;

            // No size has been allocated yet, so the screen width in device-independent units is
            // used instead.
            if (_width == 0)
            {
                _width = mainDisplayInfo.Width / mainDisplayInfo.Density;
            }
            double screenWidth = _width;

            // Calculate spacing between items such that the maximum number of items can fit
            double adjustedWidth = screenWidth - (subjectsContainer.Padding.Left + subjectsContainer.Padding.Right);
            int numOfCells = (int)Math.Floor(adjustedWidth / columnWidth);

            // If four or more 160-wide columns fit, the width is split into exactly four columns
            // with 20 gaps, then the count is taken again. For example, an adjusted width of 748
            // gives floor(668/4) = 167 wide columns, images 127 high, and 4 cells.
            if (numOfCells >= 4)
            {
                minSpace = 20;
                columnWidth = (int)Math.Floor((adjustedWidth - (minSpace * 4)) / 4.0);
                imageHeight = columnWidth - 40;
                numOfCells = (int)Math.Floor(adjustedWidth / columnWidth);
            }

            // Drops one column if the columns plus minimum gaps overflow. For example, 325 gives 2
            // cells, but 2*160 + 10 = 330 > 325, so 1 is left.
            if (numOfCells * columnWidth + minSpace * (numOfCells - 1) > adjustedWidth)
            {
                numOfCells--;
            }

            // Shouldn't ever be less than 2
            if (numOfCells < MIN_SUBJECT_CELLS)
            {
                numOfCells = MIN_SUBJECT_CELLS;
                // Forces two columns, each shrunk to half the width minus the gap. For example,
                // 325 gives 325/2 - 10 = 152 in integer division.
                columnWidth = (int)adjustedWidth / MIN_SUBJECT_CELLS - minSpace;
            }

            // The count is at least 2 here, so the divisor is never 0. For example, (325 -
            // 2*152)/1 = 21, and for 748 the gap is (748 - 668)/3 ≈ 26.7.
            double calcSpaceBetween = (adjustedWidth - (numOfCells * columnWidth)) / (numOfCells - 1);

            subjectsGrid.ColumnSpacing = calcSpaceBetween;

            // Create the column definitions
            for (int i = 0; i < numOfCells; i++)
            {
                subjectsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = columnWidth });
            }

            // Temporarily remove ignored posts
            for (int i = 0; i < _contents.Count; i++)
            {
                // After RemoveAt, the next element moves into slot i, so i-- makes the loop check
                // that slot again.
                if (App.ignorePosts.Contains(_contents[i].ID))
                {
                    _contents.RemoveAt(i);
                    i--;
                }
            }

            // Create the image and label cells
            for (int i = 0; i < _contents.Count; i++)
            {
                // Create a row once per number of columns
                if (i % numOfCells == 0)
                {
                    subjectsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                // Container
                Frame cell = new Frame
                {
                    HasShadow = false,
                    BackgroundColor = Color.White,
                    CornerRadius = 0,
                    Padding = 0,
                    ClassId = i.ToString()
                };

                // Image
                Image image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    Source = ImageSource.FromFile(docPath + "/wp-content/uploads/" + _contents[i].Thumbnail),
                    WidthRequest = columnWidth,
                    HeightRequest = imageHeight,
                    Margin = new Thickness { Bottom = 8 }
                };

                // Title
                Label title = new Label
                {
                    Text = _contents[i].Title,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    BackgroundColor = (Color)(Application.Current.Resources["primaryButtonColour"]),
                    FontFamily = "Roboto-Bold",
                    FontSize = 16,
                    MaxLines = 3,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Padding = new Thickness(10, 5),
                    HeightRequest = 80,
                    WidthRequest = columnWidth
                };

                // Sub subject count
                Label secondaryText = new Label
                {
                    Text = _contents[i].Children > 0 ? _contents[i].Children.ToString() + " Topics" : "View Article",
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = (Color)(Application.Current.Resources["primaryColour"]),
                    FontFamily = "Roboto-Light",
                    FontSize = 13,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Padding = new Thickness(10, 0, 10, 10)
                };

                // Stack
                StackLayout stack = new StackLayout
                {
                    Children =
                    {
                        image,
                        title
                    }
                };

                cell.Content = stack;

                TapGestureRecognizer tgr = new TapGestureRecognizer();
                tgr.Tapped += async (s, e) =>
                {
                    // The sender is the tapped Frame, and its ClassId gives the item index.
                    Objects.ContentItem content = _contents[int.Parse(((Frame)s).ClassId)];

                    // If no interstitial is due, the item opens now. Otherwise it waits in
                    // nextContent until HideAdLoadingScreen is received.
                    if (!await App.ShouldShowInterstitial()) {
                        NavigateToPage(content);
                    }
                    else {
                        nextContent = content;
                    }
                };

                cell.GestureRecognizers.Add(tgr);
                // Item i goes to column i % numOfCells and row floor(i / numOfCells); for example,
                // item 5 with 2 columns goes to column 1, row 2.
                subjectsGrid.Children.Add(cell, i % numOfCells, (int)Math.Floor((double)i / numOfCells));
            }

            // Runs only while the "seen_guide" preference is "no", which is also its value when
            // unset, and only if at least one tile was drawn.
            if (subjectsGrid.Children.Count > 0 && Xamarin.Essentials.Preferences.Get("seen_guide", "no") == "no")
            {
                // Stores a fixed content item in App.firstSubject before the guide is sent.
                App.firstSubject = await App.Database.GetContentAsync(5413);
                // The guide points just below the first tile, halfway across the second column:
                // first tile's left edge + tile width + column spacing + half a tile width.
                MessagingCenter.Send<Page, GalviZa.Elements.GuidePopup>(this, "LaunchGuide", new GalviZa.Elements.GuidePopup("Choose Your Topic", "Browse through regions of the human anatomy and select a subject you wish to study. Tap ‘The Head’ to continue.", Utilities.GetPosition(subjectsGrid.Children[0], "top") + subjectsGrid.Children[0].Height, Utilities.GetPosition(subjectsGrid.Children[0], "left") + subjectsGrid.Children[0].Width + subjectsGrid.ColumnSpacing + subjectsGrid.Children[0].Width / 2.0, "bottom", "Next", 4, 1));
            }
        }

        /// <summary>
        /// Items with children open another SelectionPage one level deeper. Leaf items whose
        /// content starts with "http" open in the system browser, and the rest open in a TabPage.
        /// </summary>
        private async void NavigateToPage(Objects.ContentItem content) {
            if (content.Children > 0){
                await App.PushAsync(new SelectionPage(content.Title, content.ID), true);
            }
            else {
                // If the content is an external link such as news then open the link in the browser
                if (content.Content.StartsWith("http"))
                {
                    await Browser.OpenAsync(content.Content, BrowserLaunchMode.SystemPreferred);
                }
                else {
                    await App.PushAsync(new TabPage(content), true);
                }
            }
        }

        /// <summary>
        /// Draws grey rounded placeholder tiles with the same column rules as SetSubjects, but
        /// without the four-column widening.
        /// </summary>
        private void SetDummySubjects()
        {
            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            int columnWidth = 160;
            int rowHeight = 160;
            int minSpace = 10;
            int MIN_SUBJECT_CELLS = 2;

            if (_width == 0)
            {
                _width = mainDisplayInfo.Width / mainDisplayInfo.Density;
            }

            // Calculate spacing between items such that the maximum number of items can fit
            var adjustedWidth = _width - (subjectsContainer.Padding.Left + subjectsContainer.Padding.Right);
            int numOfCells = (int)Math.Floor(adjustedWidth / columnWidth);

            // Same overflow check as in SetSubjects; for example, a width of 325 drops to 1 cell
            // before the two-column minimum applies.
            if ((numOfCells * columnWidth) + (minSpace * (numOfCells - 1)) > adjustedWidth)
            {
                numOfCells--;
            }

            // Shouldn't ever be less than 2
            if (numOfCells < MIN_SUBJECT_CELLS)
            {
                numOfCells = MIN_SUBJECT_CELLS;
                columnWidth = (int)adjustedWidth / MIN_SUBJECT_CELLS - minSpace;
            }

            double calcSpaceBetween = (adjustedWidth - (numOfCells * columnWidth)) / (numOfCells - 1);
            subjectsGrid.ColumnSpacing = calcSpaceBetween;

            // Drawn again on each width change, so the placeholders of the last width go first.
            subjectsGrid.Children.Clear();
            subjectsGrid.RowDefinitions.Clear();
            subjectsGrid.ColumnDefinitions.Clear();

            // Create the column definitions
            for (int i = 0; i < numOfCells; i++)
            {
                subjectsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = columnWidth });
            }

            // With nothing loaded, 12 placeholders are drawn, which is 6 rows in two columns.
            int totalContent = _contents.Count;
            if (totalContent == 0)
            {
                totalContent = MIN_SUBJECT_CELLS * 6;
            }

            // Create the image and label cells
            for (int i = 0; i < totalContent; i++)
            {
                // Create a row once per number of columns
                if (i % numOfCells == 0)
                {
                    // Placeholders have no content, so they get a fixed height instead of Auto.
                    subjectsGrid.RowDefinitions.Add(new RowDefinition { Height = rowHeight });
                }

                // Container
                Frame cell = new Frame
                {
                    HasShadow = false,
                    BackgroundColor = Color.FromHex("#E3E3E3"),
                    CornerRadius = 10,
                    Padding = 0
                };

                subjectsGrid.Children.Add(cell, i % numOfCells, (int)Math.Floor((double)i / numOfCells));
            }
        }

        /// <summary>
        /// Subscribes on every appearance, and OnDisappearing unsubscribes the same two messages,
        /// so the handlers never pile up.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<Page>(this, "DenyPopupClosed", (sender) =>
            {
                // Closes this page after the premium-denied popup sent by CheckIfSubscribed is
                // dismissed.
                Navigation.PopAsync();
            });

            // Checks the subscription on every appearance, so a user who has just subscribed loses
            // the banners here.
            if (!await Utilities.IsSubscriber())
            {
                // The message carries the loaded ad's height, which is applied on the main thread
                // to whichever banner exists.
                MessagingCenter.Subscribe<object, int>(this, "AdLoaded", (sender, adHeight) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (adBanner != null)
                        {
                            adBanner.HeightRequest = adHeight;
                        }
                        if (nativeAdBanner != null)
                        {
                            nativeAdBanner.HeightRequest = adHeight;
                        }
                    });
                });

                // Starting height for the banner until AdLoaded reports the real one.
                if (adBanner != null)
                {
                    adBanner.HeightRequest = 50;
                }
                if (nativeAdBanner != null)
                {
                    nativeAdBanner.HeightRequest = 50;
                }

                // Only the web view banner is refreshed, and only if it was already added when
                // this check runs.
                if (!App.GetShowNativeBanner())
                {
                    if (adBanner != null)
                    {
                        isTimerRunning = true;

                        // Runs every 30 seconds. Returning true keeps the timer going, and
                        // returning false after OnDisappearing stops it.
                        Device.StartTimer(TimeSpan.FromSeconds(30), () =>
                        {
                            if (!isTimerRunning)
                            {
                                return false;
                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    // Any failure of the script is swallowed, so the timer keeps
                                    // running.
                                    await adBanner.EvaluateJavaScriptAsync("window.manuallyRefreshAdBySectionIds([window.apCurrentAdFrameId])");
                                }
                                catch (System.Exception)
                                {
                                }
                            });
                            return true;
                        });

                    }
                }
            }
            else
            {
                // Subscriber path: any banner added earlier is removed and its container hidden.
                if (adBanner != null)
                {
                    RemoveWebViewBanner();
                }
                if (nativeAdBanner != null)
                {
                    RemoveNativeAdBanner();
                }

                adBannerContainer.IsVisible = false;
            }

            // Not awaited, so _hasAppeared becomes true before the load finishes, and width
            // changes meanwhile may draw placeholders first.
            GetSubjects();
            _hasAppeared = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // The timer callback sees this on its next tick and stops.
            isTimerRunning = false;
            MessagingCenter.Unsubscribe<object, int>(this, "AdLoaded");

            MessagingCenter.Unsubscribe<Page>(this, "DenyPopupClosed");
        }
    }
}
