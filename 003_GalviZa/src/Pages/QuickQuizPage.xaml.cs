/*
 * Builds a quiz-category picker: a grid of tappable tiles, each showing an icon, a title and a
 * quiz count, led by an "All Categories" tile, and a button that pushes QuickQuizSelection with
 * the chosen ids. The constructor starts SetupSubjects and the subscription check without awaiting
 * them, so the grid fills in later while a placeholder is shown. Tiles come either from
 * quiz-builder categories or from top-level content items, whose quizzes are counted recursively.
 * All tap handlers share selectedItems and allFrame, and allFrame's border colour serves as the
 * "everything selected" flag. Page padding and the scroll height follow the iOS safe-area insets,
 * and _width picks one or two tile columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.StoreReview;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using GalviZa.Helpers;
using GalviZa.Objects;
using Newtonsoft.Json;
using GalviZa.Elements;

namespace GalviZa.Pages
{
    public partial class QuickQuizPage : ContentPage
    {
        /// <summary>
        /// Set only in OnSizeAllocated; SetupSubjects compares it with 600 after its first await,
        /// so two columns appear only if a wider size was allocated before those reads.
        /// </summary>
        private double _width;
        private int questionCountToShow;
        private string questionTypeToShow = "";
        /// <summary>
        /// Category ids chosen so far; every tile tap handler changes this list, and the button
        /// passes it to QuickQuizSelection.
        /// </summary>
        private List<int> selectedItems = new List<int>();
        /// <summary>
        /// The "All Categories" tile; item handlers check whether its border is primaryColour to
        /// tell if "all" mode is active.
        /// </summary>
        private Frame allFrame = new Frame();
        public QuickQuizPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Keeps the placeholder visible while SetupSubjects awaits the database; it is hidden
            // at the end of that method.
            subjectsGridPlaceholder.BindingContext = new { Visible = true };
            navBar.TitleText = "Question Bank";
            // Async void, so the constructor continues while the tiles are still being built.
            SetupSubjects();
            CheckIfSubscribed();

            // The first call can run before layout, when navBar.Height is not yet known.
            SetHeights();
            // Again once the nav bar is laid out and has its height.
            navBar.SizeChanged += (s, e) => SetHeights();
        }
        /// <summary>
        /// Non-subscribers get a denied-popup message; closing that popup triggers the
        /// DenyPopupClosed handler set up in OnAppearing, which pops this page.
        /// </summary>
        private async void CheckIfSubscribed()
        {
            if (!await GalviZa.Helpers.Utilities.IsSubscriber())
                MessagingCenter.Send<Page, string>(this, "ShowDeniedPopup", "Question bank is a premium feature");
            else
                Utilities.LogEvent("view_quickquiz");
        }
        /// <summary>
        /// Adds the All tile at row 0, column 0, then one tile per category that is not ignored,
        /// and finally wires the button and swaps the placeholder for the grid.
        /// </summary>
        private async void SetupSubjects()
        {
            // Base folder for tile icons, read from the wp-content/uploads path beneath it.
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // Awaited before any tiles are built; its result is not used here.
            await Utilities.GetQuizAverages();
            int currentCol = 0;
            // Column 0 always exists; a second equal-width column is added only in wide mode.
            subjectsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            if (_width > 600)
            {
                subjectsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            // Row 0 holds only the All tile, and in wide mode column 1 of that row stays empty.
            subjectsGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
            Label allLabel = new Label
            {
                Text = "All Categories",
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = "Roboto-Medium",
                FontSize = 16,
                TextColor = (Color)Application.Current.Resources["LightFontColour"]
            };
            // ClassId "-1" marks this tile so the All handler skips it while walking the grid.
            allFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                BorderColor = Color.FromHex("#CCC"),
                Padding = 0,
                Content = allLabel,
                ClassId = "-1"
            };
            TapGestureRecognizer allRecognizer = new TapGestureRecognizer();
            // Puts every category id into selectedItems but draws each category tile as
            // unselected, then highlights only the All tile.
            allRecognizer.Tapped += (s, e) =>
            {
                foreach (View item in subjectsGrid.Children)
                {
                    // Assumes every grid child is a Frame with a numeric ClassId; any other child
                    // would make the cast or int.Parse throw.
                    int categoryId = int.Parse(((Frame)item).ClassId);
                    if (categoryId != -1)
                    {
                        // The Contains check keeps repeated taps on All from adding duplicate ids.
                        if (!selectedItems.Contains(categoryId))
                            selectedItems.Add(categoryId);

                        ((Frame)item).BorderColor = Color.FromHex("#CCC");
                        ((Label)((Grid)((Frame)item).Content).Children[1]).TextColor = (Color)Application.Current.Resources["LightFontColour"];
                    }
                }
                ((Frame)s).BorderColor = (Color)Application.Current.Resources["primaryColour"];
                ((Label)((Frame)s).Content).TextColor = (Color)Application.Current.Resources["primaryColour"];
            };
            allFrame.GestureRecognizers.Add(allRecognizer);
            subjectsGrid.Children.Add(allFrame, 0, 0);
            // App.separateQuizzes picks the tile source: quiz-builder categories in this branch,
            // content items in the else branch.
            if (App.separateQuizzes)
            {
                var quizCats = await App.Database.GetQuizBuilderCatItems();
                foreach (QuizBuilderCat article in quizCats)
                {
                    if (!App.ignorePosts.Contains(article.ID))
                    {
                        List<int> categoryIds = new List<int>() { article.ID };
                        // The tile count is the number of quizzes returned for this single
                        // category.
                        var categoryQuizzes = await App.Database.GetQuizByCat(categoryIds);
                        int count = categoryQuizzes.Count;
                        // Wide mode adds a row only when starting at column 0. For example, the
                        // first item adds row 1 at (0,1), the second goes to (1,1), and the third
                        // adds row 2. Narrow mode adds a row for every tile.
                        if (_width > 600)
                        {
                            if (currentCol == 0)
                                subjectsGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                        }
                        else
                            subjectsGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });

                        Grid itemGrid = new Grid
                        {
                            Padding = new Thickness(10, 5, 15, 5),
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill
                        };
                        // Layout is a 42-unit icon column, a flexible title column and an 80-unit
                        // count column; the title is added second, so handlers reach it as
                        // Children[1].
                        itemGrid.RowDefinitions.Add(new RowDefinition { Height = 42 });
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 42 });
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
                        Image itemImage = new Image
                        {
                            WidthRequest = 36,
                            HeightRequest = 36,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFit,
                            Source = ImageSource.FromFile(documentsPath + "/wp-content/uploads/" + article.Image)
                        };
                        Label itemTitle = new Label
                        {
                            Text = article.Title,
                            VerticalOptions = LayoutOptions.Center,
                            FontFamily = "Roboto-Medium",
                            FontSize = 16,
                            TextColor = (Color)Application.Current.Resources["LightFontColour"]
                        };
                        Label itemValue = new Label
                        {
                            Text = count.ToString(),
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.End,
                            FontFamily = "Roboto-Medium",
                            TextColor = (Color)Application.Current.Resources["primaryColour"],
                            FontSize = 16
                        };
                        itemGrid.Children.Add(itemImage, 0, 0);
                        itemGrid.Children.Add(itemTitle, 1, 0);
                        itemGrid.Children.Add(itemValue, 2, 0);
                        Frame itemFrame = new Frame
                        {
                            HasShadow = false,
                            CornerRadius = 0,
                            BackgroundColor = Color.White,
                            HorizontalOptions = LayoutOptions.Fill,
                            BorderColor = Color.FromHex("#CCC"),
                            Padding = 0,
                            Content = itemGrid,
                            ClassId = article.ID.ToString()
                        };

                        TapGestureRecognizer itemRecognizer = new TapGestureRecognizer();
                        // If All mode is active, it clears the list and un-highlights All first,
                        // so the tapped tile becomes the only selection. For example, with {3,5,7}
                        // selected through All, tapping 5 leaves {5}. Otherwise the tap toggles
                        // this tile's id in or out of the list.
                        itemRecognizer.Tapped += (s, e) =>
                        {
                            int categoryId = int.Parse(((Frame)s).ClassId);
                            if (allFrame.BorderColor == (Color)Application.Current.Resources["primaryColour"])
                            {
                                selectedItems.Clear();
                                allFrame.BorderColor = Color.FromHex("#CCC");
                                ((Label)allFrame.Content).TextColor = (Color)Application.Current.Resources["LightFontColour"];
                            }
                            if (!selectedItems.Contains(categoryId))
                            {
                                selectedItems.Add(categoryId);
                                ((Frame)s).BorderColor = (Color)Application.Current.Resources["primaryColour"];
                                ((Label)((Grid)((Frame)s).Content).Children[1]).TextColor = (Color)Application.Current.Resources["primaryColour"];
                            }
                            else
                            {
                                selectedItems.Remove(categoryId);
                                ((Frame)s).BorderColor = Color.FromHex("#CCC");
                                ((Label)((Grid)((Frame)s).Content).Children[1]).TextColor = (Color)Application.Current.Resources["LightFontColour"];
                            }
                        };
                        itemFrame.GestureRecognizers.Add(itemRecognizer);
                        // Places the tile in the last row added so far, at the current column.
                        subjectsGrid.Children.Add(itemFrame, currentCol, subjectsGrid.RowDefinitions.Count() - 1);
                        // In wide mode currentCol alternates between 0 and 1; in narrow mode it
                        // stays 0.
                        if (_width > 600)
                        {
                            currentCol++;
                            if (currentCol == 2)
                                currentCol = 0;
                        }
                    }
                }
            }
            else
            {
                // Top-level content items are the ones whose parent is 0; each count includes the
                // quizzes of all descendants.
                var contentItems = await App.Database.GetContentItemsByParent(0);
                foreach (ContentItem article in contentItems)
                {
                    if (!App.ignorePosts.Contains(article.ID))
                    {
                        // Each count needs its own recursive database walk, awaited one after
                        // another for every item.
                        int count = await CountQuizzes(article);
                        if (_width > 600)
                        {
                            if (currentCol == 0)
                                subjectsGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                        }
                        else
                            subjectsGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });

                        Grid itemGrid = new Grid
                        {
                            Padding = new Thickness(10, 5, 15, 5),
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill
                        };
                        itemGrid.RowDefinitions.Add(new RowDefinition { Height = 42 });
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 42 });
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
                        Image itemImage = new Image
                        {
                            WidthRequest = 36,
                            HeightRequest = 36,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFit,
                            Source = ImageSource.FromFile(documentsPath + "/wp-content/uploads/" + article.Thumbnail)
                        };
                        Label itemTitle = new Label
                        {
                            Text = article.Title,
                            VerticalOptions = LayoutOptions.Center,
                            FontFamily = "Roboto-Medium",
                            FontSize = 16,
                            TextColor = (Color)Application.Current.Resources["LightFontColour"]
                        };
                        Label itemValue = new Label
                        {
                            Text = count.ToString(),
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.End,
                            FontFamily = "Roboto-Medium",
                            TextColor = (Color)Application.Current.Resources["primaryColour"],
                            FontSize = 16
                        };
                        itemGrid.Children.Add(itemImage, 0, 0);
                        itemGrid.Children.Add(itemTitle, 1, 0);
                        itemGrid.Children.Add(itemValue, 2, 0);
                        Frame itemFrame = new Frame
                        {
                            HasShadow = false,
                            CornerRadius = 0,
                            BackgroundColor = Color.White,
                            HorizontalOptions = LayoutOptions.Fill,
                            BorderColor = Color.FromHex("#CCC"),
                            Padding = 0,
                            Content = itemGrid,
                            ClassId = article.ID.ToString()
                        };
                        TapGestureRecognizer itemRecognizer = new TapGestureRecognizer();
                        // Same selection rules as the quiz-builder tile handler above.
                        itemRecognizer.Tapped += (s, e) =>
                        {
                            int categoryId = int.Parse(((Frame)s).ClassId);
                            if (allFrame.BorderColor == (Color)Application.Current.Resources["primaryColour"])
                            {
                                selectedItems.Clear();
                                allFrame.BorderColor = Color.FromHex("#CCC");
                                ((Label)allFrame.Content).TextColor = (Color)Application.Current.Resources["LightFontColour"];
                            }
                            if (!selectedItems.Contains(categoryId))
                            {
                                selectedItems.Add(categoryId);
                                ((Frame)s).BorderColor = (Color)Application.Current.Resources["primaryColour"];
                                ((Label)((Grid)((Frame)s).Content).Children[1]).TextColor = (Color)Application.Current.Resources["primaryColour"];
                            }
                            else
                            {
                                selectedItems.Remove(categoryId);
                                ((Frame)s).BorderColor = Color.FromHex("#CCC");
                                ((Label)((Grid)((Frame)s).Content).Children[1]).TextColor = (Color)Application.Current.Resources["LightFontColour"];
                            }
                        };
                        itemFrame.GestureRecognizers.Add(itemRecognizer);
                        subjectsGrid.Children.Add(itemFrame, currentCol, subjectsGrid.RowDefinitions.Count() - 1);
                        if (_width > 600)
                        {
                            currentCol++;
                            if (currentCol == 2)
                                currentCol = 0;
                        }
                    }
                }
            }
            // Attached only after all tiles exist, so tapping the button while loading does
            // nothing. If nothing was tapped, the list passed on is empty.
            gotoQuizOptions.Clicked += async (s, e) =>
              {
                  await Navigation.PushAsync(new QuickQuizSelection(selectedItems));
              };
            subjectsGridPlaceholder.IsVisible = false;
            subjectsGrid.IsVisible = true;
        }
        /// <summary>
        /// Returns the number of ids in the item's Quizzes JSON array plus the counts of all its
        /// descendants. For example, "[4,9]" with one child holding "[2]" gives 3. An empty Quizzes
        /// string counts as zero.
        /// </summary>
        private async Task<int> CountQuizzes(ContentItem article)
        {
            int quizCount = 0;
            if (article.Quizzes.Length > 0)
            {
                List<int> quizzes = JsonConvert.DeserializeObject<List<int>>(article.Quizzes);

                foreach (int quiz in quizzes)
                {
                    // Adds one for each deserialized id, so the result equals the list's length.
                    quizCount++;
                }
            }

            // Children is used only as a positive/zero test before querying the items whose parent
            // is this ID.
            if (article.Children > 0)
            {
                var childContent = await App.Database.GetContentItemsByParent(article.ID);

                foreach (ContentItem childContentItem in childContent)
                {
                    int childQuizCount = await CountQuizzes(childContentItem);
                    quizCount = quizCount + childQuizCount;
                }
            }
            return quizCount;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The subscription lasts only while the page is visible, so a popup closed elsewhere
            // cannot pop this page.
            MessagingCenter.Subscribe<Page>(this, "DenyPopupClosed", (sender) =>
            {
                Navigation.PopAsync();
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes the handler added in OnAppearing, so repeated appearances do not stack up
            // handlers.
            MessagingCenter.Unsubscribe<Page>(this, "DenyPopupClosed");
        }
        /// <summary>
        /// Called from the constructor, on each nav-bar size change and on safe-area changes, so
        /// the padding and height keep up with layout.
        /// </summary>
        private void SetHeights()
        {
            int minPadding = 25;
            int contentPadding = 10;

            var safeInsets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<iOS>());

            // Sides without an inset get no padding, and sides with one get the inset plus 10. The
            // top gets 25 when there is no inset, or the inset plus 10, e.g. 44 becomes 54.
            Padding = new Thickness(
                safeInsets.Left == 0 ? 0 : safeInsets.Left + contentPadding,
                safeInsets.Top == 0 ? minPadding : safeInsets.Top + contentPadding,
                safeInsets.Right == 0 ? 0 : safeInsets.Right + contentPadding,
                0);

            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Converts pixels to device-independent units, e.g. 2436 pixels at density 3 gives
            // 812.
            var screenHeightDp = mainDisplayInfo.Height / mainDisplayInfo.Density;

            // navBar.Height may still be -1 before layout. The scroll height is recomputed
            // once the nav bar is laid out and whenever SafeAreaInsets changes.
            subjectsContainer.HeightRequest = screenHeightDp - navBar.Height - Padding.Top;

            // Sends the raw insets, not the padded values computed above.
            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeInsets);
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Recomputes padding and height when the iOS safe area changes, for example on
            // rotation.
            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            // Only records the width; tiles already built are not rearranged when it changes.
            if (_width != width)
            {
                _width = width;
            }
            base.OnSizeAllocated(width, height);
        }
    }
}
