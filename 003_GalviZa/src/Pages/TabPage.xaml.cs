/*
 * Shows one content item as a tabbed page with four views: an article rendered in HTML web views,
 * an image list, a quiz, and a 3D body model. A non-subscriber also sees ad banners. The
 * constructor builds the theme CSS and registers the theme, login, background and foreground
 * handlers. OnAppearing adds the banners and the 3D view, runs the one-time setup, and rewrites
 * and splits the article HTML into rows. UpdateArticleContent then places either one web view per
 * row with banners between them, or one scrolling web view holding the whole article. When a web
 * view finishes loading, its handler injects the theme, CSS, font size and HTML, then measures the
 * height; `contents[i]` always pairs with `contentParts[i]`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Plugin.HybridWebView.Shared;
using Plugin.HybridWebView.Shared.Delegates;
using Plugin.HybridWebView.Shared.Enumerations;
using GalviZa.CustomRenderers;
using GalviZa.Elements;
using GalviZa.Helpers;
using GalviZa.Interfaces;
using GalviZa.Objects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace GalviZa.Pages
{
    public partial class TabPage : ContentPage
    {
        /// <summary>
        /// Article HTML after the `&amp;nbsp;` replacement and the img rewrite in OnAppearing. On
        /// an article page it stays null until the first appearance, and OnAppearing uses that null
        /// to run the HTML setup only once.
        /// </summary>
        string articleContent;
        /// <summary>
        /// One non-scrolling web view per article row. The view at index i shows `contentParts[i]`,
        /// and ContentX_OnContentLoaded finds that part through the view's index in this list.
        /// </summary>
        List<HybridWebViewControl> contents = new List<HybridWebViewControl>();
        /// <summary>
        /// Outer HTML of each `article-row` div, in document order, with the extra `alt` and
        /// `not-first` classes added by SetupArticleContent.
        /// </summary>
        List<string> contentParts = new List<string>();
        ContentItem _contentItem;
        SvgCachedImage favIconOff, favIconOn;
        /// <summary>
        /// CSS injected into every web view by SetBackgroundViewColour. It is filled once in the
        /// constructor and is placed inside a single-quoted JavaScript string, so it must contain
        /// no single quote.
        /// </summary>
        string _css = "";
        bool isFavourite;
        /// <summary>
        /// Font size last read from secure storage by SetBackgroundViewColour; `"standard"` until
        /// the first read.
        /// </summary>
        string lastFontSize = "standard";
        HtmlAgilityPack.HtmlDocument contentDocument;
        /// <summary>
        /// A single scrolling web view that holds the whole article. It is used instead of
        /// `contents` for subscribers, when the page has no rows, or when UpdateArticleContent
        /// decides to limit height.
        /// </summary>
        HybridWebViewControl subscribedContent;
        /// <summary>
        /// 3D model view. It is removed and set to null on going to the background or disappearing,
        /// and the foreground handler or OnAppearing builds a new one when it finds null.
        /// </summary>
        HumanKitModel body3d;
        bool _isBodyPage;
        /// <summary>
        /// Stays null until SetupPage runs. On the body page, OnAppearing checks for null so
        /// SetupPage runs only once.
        /// </summary>
        List<ContentImage> contentImages;
        List<QuizItem> quizItems;
        /// <summary>
        /// Read by the 30-second banner refresh timer. OnDisappearing clears it, so the timer's
        /// next tick returns false and the timer stops.
        /// </summary>
        bool isTimerRunning;
        /// <summary>
        /// The first banner goes in the bottom container. The second and third are placed between
        /// article rows by UpdateArticleContent.
        /// </summary>
        AdsWebView adBanner, adBanner2, adBanner3;
        AdsView nativeAdBanner, nativeAdBanner2, nativeAdBanner3;
        /// <summary>
        /// All sides are zero as set here. Its Bottom is subtracted from the 3D view's height on
        /// non-Android platforms.
        /// </summary>
        Thickness iOSMargin = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// First set in the constructor from the device brand and API level. UpdateArticleContent
        /// overwrites it on every path before it reads it.
        /// </summary>
        bool shouldLimitHeight;
        bool bodyLoaded;
        /// <summary>
        /// Becomes true once any article web view finishes loading. OnAppearing re-injects theme
        /// and font size only after that, since an unloaded view has nothing to style.
        /// </summary>
        bool contentLoaded;

        /// <summary>
        /// Chooses body-page or article mode from the content, builds the link colour CSS, sizes
        /// the layout, and registers the app-wide handlers. The handlers registered here are never
        /// unsubscribed in this page, unlike the ones registered in OnAppearing.
        /// </summary>
        public TabPage(ContentItem contentItem)
        {
            InitializeComponent();
            images.BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            navBar.TitleText = contentItem.Title;
            _contentItem = contentItem;
            // Content whose HTML contains the marker "embedded-human" becomes a body page. The tab
            // bar and article placeholder are hidden, and only the 3D placeholder shows.
            if (contentItem.Content.IndexOf("embedded-human") != -1)
            {
                _isBodyPage = true;
                tabBar.IsVisible = false;
                contentPlaceholder.IsVisible = false;
                body3dPlaceholder.IsVisible = true;
                // The body is this page's only tab, so it counts as the selected one: coming back
                // to the foreground loads the model again.
                bodyTab.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                Utilities.LogEvent("view_body_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
            }
            else
            {
                // Only article pages count as read; body pages log a view event and nothing more.
                Utilities.ArticleRead(contentItem.ID);
                Utilities.LogEvent("view_article_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
            }
            Color c = (Color)Application.Current.Resources["primaryColour"];
            // The theme colour components are from 0 to 1, so they are scaled to CSS rgb values
            // from 0 to 255. For example, 0.5 gives 127.5, and the browser rounds it. The invariant
            // culture keeps the decimal point a point whatever the device's language.
            _css += "a{text-decoration: none; color: " + string.Format(CultureInfo.InvariantCulture, "rgb({0},{1},{2})", c.R * 255, c.G * 255, c.B * 255) + ";}" +
                    ".text-primary{color: " + string.Format(CultureInfo.InvariantCulture, "rgb({0},{1},{2})", c.R * 255, c.G * 255, c.B * 255) + ";}";
            // Gives the containers a height before first layout. OnPropertyChanged calls
            // SetHeights again once the safe area or width is known.
            SetHeights();
            contentPlaceholder.BindingContext = new LoaderSwitcher<bool>(true);
            body3dPlaceholder.BindingContext = new LoaderSwitcher<bool>(true);
            // Changes only the native background colour of the existing views. The colours inside
            // the web pages are switched by the second theme handler that SetupPage registers.
            Application.Current.RequestedThemeChanged += (s, a) =>
            {
                Color backgroundColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                // When row views exist, the single full-article view is not in use, so only one of
                // the two sets is recoloured.
                if (contents.Count > 0)
                {
                    for (int i = 0; i < contents.Count; i++)
                    {
                        contents[i].BackgroundColor = backgroundColor;
                    }
                }
                else if (subscribedContent != null)
                {
                    subscribedContent.BackgroundColor = backgroundColor;
                }
                if (body3d != null)
                {
                    body3d.BackgroundColor = backgroundColor;
                }
            };
            // This is used to update the remove ads and to update the content, since it's different for subscribers
            MessagingCenter.Subscribe<Page>(this, "UserLoggedIn", async (Page sender) =>
            {
                try
                {
                    if (DeviceInfo.Platform != DevicePlatform.Android)
                    {
                        // On platforms other than Android the tabs are reset to the article tab
                        // before the content is rebuilt.
                        hideAllContent();
                        showArticleContent();
                    }
                    // This call is async void and not awaited, so it runs alongside the
                    // subscription check below rather than before it.
                    UpdateArticleContent();
                    if (!await Utilities.IsSubscriber())
                    {
                        adBannerContainer.IsVisible = true;
                        if (App.GetShowNativeBanner())
                        {
                            if (nativeAdBanner == null)
                            {
                                AddNativeAdBanner();
                            }
                        }
                        else
                        {
                            if (adBanner == null)
                            {
                                AddWebViewBanner();
                            }
                        }
                    }
                    else
                    {
                        if (App.GetShowNativeBanner())
                        {
                            if (nativeAdBanner != null) RemoveNativeAdBanner();
                        }
                        else
                        {
                            if (adBanner != null) RemoveWebViewBanner();
                        }
                        adBannerContainer.IsVisible = false;
                    }
                    SetHeights();
                }
                catch (Exception) { }
            });
            // Frees the 3D view while the app is in the background; the foreground handler builds
            // a new one.
            MessagingCenter.Subscribe<object>(this, "AppEnteringBackground", (object sender) =>
            {
                if (body3d != null)
                {
                    webViewContainer.Children.Remove(body3d);
                    body3d = null;
                }
            });
            // Rebuilds the 3D view only if it was dropped. The model is loaded only when the body
            // tab still has the primary highlight, that is, when it was the selected tab.
            MessagingCenter.Subscribe<object>(this, "AppEnteringForeground", async (object sender) =>
            {
                Xamarin.Forms.OSAppTheme currentTheme = Xamarin.Forms.Application.Current.RequestedTheme;
                // On the body page the view sits at the top with an explicit height, whereas on an
                // article page it fills the container.
                if (_isBodyPage)
                {
                    if (body3d == null)
                    {
                        body3d = new HumanKitModel
                        {
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        body3d.Margin = new Thickness(0, 20, 0, 0);
                        body3d.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                        body3d.IsVisible = false;
                        webViewContainer.Children.Add(body3d);
                        if (bodyTab.BackgroundColor == (Color)Application.Current.Resources["primaryColour"])
                        {
                            body3dPlaceholder.IsVisible = true;
                            // The height leaves room for the nav bar. For example, with a 600-unit
                            // container and a 50-unit nav bar, Android gets 600 - (50 + 50) = 500,
                            // and iOS with a zero bottom margin gets 600 - (0 + 50) = 550.
                            body3d.HeightRequest = webViewContainer.HeightRequest - ((DeviceInfo.Platform == DevicePlatform.Android) ? (navBar.Height + 50) : (iOSMargin.Bottom + navBar.Height));
                            body3d.WidthRequest = webViewContainer.Width;
                            bool isSubscriber = await Utilities.IsSubscriber();
                            if (isSubscriber)
                            {
                                // The model is assigned only when the device is online or has the
                                // model stored, because assigning it starts the load. Otherwise
                                // the placeholder stays.
                                if (Utilities.IsOnline() || DependencyService.Get<IFunctions>().IsModelDownloaded(_contentItem.Body3d))
                                {
                                    body3d.Model = _contentItem.Body3d; // Only set after the subscription check
                                    body3d.IsVisible = true;
                                    body3dPlaceholder.IsVisible = false;
                                }
                            }
                            // A non-subscriber gets the premium popup instead. On the body page,
                            // closing that popup leaves the page through the DenyPopupClosed
                            // handler set in OnAppearing.
                            if (!isSubscriber)
                            {
                                MessagingCenter.Send<Page, string>(this, "ShowDeniedPopup", "3D model is a premium feature");
                            }
                        }
                    }
                }
                else
                {
                    // On an article page the view is built hidden and is shown only if the body
                    // tab was the selected one.
                    if (body3d == null)
                    {
                        body3d = new HumanKitModel
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        body3d.Margin = new Thickness(0, 20, 0, 0);
                        body3d.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                        body3d.IsVisible = false;
                        webViewContainer.Children.Add(body3d);
                        if (bodyTab.BackgroundColor == (Color)Application.Current.Resources["primaryColour"])
                        {
                            body3dPlaceholder.IsVisible = true;
                            bool isSubscriber = await Utilities.IsSubscriber();
                            if (isSubscriber)
                            {
                                if (Utilities.IsOnline() || DependencyService.Get<IFunctions>().IsModelDownloaded(_contentItem.Body3d))
                                {
                                    body3d.Model = _contentItem.Body3d; // Only set after the subscription check
                                    body3d.IsVisible = true;
                                    body3dPlaceholder.IsVisible = false;
                                }
                            }
                            if (!isSubscriber)
                            {
                                MessagingCenter.Send<Page, string>(this, "ShowDeniedPopup", "3D model is a premium feature");
                            }
                        }
                    }
                }
            });
            // Get if the device requires the height for Ad to be limited
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                // Samsung and Huawei devices at API level 30 or lower get the height limit. The
                // brand test is a case-sensitive substring match on the reported brand.
                string deviceBrand = DependencyService.Get<IFunctions>().GetDeviceBrand();
                int androidApiLevel = DependencyService.Get<IFunctions>().GetAPILevel();
                if (deviceBrand != null)
                {
                    if (deviceBrand.Contains("samsung") || deviceBrand.Contains("huawei"))
                    {
                        if (androidApiLevel <= 30)
                        {
                            shouldLimitHeight = true;
                        }
                    }
                }
            }
            // Runs on every page construction, including pages opened from links inside an
            // article.
            Utilities.ShowStoreReview();
        }

        /// <summary>
        /// Opens the tapped image in the popup by its file path. The cast requires the image source
        /// to be a FileImageSource; any other source type throws.
        /// </summary>
        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            var img = (Image)sender;
            MessagingCenter.Send<Page, string>(this, "LaunchImagePopup", ((Xamarin.Forms.FileImageSource)img.Source).File);
        }

        /// <summary>
        /// A new native banner is created only when the bottom container is empty. The 50-unit
        /// height is a starting value that the AdLoaded message later replaces with the real ad
        /// height.
        /// </summary>
        void AddNativeAdBanner()
        {
            if (adBannerContainer.Children.Count == 0)
            {
                nativeAdBanner = new AdsView();
                adBannerContainer.Children.Add(nativeAdBanner);
            }
            nativeAdBanner.HeightRequest = 50;
        }

        /// <summary>
        /// Same pattern as AddNativeAdBanner, using a web-based banner.
        /// </summary>
        void AddWebViewBanner()
        {
            if (adBannerContainer.Children.Count == 0)
            {
                adBanner = new AdsWebView
                {
                    Source = "https://content.example/adpushup/iframe/ap-banner.html"
                };
                adBannerContainer.Children.Add(adBanner);
            }
            adBanner.HeightRequest = 50;
        }

        /// <summary>
        /// Detaches the banner from whichever layout holds it and clears the field, so the next Add
        /// call creates a fresh view. A parent that is not a `Layout&lt;View&gt;` is skipped, and
        /// the field is still cleared.
        /// </summary>
        public void RemoveNativeAdBanner()
        {
            try
            {
                if (nativeAdBanner != null)
                {
                    var parent = nativeAdBanner.Parent as Layout<View>;
                    if (parent != null)
                    {
                        parent.Children.Remove(nativeAdBanner);
                    }
                    nativeAdBanner = null;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same as RemoveNativeAdBanner, for the web-based banner.
        /// </summary>
        public void RemoveWebViewBanner()
        {
            try
            {
                if (adBanner != null)
                {
                    var parent = adBanner.Parent as Layout<View>;
                    if (parent != null)
                    {
                        parent.Children.Remove(adBanner);
                    }
                    adBanner = null;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// One-time setup of the images, quiz and tab columns, then favourites and tap handlers.
        /// SetupFavourite is awaited before SetupInteractions because SetupInteractions attaches
        /// recognizers to the favourite icons SetupFavourite creates.
        /// </summary>
        async void SetupPage()
        {
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            contentImages = JsonConvert.DeserializeObject<List<ContentImage>>(_contentItem.Images);
            foreach (ContentImage ci in contentImages)
            {
                // Image names become absolute paths under the documents folder, e.g. "a.jpg"
                // becomes the documents path + "/wp-content/uploads/a.jpg".
                ci.image = documentsPath + "/wp-content/uploads/" + ci.image;
            }
            images.ItemsSource = contentImages;
            List<int> quizIDs = JsonConvert.DeserializeObject<List<int>>(_contentItem.Quizzes);
            // With no quizzes, the quiz tab is hidden, the body tab moves into column 2, and the
            // last column definition is removed so the remaining tabs share the width.
            if (quizIDs.Count > 0)
            {
                quizItems = await App.Database.GetQuizItems(quizIDs);
            }
            else
            {
                quizTab.IsVisible = false;
                bodyTab.SetValue(Grid.ColumnProperty, 2);
                tabBar.ColumnDefinitions.RemoveAt(tabBar.ColumnDefinitions.Count - 1);
            }
            // Without the 3D feature, the body tab is hidden and one more column is removed.
            if (!App.has3Dbody)
            {
                bodyTab.IsVisible = false;
                bodyTab.SetValue(Grid.ColumnProperty, 0);
                tabBar.ColumnDefinitions.RemoveAt(tabBar.ColumnDefinitions.Count - 1);
            }
            // With no images, column 1 is removed and the later tabs shift left by one. For
            // example, the body tab in column 2 moves to 1, while a tab already at 0 stays at 0
            // because of Math.Max.
            if (contentImages.Count == 0)
            {
                imagesTab.IsVisible = false;
                imagesTab.SetValue(Grid.ColumnProperty, 0);
                quizTab.SetValue(Grid.ColumnProperty, 1);
                bodyTab.SetValue(Grid.ColumnProperty, Math.Max(0, Grid.GetColumn(bodyTab) - 1));
                tabBar.ColumnDefinitions.RemoveAt(1);
            }
            // Called after the column changes so a bar with fewer than three columns is re-divided
            // by the new count.
            PageRotated();
            await SetupFavourite();
            SetupInteractions();
            // Recolours the inside of each web page through JavaScript, complementing the native
            // background change registered in the constructor.
            Xamarin.Forms.Application.Current.RequestedThemeChanged += (s, a) =>
            {
                if (contents.Count > 0)
                {
                    for (int i = 0; i < contents.Count; i++)
                    {
                        SetBackgroundViewColour(contents[i]);
                    }
                }
                else if (subscribedContent != null)
                {
                    SetBackgroundViewColour(subscribedContent);
                }
            };
        }

        /// <summary>
        /// Builds one script that sets the light or dark mode, injects `_css`, and applies the
        /// stored font size, which defaults to "standard". The script is sent only to a view with a
        /// Source. It then swaps the favourite icon files for the theme and always returns true.
        /// </summary>
        private async Task<bool> SetBackgroundViewColour(HybridWebViewControl content)
        {
            Xamarin.Forms.OSAppTheme currentTheme = Xamarin.Forms.Application.Current.RequestedTheme;
            string fontSize = await Xamarin.Essentials.SecureStorage.GetAsync("fontSize");
            if (fontSize == null) fontSize = "standard";
            lastFontSize = fontSize;
            string js = "setMode('" + (currentTheme == Xamarin.Forms.OSAppTheme.Dark ? "Dark" : "Light") + "'); injectCss('" + _css + "'); setFontSize('" + fontSize + "');";
            if (content != null && content.Source != null)
            {
                await content.InjectJavascriptAsync(js);
            }
            string darkMode = "";
            if (currentTheme == Xamarin.Forms.OSAppTheme.Dark)
            {
                darkMode = "darkmode";
            }
            // The icons are updated only once SetupFavourite has created them with a source;
            // before that, both fields are null.
            if (favIconOff?.Source != null)
            {
                favIconOff.Source = SvgImageSource.FromFile("favouriteinactive" + darkMode + ".svg");
            }
            if (favIconOn?.Source != null)
            {
                favIconOn.Source = SvgImageSource.FromFile("favactive.svg");
            }
            return true;
        }

        /// <summary>
        /// Reads the stored favourites and creates two 30x30 icons, showing exactly one: the filled
        /// icon if this item's ID is stored, otherwise the outline icon in the theme variant. Both
        /// are added to the nav bar, and the tap handler only flips which one is visible.
        /// </summary>
        async Task SetupFavourite()
        {
            List<int> favourites = await Utilities.GetFavourites();
            string darkMode = "";
            if (Application.Current.RequestedTheme == Xamarin.Forms.OSAppTheme.Dark)
            {
                darkMode = "darkmode";
            }
            favIconOff = new SvgCachedImage { WidthRequest = 30, HeightRequest = 30, Source = SvgImageSource.FromFile("favouriteinactive" + darkMode + ".svg", 30, 30) };
            favIconOn = new SvgCachedImage { WidthRequest = 30, HeightRequest = 30, Source = SvgImageSource.FromFile("favactive.svg", 30, 30) };
            if (favourites.Contains(_contentItem.ID))
            {
                isFavourite = true;
                favIconOff.IsVisible = false;
            }
            else
            {
                favIconOn.IsVisible = false;
            }
            navBar.AddNavIcon(favIconOff, favIconOn);
        }

        /// <summary>
        /// Sets page padding from the safe area, sizes the tab bar, and derives the content height
        /// shared by the article, image and quiz views. It finally sends the safe area to the menu.
        /// </summary>
        void SetHeights()
        {
            // Only iOS reports insets; on other platforms every inset is zero.
            var safeArea = Device.RuntimePlatform == Device.iOS ? On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets() : new Thickness();
            // We need a minimum for the statusbar padding even if it doesn't exist ON iOS
            int minPadding = 25;
            int padding = 10;
            var safeAreaDefault = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
            // A side with no inset gets no padding, and one with an inset gets 10 more. The top
            // always gets at least 25. For example, left 0 gives 0, left 44 gives 54, top 0 gives
            // 25, and top 47 gives 57; the bottom is always 0.
            Padding = new Thickness(safeAreaDefault.Left == 0 ? 0 : safeAreaDefault.Left + padding,
                                    safeAreaDefault.Top == 0 ? minPadding : safeAreaDefault.Top + padding,
                                    safeAreaDefault.Right == 0 ? 0 : safeAreaDefault.Right + padding,
                                    0);
            // Screen pixels are divided by density to get layout units, e.g. 2400 px at density 3
            // gives 800.
            var canvasHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
            int adHeight;
            if (App.GetShowNativeBanner())
            {
                // The ad height is in units too: a 50-unit banner takes 50 off the content height.
                adHeight = nativeAdBanner != null ? (int)nativeAdBanner.HeightRequest : 0;
            }
            else
            {
                adHeight = adBanner != null ? (int)adBanner.HeightRequest : 0;
            }
            // The tab bar is 75 units plus the bottom inset, e.g. 34 gives 109, so the tabs sit
            // above the home indicator.
            double tabHeight = 75;
            tabHeight += safeArea.Bottom;
            tabBar.RowDefinitions[0].Height = tabHeight;
            var ab = AbsoluteLayout.GetLayoutBounds(tabBar);
            AbsoluteLayout.SetLayoutBounds(tabBar, new Rectangle(ab.X, ab.Y, ab.Width, tabHeight));
            // Add padding to the tabs so that they are tappable on non-notched devices outside This wasn't happening in the xaml, so adding it here
            double tabBottomPadding = safeArea.Bottom;
            articleTab.Padding = new Thickness(articleTab.Padding.Left, articleTab.Padding.Top, articleTab.Padding.Right, tabBottomPadding);
            imagesTab.Padding = new Thickness(imagesTab.Padding.Left, imagesTab.Padding.Top, imagesTab.Padding.Right, tabBottomPadding);
            quizTab.Padding = new Thickness(quizTab.Padding.Left, quizTab.Padding.Top, quizTab.Padding.Right, tabBottomPadding);
            bodyTab.Padding = new Thickness(bodyTab.Padding.Left, bodyTab.Padding.Top, bodyTab.Padding.Right, tabBottomPadding);
            // We need to fine for the navbar height
            var h = canvasHeight - Padding.Top - navBar.Height - tabBar.Height - adHeight;
            // The three views get the same height, so switching tabs does not change the visible
            // area.
            webViewContainer.HeightRequest = images.HeightRequest = quiz.HeightRequest = h;
            if (subscribedContent != null)
            {
                // The full-article view is kept 20 units shorter than its container.
                subscribedContent.HeightRequest = webViewContainer.HeightRequest - 20;
            }
            if (contentImages != null)
            {
                // Each image item takes the full content height, so one image fills the visible
                // area.
                foreach (ContentImage ci in contentImages)
                {
                    ci.Height = h;
                }
            }
            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeArea);
        }

        /// <summary>
        /// Attaches the tap handlers. Every tab first gets the shared recognizer that clears all
        /// tabs, and then its own recognizer that shows its view and sets its highlight.
        /// </summary>
        void SetupInteractions()
        {
            // Catch-all that will cover the tabs before any have load
            var closeContentTapRecognizer = new TapGestureRecognizer();
            closeContentTapRecognizer.Tapped += (s, e) =>
            {
                hideAllContent();
            };
            articleTab.GestureRecognizers.Add(closeContentTapRecognizer);
            imagesTab.GestureRecognizers.Add(closeContentTapRecognizer);
            quizTab.GestureRecognizers.Add(closeContentTapRecognizer);
            bodyTab.GestureRecognizers.Add(closeContentTapRecognizer);
            var articleTabTapRecognizer = new TapGestureRecognizer();
            // Shows the article view and logs the view event.
            articleTabTapRecognizer.Tapped += async (s, e) =>
            {
                showArticleContent();
                Utilities.LogEvent("view_article_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
            };
            articleTab.GestureRecognizers.Add(articleTabTapRecognizer);
            var imagesTabTapRecognizer = new TapGestureRecognizer();
            // Shows the image list in place of the article container.
            imagesTabTapRecognizer.Tapped += async (s, e) =>
            {
                webViewContainer.IsVisible = false;
                images.IsVisible = true;
                imagesTab.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["primaryColour"];
                Utilities.LogEvent("view_images_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
            };
            imagesTab.GestureRecognizers.Add(imagesTabTapRecognizer);
            var quizTabTapRecognizer = new TapGestureRecognizer();
            // Shows the quiz. A non-subscriber is limited to the first three questions. The list
            // itself is replaced, so later taps start from those three. The tab is hidden when
            // there are no quizzes, so `quizItems` is loaded whenever this can run.
            quizTabTapRecognizer.Tapped += async (s, e) =>
            {
                webViewContainer.IsVisible = false;
                quiz.IsVisible = true;
                quizTab.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["primaryColour"];
                if (!await Utilities.IsSubscriber())
                {
                    quizItems = quizItems.Take(3).ToList();
                }
                quiz.SetQuestions(_contentItem.Title, quizItems, false);
                Utilities.LogEvent("view_quiz_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
            };
            quizTab.GestureRecognizers.Add(quizTabTapRecognizer);
            var bodyTabTapRecognizer = new TapGestureRecognizer();
            // Shows the 3D view using the image list's laid-out height, and highlights the tab.
            // The placeholder stays until the model is assigned. This relies on OnAppearing having
            // created `body3d`.
            bodyTabTapRecognizer.Tapped += async (s, e) =>
            {
                webViewContainer.IsVisible = true;
                if (subscribedContent != null)
                {
                    subscribedContent.IsVisible = false;
                }
                bool isSubscriber = await Utilities.IsSubscriber();
                body3dPlaceholder.IsVisible = true;
                // The image list's height is the reference, because SetHeights sets it and it
                // keeps its laid-out height while hidden.
                webViewContainer.HeightRequest = body3d.HeightRequest = images.Height;
                bodyTab.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["primaryColour"];
                if (isSubscriber)
                {
                    if (Utilities.IsOnline() || DependencyService.Get<IFunctions>().IsModelDownloaded(_contentItem.Body3d))
                    {
                        body3d.Model = _contentItem.Body3d; // Only want to actually load this if the model is downloaded, or we're online
                        body3d.IsVisible = true;
                        body3dPlaceholder.IsVisible = false;
                    }
                }
                if (!isSubscriber)
                {
                    MessagingCenter.Send<Page, string>(this, "ShowDeniedPopup", "3D model is a premium feature");
                }
                else
                {
                    Utilities.LogEvent("view_body_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
                }
            };
            bodyTab.GestureRecognizers.Add(bodyTabTapRecognizer);
            var favTapRecognizer = new TapGestureRecognizer();
            // Flips which icon is visible and updates the stored favourites to match. The event
            // names show which way the change went.
            favTapRecognizer.Tapped += (s, e) =>
            {
                if (isFavourite)
                {
                    favIconOff.IsVisible = true;
                    favIconOn.IsVisible = false;
                    Utilities.RemoveFavourite(_contentItem.ID);
                    isFavourite = false;
                    Utilities.LogEvent("remove_favourite_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
                }
                else
                {
                    favIconOff.IsVisible = false;
                    favIconOn.IsVisible = true;
                    Utilities.AddFavourite(_contentItem.ID);
                    isFavourite = true;
                    Utilities.LogEvent("add_favourite_" + Utilities.CleanString(_contentItem.Title.Replace(' ', '_')));
                }
            };
            favIconOff.GestureRecognizers.Add(favTapRecognizer);
            favIconOn.GestureRecognizers.Add(favTapRecognizer);
        }

        /// <summary>
        /// Resets every tab to the fixed grey and hides every content view. The primary colour on a
        /// tab then means "selected", which the foreground handler tests on the body tab.
        /// </summary>
        void hideAllContent()
        {
            articleTab.BackgroundColor = Color.FromHex("#32323C");
            imagesTab.BackgroundColor = Color.FromHex("#32323C");
            quizTab.BackgroundColor = Color.FromHex("#32323C");
            bodyTab.BackgroundColor = Color.FromHex("#32323C");
            webViewContainer.IsVisible = false;
            contentPlaceholder.IsVisible = false;
            contentContainer.IsVisible = false;
            body3dPlaceholder.IsVisible = false;
            if (body3d != null) { body3d.IsVisible = false; }
            images.IsVisible = false;
            quiz.IsVisible = false;
        }

        /// <summary>
        /// Shows the article: the full-article view for subscribers, and the row container for
        /// others. The container height is matched to the image list's laid-out height.
        /// </summary>
        async void showArticleContent()
        {
            webViewContainer.IsVisible = true;
            if (await Utilities.IsSubscriber())
            {
                contentContainer.IsVisible = false;
                if (subscribedContent != null)
                {
                    subscribedContent.IsVisible = true;
                }
            }
            else
            {
                contentContainer.IsVisible = true;
            }
            // Forms reports -1 before a view has been laid out, so in that case the heights are
            // computed from the screen instead.
            if (images.Height > -1)
            {
                webViewContainer.HeightRequest = images.Height; // images is always the one that gets its height updated, so we'll use that as base
            }
            else
            {
                SetHeights();
            }
            articleTab.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["primaryColour"];
        }

        /// <summary>
        /// With fewer than three tab columns, the screen width is split equally. For example, 1080
        /// px at density 3 gives 360 units, so two columns get 180 each. It then waits 100 ms for
        /// the rows to reflow and asks each row page for its height.
        /// </summary>
        async void PageRotated()
        {
            if (tabBar.ColumnDefinitions.Count < 3)
            {
                var canvasWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
                for (int i = 0; i < tabBar.ColumnDefinitions.Count; i++)
                {
                    tabBar.ColumnDefinitions[i].Width = canvasWidth / tabBar.ColumnDefinitions.Count;
                }
            }
            if (contents.Count > 0)
            {
                await Task.Delay(100);
                for (int i = 0; i < contents.Count; i++)
                {
                    // This re-measures every row after a rotation, because the text reflows to the
                    // new width. A row that reports zero keeps its old height, and the rows after
                    // it are still measured.
                    var height = await contents[i].InjectJavascriptAsync("getHeight();");
                    int heightX;
                    // The script result must be a non-empty integer string; anything else leaves
                    // that row's height unchanged.
                    if (height.Length > 0 && int.TryParse(height, out heightX))
                    {
                        if (heightX == 0) continue;
                        contents[i].HeightRequest = heightX;
                    }
                }
            }
        }

        /// <summary>
        /// A safe-area change only needs new heights. A width change means a rotation, so the tab
        /// columns and row heights are also recalculated.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }
            else if (propertyName == "Width")
            {
                SetHeights();
                PageRotated();
            }
        }

        /// <summary>
        /// Runs on every appearance. It sets up banners and the AdLoaded handler for
        /// non-subscribers, builds the 3D view if it was dropped, does the one-time article setup,
        /// and runs the tutorial steps while the guide is unseen. OnDisappearing removes the three
        /// message subscriptions made here.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!await Utilities.IsSubscriber())
            {
                adBannerContainer.IsVisible = true;
                if (App.GetShowNativeBanner())
                {
                    if (nativeAdBanner == null)
                    {
                        AddNativeAdBanner();
                    }
                }
                else
                {
                    if (adBanner == null)
                    {
                        AddWebViewBanner();
                    }
                }
                // Applies the real ad height to every banner that exists, then reruns SetHeights
                // so the content area shrinks or grows by the same amount. This runs on the main
                // thread because it changes views.
                MessagingCenter.Subscribe<object, int>(this, "AdLoaded", (object sender, int adHeight) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (adBanner != null)
                        {
                            adBanner.HeightRequest = adHeight;
                        }
                        if (nativeAdBanner != null)
                        {
                            nativeAdBanner.HeightRequest = adHeight;
                        }
                        if (adBanner2 != null)
                        {
                            adBanner2.HeightRequest = adHeight;
                        }
                        if (nativeAdBanner2 != null)
                        {
                            nativeAdBanner2.HeightRequest = adHeight;
                        }
                        if (adBanner3 != null)
                        {
                            adBanner3.HeightRequest = adHeight;
                        }
                        if (nativeAdBanner3 != null)
                        {
                            nativeAdBanner3.HeightRequest = adHeight;
                        }
                        SetHeights();
                    });
                });
                // Refresh the web banner periodically
                if (!App.GetShowNativeBanner() && adBanner != null)
                {
                    isTimerRunning = true;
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
                                // Errors from the refresh script are ignored, so a failed refresh
                                // does not stop the timer.
                                await adBanner.EvaluateJavaScriptAsync("window.manuallyRefreshAdBySectionIds([window.apCurrentAdFrameId])");
                            }
                            catch (Exception) { }
                        });
                        return true;
                    });
                }
            }
            else
            {
                // For subscribers, any banner left from an earlier state is removed and the
                // container is hidden.
                if (adBanner != null) RemoveWebViewBanner();
                if (nativeAdBanner != null) RemoveNativeAdBanner();
                adBannerContainer.IsVisible = false;
            }
            Xamarin.Forms.OSAppTheme currentTheme = Xamarin.Forms.Application.Current.RequestedTheme;
            if (_isBodyPage)
            {
                if (body3d == null)
                {
                    body3d = new HumanKitModel
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    body3d.Margin = new Thickness(0, 20, 0, 0);
                    body3d.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                    body3dPlaceholder.IsVisible = true;
                    webViewContainer.Children.Add(body3d);
                    // Same height rule as the foreground handler: container height minus the nav
                    // bar plus 50 on Android, or minus the nav bar plus the iOS bottom margin
                    // elsewhere.
                    body3d.HeightRequest = webViewContainer.HeightRequest - ((DeviceInfo.Platform == DevicePlatform.Android) ? (navBar.Height + 50) : (iOSMargin.Bottom + navBar.Height));
                    body3d.WidthRequest = webViewContainer.Width;
                    // On the body page, SetupPage still runs to load images, quizzes and
                    // favourites, once: OnDisappearing drops the 3D view, but what SetupPage built
                    // stays.
                    if (contentImages == null)
                    {
                        SetupPage();
                    }
                    bool isSubscriber = await Utilities.IsSubscriber();
                    if (isSubscriber)
                    {
                        if (Utilities.IsOnline() || DependencyService.Get<IFunctions>().IsModelDownloaded(_contentItem.Body3d))
                        {
                            body3d.Model = _contentItem.Body3d; // Only set after the subscription check
                            body3d.IsVisible = true;
                            body3dPlaceholder.IsVisible = false;
                        }
                    }
                    if (!isSubscriber)
                    {
                        MessagingCenter.Send<Page, string>(this, "ShowDeniedPopup", "3D model is a premium feature");
                    }
                }
                // On the body page the 3D model is the only content, so closing the premium popup
                // leaves the page.
                MessagingCenter.Subscribe<Page>(this, "DenyPopupClosed", (Page sender) =>
                {
                    Navigation.PopAsync();
                });
            }
            else
            {
                // On an article page the 3D view is built hidden, ready for the body tab.
                if (body3d == null)
                {
                    body3d = new HumanKitModel
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    body3d.Margin = new Thickness(0, 20, 0, 0);
                    body3d.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                    body3d.IsVisible = false;
                    webViewContainer.Children.Add(body3d);
                }
                // Article processing happens only on the first appearance, while `articleContent`
                // is still null.
                if (articleContent == null)
                {
                    SetupPage();
                    // Non-breaking space entities become plain spaces before parsing.
                    articleContent = _contentItem.Content.Replace("&nbsp;", " ");
                    contentDocument = new HtmlAgilityPack.HtmlDocument();
                    contentDocument.LoadHtml(articleContent);
                    // Each image loses its srcset, so only src is used, and its src becomes
                    // relative to the documents base URL. A .png is swapped for a JPEG name; for
                    // example, src "a.png" becomes "wp-content/uploads/au.jpg".
                    contentDocument.DocumentNode.Descendants("img").ToList().ForEach(x =>
                    {
                        x.SetAttributeValue("srcset", "");
                        x.SetAttributeValue("src", "wp-content/uploads/" + x.GetAttributeValue("src", ""));
                        if (x.GetAttributeValue("src", "").EndsWith(".png"))
                        {
                            x.SetAttributeValue("src", x.GetAttributeValue("src", "").Substring(0, x.GetAttributeValue("src", "").Length - 4) + "u.jpg");
                        }
                    });
                    articleContent = contentDocument.DocumentNode.OuterHtml;
                    // The order matters. SetupArticleContent fills `contentParts` from the
                    // rewritten HTML, and UpdateArticleContent uses that count to choose the row
                    // layout or the full layout.
                    SetHeights();
                    SetupArticleContent();
                    UpdateArticleContent();
                }
                // On later appearances, loaded views get the theme and the stored font size again.
                // Both are re-read, so changes made while the page was hidden take effect.
                if (contentLoaded)
                {
                    if (contents.Count > 0)
                    {
                        for (int i = 0; i < contents.Count; i++)
                        {
                            SetBackgroundViewColour(contents[i]);
                        }
                    }
                    else if (subscribedContent != null)
                    {
                        SetBackgroundViewColour(subscribedContent);
                    }
                }
                // On an article page, closing the premium popup on platforms other than Android
                // switches back to the article tab.
                MessagingCenter.Subscribe<Page>(this, "DenyPopupClosed", (Page sender) =>
                {
                    if (DeviceInfo.Platform != DevicePlatform.Android)
                    {
                        // This is to stop the 3d object showing on top of quiz/images denied popup
                        hideAllContent();
                        showArticleContent();
                    }
                });
            }
            // This section of code is to show the tutorial
            if (Preferences.Get("seen_guide", "no") == "no")
            {
                MessagingCenter.Send<Page, GuidePopup>(this, "LaunchGuide", new GuidePopup("Articles", "Once you’ve selected a subject, you’ll be able to study the detailed scientific articles and notes. Tap the Images tab to continue.", Utilities.GetPosition(tabBar, "top"), Utilities.GetPosition(tabBar, "left") + tabBar.Children[0].Width / 2, "top", "Next", 4, 2));
            }
            if (Preferences.Get("seen_guide", "no") == "no")
            {
                // Advances the tutorial through `App.guidePage`: 2 shows images, 3 shows the quiz,
                // and 4 closes the guide and returns to the root page. Each pointer's x position
                // is the bar's left plus the earlier tab widths plus half the current tab. For
                // example, with 90-unit tabs the images step points at 90 + 45 = 135.
                MessagingCenter.Subscribe<Page>(this, "ContinueGuide", async (s) =>
                {
                    switch (App.guidePage)
                    {
                        case 2: // Images tab
                        {
                            hideAllContent();
                            webViewContainer.IsVisible = false;
                            images.IsVisible = true;
                            imagesTab.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                            App.guidePage++;
                            MessagingCenter.Send<Page, GuidePopup>(this, "LaunchGuide", new GuidePopup("Images", "Enhance your learning experience by using the full-colour, high resolution scientific images. Tap the Quiz tab to continue.", Utilities.GetPosition(tabBar, "top"), Utilities.GetPosition(tabBar, "left") + tabBar.Children[0].Width + tabBar.Children[1].Width / 2, "top", "Next", 4, 3));
                        }
                        break;
                        case 3: // Quiz tab
                        {
                            hideAllContent();
                            webViewContainer.IsVisible = false;
                            quiz.IsVisible = true;
                            quizTab.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                            if (!await Utilities.IsSubscriber())
                            {
                                // Same three-question limit for non-subscribers as the quiz tab
                                // handler.
                                quizItems = quizItems.Take(3).ToList();
                            }
                            quiz.SetQuestions(_contentItem.Title, quizItems, false);
                            App.guidePage++;
                            MessagingCenter.Send<Page, GuidePopup>(this, "LaunchGuide", new GuidePopup("Quiz", "Finally, you’ll be able to test your knowledge with the short quiz.", Utilities.GetPosition(tabBar, "top"), Utilities.GetPosition(tabBar, "left") + tabBar.Children[0].Width + tabBar.Children[1].Width + tabBar.Children[2].Width / 2, "top", "Finish", 4, 4));
                        }
                        break;
                        case 4: // Close and go back home
                        {
                            MessagingCenter.Send<Page>(this, "CloseGuide");
                            if (Navigation.NavigationStack.Count > 1)
                            {
                                await Navigation.PopToRootAsync();
                            }
                        }
                        break;
                    }
                });
            }
        }

        /// <summary>
        /// Splits the article into its `article-row` divs, matched by a class substring.
        /// Odd-indexed rows get "alt", and every row after the first gets "not-first". For example,
        /// row 0 keeps "article-row", row 1 becomes "article-row alt not-first", and row 2 becomes
        /// "article-row not-first". No matching rows leaves `contentParts` empty, so
        /// UpdateArticleContent uses the full-article view.
        /// </summary>
        void SetupArticleContent()
        {
            contentParts.Clear();
            var articleContentDoc = new HtmlAgilityPack.HtmlDocument();
            articleContentDoc.LoadHtml(articleContent);
            var rowNodes = articleContentDoc.DocumentNode.SelectNodes("//div[contains(@class, 'article-row')]");
            if (rowNodes == null || rowNodes.Count == 0) return;
            for (int i = 0; i < rowNodes.Count; i++)
            {
                // Add class to rows
                var node = rowNodes[i];
                string classNames = node.GetAttributeValue("class", "");
                if (i % 2 == 1)
                {
                    node.SetAttributeValue("class", (classNames + " alt").Trim());
                    classNames += " alt";
                }
                if (i != 0)
                {
                    node.SetAttributeValue("class", (classNames + " not-first").Trim());
                    classNames += " not-first";
                }
                contentParts.Add(node.OuterHtml);
            }
        }

        /// <summary>
        /// With false, it builds one non-scrolling view per row, only the first time. With true, it
        /// builds the single scrolling view, also only once. All views use the documents folder as
        /// base URL so relative image paths resolve; Android needs the file scheme on it.
        /// </summary>
        void CreateWebViews(bool fullContent)
        {
            Xamarin.Forms.OSAppTheme currentTheme = Xamarin.Forms.Application.Current.RequestedTheme;
            if (!fullContent)
            {
                if (contents.Count == 0)
                {
                    for (int i = 0; i < contentParts.Count; i++)
                    {
                        var content = new HybridWebViewControl
                        {
                            ContentType = WebViewContentType.StringData,
                            BaseUrl = (DeviceInfo.Platform == DevicePlatform.Android ? "file://" : "") + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + '/',
                            ScrollEnabled = false
                        };
                        content.OnNavigationStarted += Content_OnNavigationStarted;
                        // Row views use the handler that finds their row by index, and the full
                        // view uses the handler that injects the whole article.
                        content.OnContentLoaded += ContentX_OnContentLoaded;
                        content.Margin = new Thickness(0);
                        content.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                        content.Source = "article.html";
                        contents.Add(content);
                    }
                }
            }
            else
            {
                if (subscribedContent == null)
                {
                    subscribedContent = new HybridWebViewControl
                    {
                        ContentType = WebViewContentType.StringData,
                        BaseUrl = (DeviceInfo.Platform == DevicePlatform.Android ? "file://" : "") + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + '/',
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        ScrollEnabled = true
                    };
                    subscribedContent.OnNavigationStarted += Content_OnNavigationStarted;
                    subscribedContent.OnContentLoaded += Content_OnContentLoaded;
                    subscribedContent.Margin = new Thickness(0);
                    subscribedContent.BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["DarkBackground"] : (Color)Application.Current.Resources["LightBackground"];
                    subscribedContent.Source = "article.html";
                }
            }
        }

        /// <summary>
        /// Rebuilds the article area. A remote flag is fetched with a one-second timeout. A flag of
        /// "1" turns height limiting off, while any other text or a timeout turns it on. A failed
        /// download also leaves limiting off. The result is only read after the download has
        /// completed, so it does not block.
        /// </summary>
        async void UpdateArticleContent()
        {
            contentStack.Children.Clear();
            // Check if should limit height required
            try
            {
                using (var client = new System.Net.WebClient())
                {
                    var downloadTask = client.DownloadStringTaskAsync("https://content.example/showMoreAppAds.txt");
                    var timeoutTask = Task.Delay(1000);
                    var completedTask = await Task.WhenAny(downloadTask, timeoutTask);
                    var result = completedTask == downloadTask ? downloadTask.Result : "0";
                    shouldLimitHeight = !(result.Trim() == "1");
                }
            }
            catch (Exception)
            {
                shouldLimitHeight = false;
            }
            // Non-subscribers with rows and no limit get the row layout: rows 0-1, banner 2, rows
            // 2-3, banner 3, then the remaining rows. For example, five rows give r0 r1 ad r2 r3
            // ad r4, and three rows give r0 r1 ad r2.
            if (!await Utilities.IsSubscriber() && contentParts.Count > 0 && !shouldLimitHeight)
            {
                CreateWebViews(false);
                // Math.Min keeps the loop inside the list when there are fewer than two row views.
                for (int i = 0; i < Math.Min(2, contents.Count); i++)
                {
                    contentStack.Children.Add(contents[i]);
                }
                if (contentParts.Count > 2)
                {
                    if (App.GetShowNativeBanner())
                    {
                        if (nativeAdBanner2 == null)
                        {
                            nativeAdBanner2 = new AdsView();
                        }
                        contentStack.Children.Add(nativeAdBanner2);
                        nativeAdBanner2.HeightRequest = 50;
                    }
                    else
                    {
                        if (adBanner2 == null)
                        {
                            adBanner2 = new AdsWebView
                            {
                                Source = "https://content.example/adpushup/iframe/ap-banner.html"
                            };
                        }
                        contentStack.Children.Add(adBanner2);
                        adBanner2.HeightRequest = 50;
                    }
                    for (int i = 2; i < Math.Min(4, contents.Count); i++)
                    {
                        contentStack.Children.Add(contents[i]);
                    }
                }
                if (contentParts.Count > 4)
                {
                    // Add ad banner
                    if (App.GetShowNativeBanner())
                    {
                        if (nativeAdBanner3 == null)
                        {
                            nativeAdBanner3 = new AdsView();
                        }
                        contentStack.Children.Add(nativeAdBanner3);
                        nativeAdBanner3.HeightRequest = 50;
                    }
                    else
                    {
                        if (adBanner3 == null)
                        {
                            adBanner3 = new AdsWebView
                            {
                                Source = "https://content.example/adpushup/iframe/ap-banner.html"
                            };
                        }
                        contentStack.Children.Add(adBanner3);
                        adBanner3.HeightRequest = 50;
                    }
                    for (int i = 4; i < contents.Count; i++)
                    {
                        contentStack.Children.Add(contents[i]);
                    }
                }
            }
            else
            {
                // Everyone else gets the single scrolling view. The in-article banner fields are
                // cleared, so a later row layout creates new banners.
                CreateWebViews(true);
                contentContainer.IsVisible = false;
                if (nativeAdBanner2 != null)
                {
                    nativeAdBanner2 = null;
                }
                if (nativeAdBanner3 != null)
                {
                    nativeAdBanner3 = null;
                }
                if (adBanner2 != null)
                {
                    adBanner2 = null;
                }
                if (adBanner3 != null)
                {
                    adBanner3 = null;
                }
                // The view is added without checking whether it is already a child: Forms ignores
                // adding a child it already holds, so calling this again, for example after a login
                // message, leaves it in the container once.
                webViewContainer.Children.Add(subscribedContent);
            }
        }

        /// <summary>
        /// Styles the full-article view, then passes the whole article to the page's
        /// setArticleContent. The HTML is encoded so apostrophes cannot close the single-quoted
        /// string, and line breaks are removed so the literal stays on one line. The first load
        /// also hides the placeholder and shows the article.
        /// </summary>
        async void Content_OnContentLoaded(object sender, EventArgs e)
        {
            try
            {
                contentLoaded = true;
                await SetBackgroundViewColour(subscribedContent);
                string js = "setArticleContent('" + System.Net.WebUtility.HtmlEncode(articleContent.Replace("\n", "").Replace("\r", "")) + "');";
                await subscribedContent.InjectJavascriptAsync(js);
                if (contentPlaceholder.IsVisible)
                {
                    contentPlaceholder.IsVisible = false;
                    showArticleContent();
                }
                subscribedContent.HeightRequest = webViewContainer.HeightRequest - 20;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs for each row view. The sender must be in `contents`, and its index selects the HTML
        /// part. After injecting it, the handler waits 100 ms for the page to lay out, then sets
        /// the view's height to the reported content height. A height of zero is ignored.
        /// </summary>
        async void ContentX_OnContentLoaded(object sender, EventArgs e)
        {
            try
            {
                HybridWebViewControl webView = sender as HybridWebViewControl;

                if (webView == null) return;

                contentLoaded = true;
                int index = contents.IndexOf(webView);

                if (index == -1) return;

                await SetBackgroundViewColour(webView);

                if (index < contentParts.Count)
                {
                    string js = "setArticleContent('" + System.Net.WebUtility.HtmlEncode(contentParts[index].Replace("\n", "").Replace("\r", "")) + "');";
                    await webView.InjectJavascriptAsync(js);
                }

                if (contentPlaceholder.IsVisible)
                {
                    contentPlaceholder.IsVisible = false;
                    showArticleContent();
                }

                await Task.Delay(100);
                var height = await webView.InjectJavascriptAsync("getHeight();");
                int heightX;
                if (height.Length > 0 && int.TryParse(height, out heightX))
                {
                    if (heightX == 0) return;
                    webView.HeightRequest = heightX;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Decides what a tap inside an article does. On Android every navigation is cancelled
        /// first. Image links open the image popup, links to this app's site open the matching
        /// item, and other web links open in the browser.
        /// </summary>
        private async void Content_OnNavigationStarted(object sender, DecisionHandlerDelegate e)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                e.Cancel = true;
            }
            if (e.Uri.EndsWith(".jpg") || e.Uri.EndsWith(".png"))
            {
                // Open as modal
                string extension = ".jpg";
                if (e.Uri.EndsWith(".png"))
                {
                    extension = ".png";
                }
                // The URL is turned into a file path under the uploads folder, for both the
                // Documents folder and Android's files folder.
                string uriX = e.Uri.Replace("file://", "").Replace("Documents/", "Documents/wp-content/uploads/").Replace("files/", "files/wp-content/uploads/");
                if (!File.Exists(uriX))
                {
                    // Check if filename has -550x350 or similar, and remove
                    string[] uriParts = uriX.Split('-');

                    // A missing file with a size suffix falls back to the base image. For example,
                    // "photo-300x200.jpg" splits to "photo" and "300x200.jpg"; the last part
                    // becomes ".jpg", the join gives "photo-.jpg", and the replace gives
                    // "photo.jpg". Any last segment that contains an x is treated this way.
                    if (uriParts[uriParts.Length - 1].IndexOf('x') > -1)
                    {
                        // Is a junk image
                        uriParts[uriParts.Length - 1] = extension;
                        uriX = String.Join("-", uriParts);
                        uriX = uriX.Replace("-" + extension, extension);
                    }
                }
                if (File.Exists(uriX))
                {
                    MessagingCenter.Send<Page, string>(this, "LaunchImagePopup", uriX);
                }
            }
            else if (e.Uri.StartsWith("http"))
            {
                // Check if 3d model injection and let that code handle 3d model
                if (e.Uri.IndexOf("3dmodel.php") > -1)
                {
                    return;
                }
                // All other links open in image/browser
                e.Cancel = true;
                if (e.Uri.IndexOf("goto:") > -1)
                {
                }
                else
                {
                    // Check if link from inside site
                    if (e.Uri.IndexOf(App.appDomain) > -1)
                    {
                        // The slug is the second-to-last path segment, e.g. ".../topics/heart/"
                        // splits to "heart" and "". An item with that slug opens in a new TabPage,
                        // otherwise the link opens in the browser.
                        string[] urlSegments = e.Uri.Split('/');
                        var contentData = await App.Database.GetContentBySlug(urlSegments[urlSegments.Length - 2]);
                        if (contentData.Count == 0)
                        {
                            // Open external
                            await Browser.OpenAsync(e.Uri, BrowserLaunchMode.SystemPreferred);
                        }
                        else
                        {
                            await App.PushAsync(new TabPage(contentData[0]));
                        }
                    }
                    else
                    {
                        // Open external
                        await Browser.OpenAsync(e.Uri, BrowserLaunchMode.SystemPreferred);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the banner timer and removes the three subscriptions OnAppearing makes each time,
        /// so they are not registered twice. It also drops the 3D view, which OnAppearing rebuilds
        /// on return.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            isTimerRunning = false;
            MessagingCenter.Unsubscribe<object, int>(this, "AdLoaded");
            MessagingCenter.Unsubscribe<Page>(this, "DenyPopupClosed");
            MessagingCenter.Unsubscribe<Page>(this, "ContinueGuide");
            if (body3d != null)
            {
                webViewContainer.Children.Remove(body3d);
                body3d = null;
            }
        }
    }
}
