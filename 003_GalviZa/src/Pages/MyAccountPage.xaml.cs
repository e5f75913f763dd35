/*
 * Builds the account screen. It has four tabs (summary, performance, progress and account
 * details), each with a content view, and a tab's own tap handler shows its view after every view
 * has been hidden. The performance and progress rows are built in code for each topic, a web-view
 * graph shows overall results, and there are forms for profile, subscription and account deletion.
 * The constructor starts two async loaders that return at their first await, so layout, tap wiring
 * and message subscriptions are in place before the data arrives. SetupArticlesAndQuizzes fills
 * the shared counters and derives correctScore and percentile, then loads graph.html;
 * QuestionsGraph_OnContentLoaded reads those fields once the page has loaded. Server calls go
 * through Utilities.DoServerAction, and feedback goes out as ShowLoadingOverlay, ClosePopups and
 * LaunchPopup messages through MessagingCenter.
 */
#pragma warning disable 108 // new keyword hiding

using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Plugin.HybridWebView.Shared;
using Plugin.InAppBilling;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalviZa.CustomRenderers;
using GalviZa.Elements;
using GalviZa.Helpers;
using GalviZa.Objects;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalviZa.Pages
{
    public partial class MyAccountPage : ContentPage
    {
        List<int> userRead;
        /// <summary>
        /// Answer records for the signed-in user, loaded in SetupArticlesAndQuizzes and looked up
        /// by quiz ID. When an ID appears more than once, only the first record's correct flag is
        /// counted, both here and in CountChildrenAnswered.
        /// </summary>
        List<UserAnswered> userAnswered;
        int totalArticleCount = 0;
        int readCount = 0;

        /// <summary>
        /// Running totals over every topic not listed in App.ignorePosts: questions, answered
        /// questions and correct answers. They start at zero and are only ever added to. The graph
        /// script receives them as they stand when graph.html finishes loading.
        /// </summary>
        int totalQuizCount = 0;
        int answeredCount = 0;
        int correctCount = 0;

        /// <summary>
        /// Both are set at the end of SetupArticlesAndQuizzes and passed to the graph script.
        /// correctScore is the user's correct share of answered questions as a whole percent.
        /// percentile is their standing against the list of quiz averages.
        /// </summary>
        double percentile = 0;
        double correctScore = 0;

        /// <summary>
        /// Created on the first load and kept, so a later load only resets its Source rather than
        /// adding another web view.
        /// </summary>
        HybridWebViewControl questionsGraph;

        /// <summary>
        /// Last width given to OnSizeAllocated, starting at 0. Above 600 the tab links and the
        /// topic grids use two columns.
        /// </summary>
        double _width = 0;

        public MyAccountPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Both loaders are async void: each returns to the constructor at its first await and
            // finishes later. So SetHeights, SetLinks and SetupInteractions run before any user
            // data has been read.
            SetupArticlesAndQuizzes();
            SetupAccountDetails();
            // The first pass uses navBar.Height before layout, which in Xamarin.Forms is -1. So
            // mainContent comes out one unit taller than it should until the SizeChanged pass
            // runs.
            SetHeights();
            // Again once the nav bar is laid out and has its height.
            navBar.SizeChanged += (s, e) => SetHeights();
            SetLinks();
            SetupInteractions();

            // Accepts a string list from any Page sender and shows it joined with ", ". That is
            // the same format SetupAccountDetails writes on first load and the interests tap
            // splits again.
            MessagingCenter.Subscribe<Page, List<string>>(this, "interestsSelected", (sender, interests) =>
            {                
                entryInterests.Text = String.Join(", ", interests);
            });

            // Handles a purchase receipt sent by another page. It posts the receipt as
            // updateSubscription, together with the stored user ID and email, and reports the
            // result in a popup. When offline it shows the offline message and returns before any
            // overlay is raised or request sent.
            MessagingCenter.Subscribe<Page, string>(this, "registerAccount", async (sender, receipt) =>
            {
                if (!Utilities.IsOnline())
                {
                    Utilities.ShowOfflineMessage();
                    return;
                }

                MessagingCenter.Send<Page>(this, "ShowLoadingOverlay");

                string userID = await SecureStorage.GetAsync("userID");
                string userEmail = await SecureStorage.GetAsync("userEmail");

                ServerResponse response = await Utilities.DoServerAction(new { serverAction = "updateSubscription", userID = userID, userEmail = userEmail, receipt = receipt, appVersion = AppInfo.VersionString, appDeviceType = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? "iOS" : "Android" });

                // Sent after the server call returns and before LaunchPopup, so it pairs with the
                // ShowLoadingOverlay sent above.
                MessagingCenter.Send<Page>(this, "ClosePopups");

                PopupItem popupItem = new PopupItem
                {
                    title = "",
                    content = "",
                    buttons = new List<Button>(),
                };

                // Starts as the red Go back button shown for every failure; only the success
                // branch restyles it as Okay in the primary button colour.
                Button closeBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    CornerRadius = 0,
                    TextColor = Color.White,
                    Text = "Go back",
                };
                closeBtn.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send<Page>(this, "ClosePopups");
                };

                // Three outcomes. A null response gets a fixed error text, success false shows the
                // server's own message, and success passes the response to SetupUser.
                if (response != null)
                {
                    if (response.success)
                    {
                        popupItem.title = "Success!";
                        popupItem.content = "You have successfully updated your membership. Make sure to cancel any other subscriptions you have via your store subscriptions.";

                        Utilities.SetupUser(response);

                        // The membership label is refreshed only after SetupUser has been given
                        // the new response, and reads Premium or Basic from IsSubscriber.
                        currentMembership.Text = await Utilities.IsSubscriber() ? "Premium" : "Basic";

                        closeBtn.Text = "Okay";
                        closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                    }
                    else
                    {
                        popupItem.title = "Oops...";
                        popupItem.content = response.message;
                    }
                }
                else
                {
                    popupItem.title = "Oops...";
                    popupItem.content = "There was an error updating your membership.";
                }

                popupItem.buttons.Add(closeBtn);

                MessagingCenter.Send<Page, PopupItem>(this, "LaunchPopup", popupItem);
            });

            Utilities.LogEvent("view_my_account_articles");
        }

        /// <summary>
        /// Lays the four tab links out for the current width: a 2×2 grid of equal star cells above
        /// 600, otherwise one column of four auto-height rows. The definitions are cleared first so
        /// repeated calls from OnSizeAllocated don't stack rows and columns. The children are then
        /// placed again with their new cell positions.
        /// </summary>
        void SetLinks()
        {
            accountLinks.BindingContext = null;

            if (accountLinks.RowDefinitions.Count > 0)
            {
                accountLinks.RowDefinitions.Clear();
            }

            if (accountLinks.ColumnDefinitions.Count > 0)
            {
                accountLinks.ColumnDefinitions.Clear();
            }

            // At exactly 600 or below, including the starting width of 0 before any size has been
            // allocated, the single-column form is used.
            if (_width > 600)
            {
                accountLinks.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                accountLinks.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                accountLinks.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                accountLinks.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The order is summary and performance across the top row, then progress and
                // account. The narrow form keeps the same order from top to bottom.
                accountLinks.Children.Add(summaryTab, 0, 0);
                accountLinks.Children.Add(performanceTab, 1, 0);
                accountLinks.Children.Add(progressTab, 0, 1);
                accountLinks.Children.Add(accountTab, 1, 1);
            }
            else
            {
                accountLinks.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                accountLinks.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                accountLinks.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                accountLinks.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                accountLinks.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                accountLinks.Children.Add(summaryTab, 0, 0);
                accountLinks.Children.Add(performanceTab, 0, 1);
                accountLinks.Children.Add(progressTab, 0, 2);
                accountLinks.Children.Add(accountTab, 0, 3);
            }
        }

        /// <summary>
        /// Wires the interests tap, then fills the form from the stored user info and email and
        /// sets the membership label. Everything after the first await runs after the constructor
        /// has already returned.
        /// </summary>
        async void SetupAccountDetails()
        {
            TapGestureRecognizer interestTap = new TapGestureRecognizer();
            // Opens the interest picker modally and hands it the current field text split on
            // commas. Because the field holds a ", "-joined list, every entry after the first
            // keeps a leading space.
            interestTap.Tapped += (s, e) =>
            {
                SelectInterestsPage newPage = new SelectInterestsPage();
                Navigation.PushModalAsync(newPage);

                newPage.SetInterests(new List<string>(entryInterests.Text.Split(',')));
            };
            entryInterests.GestureRecognizers.Add(interestTap);

            UserInfo info = await Utilities.GetUserInfo();
            string userEmail = await Utilities.GetUserEmail();

            entryFirstName.Text = info.firstName;
            entryLastName.Text = info.lastName;
            entryEmail.Text = userEmail;

            // interests is stored as a JSON array of strings. When it is null or empty the field
            // keeps whatever text it already had.
            if (info.interests != null && info.interests.Length > 0)
            {
                entryInterests.Text = string.Join(", ", JsonConvert.DeserializeObject<List<string>>(info.interests));
            }

            // Selected by value, so the picker shows a selection only if the stored gradeJob
            // equals one of its items.
            gradeJobPicker.SelectedItem = info.gradeJob;

            currentMembership.Text = await Utilities.IsSubscriber() ? "Premium" : "Basic";
        }

        /// <summary>
        /// Refreshes user data from the server when online, then loads the user's answers and the
        /// per-topic quiz averages. It builds one performance row and one progress row per topic
        /// and adds each topic's counts to the page totals. Topics are quiz categories when
        /// App.separateQuizzes is set, or else top-level content items whose quizzes are counted
        /// down through their children. It ends by computing correctScore and percentile and
        /// loading the graph, which reads them.
        /// </summary>
        async void SetupArticlesAndQuizzes()
        {
            // When offline, the locally stored user data is used as it is; a null or unsuccessful
            // server reply is likewise ignored and the local data kept.
            if (Utilities.IsOnline())
            {
                string userID = await SecureStorage.GetAsync("userID");
                string userEmail = await SecureStorage.GetAsync("userEmail");

                ServerResponse response = await Utilities.DoServerAction(new { serverAction = "getUserDetails", userID = userID, userEmail = userEmail, appVersion = AppInfo.VersionString, appDeviceType = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? "iOS" : "Android" });

                if (response != null && response.success)
                {
                    Utilities.SetupUser(response);
                }
            }

            userRead = await Utilities.GetUserRead();
            userAnswered = await Utilities.GetUserAnswered();

            await Utilities.GetUserRank();

            // Topic icons are loaded from files under the documents folder's wp-content/uploads
            // path, joined with the item's image name.
            var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            // Each QuizAverage carries an ID matched against the topic ID, plus correct and total
            // counts. The same list feeds the percentile computed after the loops.
            List<QuizAverage> averages = await Utilities.GetQuizAverages();

            // Column for the next topic. It stays 0 in the narrow layout and alternates 0, 1 in
            // the wide one.
            int currentCol = 0;
            // The column count is decided once here, from whatever _width holds at this point. A
            // later width change re-arranges only the tab links, not these grids.
            progressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            if (_width > 600)
            {
                progressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            // Category mode: each quiz category is a topic, and its questions are fetched by
            // passing that single category ID as a one-element list.
            if (App.separateQuizzes)
            {
                foreach (QuizBuilderCat item in await App.Database.GetQuizBuilderCatItems())
                {
                    if (!App.ignorePosts.Contains(item.ID))
                    {
                        List<int> cats = new List<int>();
                        cats.Add(item.ID);

                        List<QuizItem> quiz = await App.Database.GetQuizByCat(cats);
                        // Index 0 counts questions, 1 answered ones and 2 correct ones, the same
                        // layout CountChildrenAnswered returns in article mode.
                        int[] answeredTotals = new int[3] { 0, 0, 0 };

                        foreach (QuizItem quizQuestion in quiz)
                        {
                            answeredTotals[0]++;

                            if (userAnswered.Any(p => p.ID == quizQuestion.ID))
                            {
                                answeredTotals[1]++;

                                // Only the first answer record for the question decides whether it
                                // counts as correct.
                                if (userAnswered.Where(p => p.ID == quizQuestion.ID).ToList()[0].correct)
                                {
                                    answeredTotals[2]++;
                                }
                            }
                        }

                        answeredCount += answeredTotals[1];
                        correctCount += answeredTotals[2];
                        totalQuizCount += answeredTotals[0];

                        // The wide layout adds a row only when starting a new pair, so two topics
                        // share each 52-unit row; the narrow layout adds one row per topic. Rows
                        // go into both grids together, which keeps their row counts equal for the
                        // placements below.
                        if (_width > 600)
                        {
                            if (currentCol == 0)
                            {
                                performanceGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                                progressGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                            }
                        }
                        else
                        {
                            performanceGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                            progressGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                        }

                        Grid activityBar = new Grid
                        {
                            Margin = 0,
                            Padding = 0,
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        // Correct share of answered questions, rounded up: 2 correct of 3 answered
                        // gives ceil(66.67) = 67. With nothing answered this is infinity × 0,
                        // which is NaN and is handled just below.
                        double percentage = Math.Ceiling(100.0 / answeredTotals[1] * answeredTotals[2]);

                        activityBar.RowDefinitions.Add(new RowDefinition { Height = 4 });

                        // The text is built before the NaN check; for NaN the check replaces both
                        // the text and the number.
                        string percentString = percentage.ToString() + "% ";

                        if (Double.IsNaN(percentage))
                        {
                            percentage = 0;
                            percentString = "N/A ";
                        }

                        // The bar is two star columns weighted percentage and 100 − percentage,
                        // with the coloured Frame in the first; 67 gives a 67:33 split. At 100 a
                        // single column lets the Frame fill the width. At 0 the first column has
                        // no weight, so no colour shows.
                        if (percentage < 100)
                        {
                            activityBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(percentage, GridUnitType.Star) });
                            activityBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100 - percentage, GridUnitType.Star) });
                        }
                        else
                        {
                            activityBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }

                        activityBar.Children.Add(new Frame { BackgroundColor = (Color)Application.Current.Resources["primaryColour"], HasShadow = false, CornerRadius = 0, HorizontalOptions = LayoutOptions.Fill }, 0, 0);

                        Grid averageBar = new Grid
                        {
                            Margin = 0,
                            Padding = 0,
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        double averagePercentage = 0;

                        // The topic's average is the first QuizAverage with a matching ID; a topic
                        // with no average shows 0.
                        if (averages.Any(p => p.ID == item.ID))
                        {
                            List<QuizAverage> thisArticleAverages = averages.Where(p => p.ID == item.ID).ToList();

                            if (thisArticleAverages.Count > 0)
                            {
                                // A zero correct count goes straight to 0, which also covers a
                                // total of zero. Otherwise 30 correct of 40 gives ceil(75) = 75.
                                if (thisArticleAverages[0].correct == 0)
                                {
                                    averagePercentage = 0;
                                }
                                else
                                {
                                    averagePercentage = Math.Ceiling(100.0 / thisArticleAverages[0].total * thisArticleAverages[0].correct);
                                }
                            }
                        }

                        averageBar.RowDefinitions.Add(new RowDefinition { Height = 4 });

                        if (averagePercentage < 100)
                        {
                            averageBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(averagePercentage, GridUnitType.Star) });
                            averageBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100 - averagePercentage, GridUnitType.Star) });
                        }
                        else
                        {
                            averageBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }

                        // The average bar uses the background resource opposite to the current
                        // theme: LightBackground on dark and DarkBackground otherwise. The theme
                        // is read once, when the row is built.
                        OSAppTheme currentTheme = Xamarin.Forms.Application.Current.RequestedTheme;

                        averageBar.Children.Add(new Frame { BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["LightBackground"] : (Color)Application.Current.Resources["DarkBackground"], HasShadow = false, CornerRadius = 0, HorizontalOptions = LayoutOptions.Fill }, 0, 0);

                        Grid quizItem = new Grid
                        {
                            Padding = new Thickness(10, 5, 15, 5),
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        // Row layout: a 42-unit icon column, the title filling the middle, and 80
                        // units for the two result figures.
                        quizItem.RowDefinitions.Add(new RowDefinition { Height = 42 });

                        quizItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 42 });
                        quizItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        quizItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

                        Image icon = new Image { Source = ImageSource.FromFile(documentsPath + "/wp-content/uploads/" + item.Image), Aspect = Aspect.AspectFit, WidthRequest = 36, HeightRequest = 36, VerticalOptions = LayoutOptions.Center };
                        Label title = new Label { Text = item.Title, VerticalOptions = LayoutOptions.Center, FontFamily = "Roboto-Medium", FontSize = 16, TextColor = (Color)Application.Current.Resources["LightFontColour"] };

                        // Shows the user's figure in the primary colour, followed by the topic
                        // average in brackets, such as "67% (75%)" or "N/A (0%)".
                        FormattedString results = new FormattedString();
                        results.Spans.Add(new Span { Text = percentString, ForegroundColor = (Color)Application.Current.Resources["primaryColour"] });
                        results.Spans.Add(new Span { Text = "(" + averagePercentage.ToString() + "%)", ForegroundColor = (Color)Application.Current.Resources["LightFontColour"] });

                        Label percent = new Label { FormattedText = results, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.End, FontFamily = "Roboto-Medium", FontSize = 16 };

                        quizItem.Children.Add(icon, 0, 0);
                        quizItem.Children.Add(title, 1, 0);
                        quizItem.Children.Add(percent, 2, 0);

                        StackLayout quizWrapper = new StackLayout
                        {
                            Padding = 0,
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill,
                            BackgroundColor = Color.White,
                            Spacing = 0
                        };

                        // The wrapper stacks the text row, the user's bar and the average bar on
                        // white with no spacing between them.
                        quizWrapper.Children.Add(quizItem);
                        quizWrapper.Children.Add(activityBar);
                        quizWrapper.Children.Add(averageBar);

                        // Row count − 1 is the row just added. In the wide layout, a topic going
                        // into column 1 lands in the row its pair partner started.
                        performanceGrid.Children.Add(quizWrapper, currentCol, performanceGrid.RowDefinitions.Count - 1);

                        // The progress bar sits on a #cccccc background and is filled by answered
                        // over total, where the performance bar uses correct over answered.
                        Grid compareBar = new Grid
                        {
                            BackgroundColor = Color.FromHex("#cccccc"),
                            Margin = 0,
                            Padding = 0,
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        // Answered share of all questions in the topic. 5 of 20 gives 25. With no
                        // questions the result is NaN, which is shown as 0 with an empty bar.
                        double comparePercentage = Math.Ceiling(100.0 / answeredTotals[0] * answeredTotals[1]);
                        if (Double.IsNaN(comparePercentage)) comparePercentage = 0;

                        compareBar.RowDefinitions.Add(new RowDefinition { Height = 4 });

                        if (comparePercentage < 100)
                        {
                            compareBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(comparePercentage, GridUnitType.Star) });
                            compareBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100 - comparePercentage, GridUnitType.Star) });
                        }
                        else
                        {
                            compareBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }

                        compareBar.Children.Add(new Frame { BackgroundColor = (Color)Application.Current.Resources["primaryColour"], HasShadow = false, CornerRadius = 0, HorizontalOptions = LayoutOptions.Fill }, 0, 0);

                        Grid quizParentItem = new Grid
                        {
                            Padding = new Thickness(10, 5, 15, 5),
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        quizParentItem.RowDefinitions.Add(new RowDefinition { Height = 42 });

                        quizParentItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 42 });
                        quizParentItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        // The progress row shows one figure, so its right-hand column is 48 units
                        // against 80 on the performance row.
                        quizParentItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 48 });

                        Image pIcon = new Image { Source = ImageSource.FromFile(documentsPath + "/wp-content/uploads/" + item.Image), Aspect = Aspect.AspectFit, WidthRequest = 36, HeightRequest = 36, VerticalOptions = LayoutOptions.Center };
                        // The title carries the answered and total counts, so 5 of 20 reads as the
                        // topic title followed by " - 5/20", with 25% beside it.
                        Label pTitle = new Label { Text = item.Title + " - " + answeredTotals[1].ToString() + "/" + answeredTotals[0].ToString(), VerticalOptions = LayoutOptions.Center, FontFamily = "Roboto-Medium", FontSize = 16, TextColor = (Color)Application.Current.Resources["LightFontColour"] };
                        Label pPercent = new Label { Text = comparePercentage.ToString() + "%", VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.End, FontFamily = "Roboto-Medium", FontSize = 16, TextColor = (Color)Application.Current.Resources["primaryColour"] };

                        quizParentItem.Children.Add(pIcon, 0, 0);
                        quizParentItem.Children.Add(pTitle, 1, 0);
                        quizParentItem.Children.Add(pPercent, 2, 0);

                        StackLayout quizParentWrapper = new StackLayout
                        {
                            Padding = 0,
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill,
                            BackgroundColor = Color.White,
                            Spacing = 0
                        };

                        quizParentWrapper.Children.Add(quizParentItem);
                        quizParentWrapper.Children.Add(compareBar);

                        // Uses the same column and last-row placement as the performance grid, so
                        // the two grids line up topic by topic.
                        progressGrid.Children.Add(quizParentWrapper, currentCol, progressGrid.RowDefinitions.Count - 1);

                        // Only the wide layout advances the column, wrapping from 1 back to 0 so
                        // the next topic opens a new row.
                        if (_width > 600)
                        {
                            currentCol++;

                            if (currentCol == 2)
                            {
                                currentCol = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                // Article mode: each top-level content item (parent ID 0) is a topic, and its
                // answers are counted over its whole subtree.
                foreach (ContentItem item in await App.Database.GetContentItemsByParent(0))
                {
                    if (!App.ignorePosts.Contains(item.ID))
                    {
                        // Returns [questions, answered, correct] summed over the item and all its
                        // descendants; userAnswered is already loaded by this point.
                        int[] answeredTotals = await CountChildrenAnswered(item);

                        answeredCount += answeredTotals[1];
                        correctCount += answeredTotals[2];
                        totalQuizCount += answeredTotals[0];

                        if (_width > 600)
                        {
                            if (currentCol == 0)
                            {
                                performanceGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                                progressGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                            }
                        }
                        else
                        {
                            performanceGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                            progressGrid.RowDefinitions.Add(new RowDefinition { Height = 52 });
                        }

                        Grid activityBar = new Grid
                        {
                            Margin = 0,
                            Padding = 0,
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        // With no answered quizzes the value is NaN, which the check below turns into
                        // "N/A", as in the branch above.
                        double percentage = Math.Ceiling(100.0 / answeredTotals[1] * answeredTotals[2]);

                        activityBar.RowDefinitions.Add(new RowDefinition { Height = 4 });

                        string percentString = percentage.ToString() + "% ";

                        if (Double.IsNaN(percentage))
                        {
                            percentage = 0;
                            percentString = "N/A ";
                        }

                        if (percentage < 100)
                        {
                            activityBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(percentage, GridUnitType.Star) });
                            activityBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100 - percentage, GridUnitType.Star) });
                        }
                        else
                        {
                            activityBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }

                        activityBar.Children.Add(new Frame { BackgroundColor = (Color)Application.Current.Resources["primaryColour"], HasShadow = false, CornerRadius = 0, HorizontalOptions = LayoutOptions.Fill }, 0, 0);

                        Grid averageBar = new Grid
                        {
                            Margin = 0,
                            Padding = 0,
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        double averagePercentage = 0;

                        if (averages.Any(p => p.ID == item.ID))
                        {
                            List<QuizAverage> thisArticleAverages = averages.Where(p => p.ID == item.ID).ToList();

                            if (thisArticleAverages.Count > 0)
                            {
                                if (thisArticleAverages[0].correct == 0)
                                {
                                    averagePercentage = 0;
                                }
                                else
                                {
                                    averagePercentage = Math.Ceiling(100.0 / thisArticleAverages[0].total * thisArticleAverages[0].correct);
                                }
                            }
                        }

                        averageBar.RowDefinitions.Add(new RowDefinition { Height = 4 });

                        if (averagePercentage < 100)
                        {
                            averageBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(averagePercentage, GridUnitType.Star) });
                            averageBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100 - averagePercentage, GridUnitType.Star) });
                        }
                        else
                        {
                            averageBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }

                        OSAppTheme currentTheme = Xamarin.Forms.Application.Current.RequestedTheme;

                        averageBar.Children.Add(new Frame { BackgroundColor = currentTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["LightBackground"] : (Color)Application.Current.Resources["DarkBackground"], HasShadow = false, CornerRadius = 0, HorizontalOptions = LayoutOptions.Fill }, 0, 0);

                        Grid quizItem = new Grid
                        {
                            Padding = new Thickness(10, 5, 15, 5),
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        quizItem.RowDefinitions.Add(new RowDefinition { Height = 42 });

                        quizItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 42 });
                        quizItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        quizItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

                        // This branch takes the icon from the item's Thumbnail, where category
                        // mode uses the category's Image.
                        Image icon = new Image { Source = ImageSource.FromFile(documentsPath + "/wp-content/uploads/" + item.Thumbnail), Aspect = Aspect.AspectFit, WidthRequest = 36, HeightRequest = 36, VerticalOptions = LayoutOptions.Center };
                        Label title = new Label { Text = item.Title, VerticalOptions = LayoutOptions.Center, FontFamily = "Roboto-Medium", FontSize = 16, TextColor = (Color)Application.Current.Resources["LightFontColour"] };

                        FormattedString results = new FormattedString();
                        results.Spans.Add(new Span { Text = percentString, ForegroundColor = (Color)Application.Current.Resources["primaryColour"] });
                        results.Spans.Add(new Span { Text = "(" + averagePercentage.ToString() + "%)", ForegroundColor = (Color)Application.Current.Resources["LightFontColour"] });

                        Label percent = new Label { FormattedText = results, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.End, FontFamily = "Roboto-Medium", FontSize = 16 };

                        quizItem.Children.Add(icon, 0, 0);
                        quizItem.Children.Add(title, 1, 0);
                        quizItem.Children.Add(percent, 2, 0);

                        StackLayout quizWrapper = new StackLayout
                        {
                            Padding = 0,
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill,
                            BackgroundColor = Color.White,
                            Spacing = 0
                        };

                        quizWrapper.Children.Add(quizItem);
                        quizWrapper.Children.Add(activityBar);
                        quizWrapper.Children.Add(averageBar);

                        performanceGrid.Children.Add(quizWrapper, currentCol, performanceGrid.RowDefinitions.Count - 1);

                        Grid compareBar = new Grid
                        {
                            BackgroundColor = Color.FromHex("#cccccc"),
                            Margin = 0,
                            Padding = 0,
                            HeightRequest = 4,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        // The same answered-over-total figure as in category mode. An item whose
                        // whole subtree lists no quizzes gives 0/0 and shows 0% with an empty bar.
                        double comparePercentage = Math.Ceiling(100.0 / answeredTotals[0] * answeredTotals[1]);
                        if (Double.IsNaN(comparePercentage)) comparePercentage = 0;

                        compareBar.RowDefinitions.Add(new RowDefinition { Height = 4 });

                        if (comparePercentage < 100)
                        {
                            compareBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(comparePercentage, GridUnitType.Star) });
                            compareBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100 - comparePercentage, GridUnitType.Star) });
                        }
                        else
                        {
                            compareBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }

                        compareBar.Children.Add(new Frame { BackgroundColor = (Color)Application.Current.Resources["primaryColour"], HasShadow = false, CornerRadius = 0, HorizontalOptions = LayoutOptions.Fill }, 0, 0);

                        // The same layout as the progress row in category mode, built from the
                        // content item and its subtree counts.
                        Grid articleItem = new Grid
                        {
                            Padding = new Thickness(10, 5, 15, 5),
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        articleItem.RowDefinitions.Add(new RowDefinition { Height = 42 });

                        articleItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 42 });
                        articleItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        articleItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 48 });

                        Image rIcon = new Image { Source = ImageSource.FromFile(documentsPath + "/wp-content/uploads/" + item.Thumbnail), Aspect = Aspect.AspectFit, WidthRequest = 36, HeightRequest = 36, VerticalOptions = LayoutOptions.Center };
                        Label rTitle = new Label { Text = item.Title + " - " + answeredTotals[1].ToString() + "/" + answeredTotals[0].ToString(), VerticalOptions = LayoutOptions.Center, FontFamily = "Roboto-Medium", FontSize = 16, TextColor = (Color)Application.Current.Resources["LightFontColour"] };
                        Label rPercent = new Label { Text = comparePercentage.ToString() + "%", VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.End, FontFamily = "Roboto-Medium", FontSize = 16, TextColor = (Color)Application.Current.Resources["primaryColour"] };

                        articleItem.Children.Add(rIcon, 0, 0);
                        articleItem.Children.Add(rTitle, 1, 0);
                        articleItem.Children.Add(rPercent, 2, 0);

                        StackLayout articleWrapper = new StackLayout
                        {
                            Padding = 0,
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.Fill,
                            BackgroundColor = Color.White,
                            Spacing = 0
                        };

                        articleWrapper.Children.Add(articleItem);
                        articleWrapper.Children.Add(compareBar);

                        progressGrid.Children.Add(articleWrapper, currentCol, progressGrid.RowDefinitions.Count - 1);

                        if (_width > 600)
                        {
                            currentCol++;

                            if (currentCol == 2)
                            {
                                currentCol = 0;
                            }
                        }
                    }
                }
            }

            // The guard avoids a division by zero when nothing has been answered. 40 correct of 50
            // answered gives 80.
            correctScore = answeredCount == 0 ? 0 : Math.Ceiling(100.0 / answeredCount * correctCount);

            // The user's overall correct ratio, compared against each average below. With nothing
            // answered this is 0/0, which is NaN; every comparison with NaN is false, so both
            // counts stay 0, the rank is 0 and the percentile comes out as 1.
            double rawScoreRatio = (double)correctCount / answeredCount;

            int scoresBelow = 0;
            int scoresEqual = 0;
            // Each QuizAverage counts as one point of comparison, whatever its topic or size. A
            // lower ratio counts as one below, and an exactly equal ratio adds half in the rank.
            foreach (QuizAverage average in averages)
            {
                double checkScore = (double)average.correct / average.total;

                if (checkScore == rawScoreRatio)
                {
                    scoresEqual++;
                }
                else if (checkScore < rawScoreRatio)
                {
                    scoresBelow++;
                }
            }

            // The divisor is the number of averages. With 3 below, 2 equal and 8 averages, the rank
            // is (3+1)/8*100 = 50; with no averages to compare with it is 0.
            double percentRank = averages.Count == 0 ? 0 : ((scoresBelow + (0.5 * scoresEqual)) / averages.Count) * 100;

            // With a rank of 50 this gives 101 - round(50) = 51.
            percentile = 101 - Math.Round(100 - percentRank, 0);

            if (questionsGraph == null)
            {
                questionsGraph = new HybridWebViewControl
                {
                    ContentType = Plugin.HybridWebView.Shared.Enumerations.WebViewContentType.LocalFile,
                    BaseUrl = (DeviceInfo.Platform == DevicePlatform.Android ? "file://" : "") + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/",
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // The handler is attached once, at creation, so setting Source again doesn't add
                // another subscription.
                questionsGraph.OnContentLoaded += QuestionsGraph_OnContentLoaded;
                questionsGraphContainer.Children.Add(questionsGraph);
            }
            // Set only after all the totals and scores above are final, because the loaded handler
            // reads those fields when graph.html has finished loading.
            questionsGraph.Source = "graph.html";
        }

        /// <summary>
        /// Counts the quiz questions under an article and its descendants, loading child articles
        /// from the database and recursing into each; it returns [total, answered, correct]. For
        /// example, an article listing quizzes 5, 6 and 7, where the user got 5 right and 6 wrong,
        /// gives [3, 2, 1]. A child with two quizzes, one answered correctly, adds [2, 1, 1], for
        /// [5, 3, 2]. It reads userAnswered, so that list must be loaded first.
        /// </summary>
        async Task<int[]> CountChildrenAnswered(ContentItem article)
        {
            int[] answeredTotal = new int[3] { 0, 0, 0 };

            // Quizzes is a JSON array of quiz IDs held in a string; an empty string skips parsing
            // and adds nothing.
            if (article.Quizzes.Length > 0)
            {
                foreach (int quizID in JsonConvert.DeserializeObject<List<int>>(article.Quizzes))
                {
                    answeredTotal[0]++;
                    if (userAnswered.Any(p => p.ID == quizID))
                    {
                        answeredTotal[1]++;
                        if (userAnswered.Where(p => p.ID == quizID).ToList()[0].correct)
                        {
                            answeredTotal[2]++;
                        }
                    }
                }
            }

            // Children is a count. Only when it is positive are the child items fetched by this
            // article's ID, and each child's totals are added element by element.
            if (article.Children > 0)
            {
                List<ContentItem> childArticles = await App.Database.GetContentItemsByParent(article.ID);

                foreach (ContentItem childArticle in childArticles)
                {
                    int[] childTotals = await CountChildrenAnswered(childArticle);

                    answeredTotal[0] += childTotals[0];
                    answeredTotal[1] += childTotals[1];
                    answeredTotal[2] += childTotals[2];
                }
            }

            return answeredTotal;
        }
        /// <summary>
        /// Runs when graph.html has loaded. It calls the page's setAccount script with answered,
        /// total, score, percentile and the hide flag, then sizes the graph and its container from
        /// the number the script returns.
        /// </summary>
        private async void QuestionsGraph_OnContentLoaded(object sender, EventArgs e)
        {
            string result = await questionsGraph.InjectJavascriptAsync("setAccount(" + answeredCount.ToString() + ", " + totalQuizCount.ToString() + ", " + correctScore.ToString() + ", " + percentile.ToString() + ", " + (App.hideQuizData ? "true" : "false") + ")");

            try
            {
                // The script's result is parsed as a float and truncated to an int. With quiz data
                // hidden the full height is used; otherwise half of it plus 200, so 600 gives 500.
                int height = (int)float.Parse(result);
                if (App.hideQuizData)
                {
                    questionsGraph.HeightRequest = height;
                    questionsGraphContainer.HeightRequest = height;
                }
                else
                {
                    questionsGraph.HeightRequest = (height / 2) + 200;
                    questionsGraphContainer.HeightRequest = (height / 2) + 200;
                }                
            }
            catch (Exception ex)
            {
                Dictionary<string, string> eventParams = new Dictionary<string, string> {
                    {"Exception", ex.Message},
                    {"Result", result.ToString()},
                };
                Utilities.LogEvent("Exception - Account setAccount", eventParams);
            }
        }

        /// <summary>
        /// Attaches every tap and button handler on the page. Each tab carries two tap recognizers:
        /// the shared one that resets all tabs, and its own that highlights it and shows its view.
        /// The inner account links, the purchase restore, the subscription change, account deletion
        /// and the details form are wired after that.
        /// </summary>
        void SetupInteractions()
        {
            TapGestureRecognizer linksTap = new TapGestureRecognizer();
            // Resets all four tabs and hides all four views; the recognizer belonging to the
            // tapped tab then highlights just that tab.
            linksTap.Tapped += (s, e) =>
            {
                hideAllContent();
            };

            summaryTab.GestureRecognizers.Add(linksTap);
            performanceTab.GestureRecognizers.Add(linksTap);
            progressTab.GestureRecognizers.Add(linksTap);
            accountTab.GestureRecognizers.Add(linksTap);

            TapGestureRecognizer summaryTap = new TapGestureRecognizer();
            summaryTap.Tapped += (s, e) =>
            {
                // Shows the summary view, gives the tab white text and icon on the primary colour,
                // and logs a view event. The other three tab taps below follow the same pattern
                // with their own view, icon and event name.
                summaryView.IsVisible = true;
                summaryTab.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                summaryText.TextColor = Color.White;
                summaryImage.Source = "summaryWhite.svg";

                Utilities.LogEvent("view_my_account_summary");
            };
            summaryTab.GestureRecognizers.Add(summaryTap);

            TapGestureRecognizer performanceTap = new TapGestureRecognizer();
            performanceTap.Tapped += (s, e) =>
            {
                performanceView.IsVisible = true;
                performanceTab.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                performanceText.TextColor = Color.White;
                performanceImage.Source = "categoryWhite.svg";

                Utilities.LogEvent("view_my_account_performance");
            };
            performanceTab.GestureRecognizers.Add(performanceTap);

            TapGestureRecognizer progressTap = new TapGestureRecognizer();
            progressTap.Tapped += (s, e) =>
            {
                progressView.IsVisible = true;
                progressTab.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                progressText.TextColor = Color.White;
                progressImage.Source = "progressWhite.svg";

                Utilities.LogEvent("view_my_account_progress");
            };
            progressTab.GestureRecognizers.Add(progressTap);

            TapGestureRecognizer accountTap = new TapGestureRecognizer();
            accountTap.Tapped += (s, e) =>
            {
                accountDetails.IsVisible = true;
                accountTab.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                accountText.TextColor = Color.White;
                accountImage.Source = "accountWhite.svg";

                Utilities.LogEvent("view_my_account_details");
            };
            accountTab.GestureRecognizers.Add(accountTap);

            TapGestureRecognizer linkAccountTap = new TapGestureRecognizer();
            // Two inner links switch the account tab between details and subscription. The chosen
            // link is fully opaque with a primary-coloured border; the other drops to 0.4 opacity
            // with a transparent border, and only the matching panel is visible.
            linkAccountTap.Tapped += (s, e) =>
            {
                linkAccountDetails.Opacity = 1;
                linkSubscription.Opacity = 0.4;

                borderAccountDetails.Color = (Color)Application.Current.Resources["primaryColour"];
                borderSubscription.Color = Color.Transparent;

                accountDetailsInner.IsVisible = true;
                subscriptionDetails.IsVisible = false;
            };
            linkAccountDetails.GestureRecognizers.Add(linkAccountTap);

            TapGestureRecognizer linkSubscriptionTap = new TapGestureRecognizer();
            linkSubscriptionTap.Tapped += (s, e) =>
            {
                linkAccountDetails.Opacity = 0.4;
                linkSubscription.Opacity = 1;

                borderSubscription.Color = (Color)Application.Current.Resources["primaryColour"];
                borderAccountDetails.Color = Color.Transparent;

                accountDetailsInner.IsVisible = false;
                subscriptionDetails.IsVisible = true;
            };
            linkSubscription.GestureRecognizers.Add(linkSubscriptionTap);

            // Gets the store receipt and posts it as updateSubscription, the same request the
            // registerAccount message sends. Here the overlay is raised straight away, with no
            // Utilities.IsOnline check before it.
            restorePurchase.Clicked += async (s, e) =>
            {
                MessagingCenter.Send<Page>(this, "ShowLoadingOverlay");

                string receipt = await PaymentHandling.GetReceipt();

                string userID = await SecureStorage.GetAsync("userID");
                string userEmail = await SecureStorage.GetAsync("userEmail");

                ServerResponse response = await Utilities.DoServerAction(new { serverAction = "updateSubscription", userID = userID, userEmail = userEmail, receipt = receipt, appVersion = AppInfo.VersionString, appDeviceType = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? "iOS" : "Android" });

                MessagingCenter.Send<Page>(this, "ClosePopups");

                PopupItem popupItem = new PopupItem
                {
                    title = "",
                    content = "",
                    buttons = new List<Button>(),
                };

                Button closeBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    CornerRadius = 0,
                    TextColor = Color.White,
                    Text = "Go back",
                };
                closeBtn.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send<Page>(this, "ClosePopups");
                };

                // The same three outcomes as the registerAccount handler; only success logs
                // restore_purchases.
                if (response != null)
                {
                    if (response.success)
                    {
                        popupItem.title = "Success!";
                        popupItem.content = "You have successfully restored your purchases.";

                        Utilities.SetupUser(response);

                        currentMembership.Text = await Utilities.IsSubscriber() ? "Premium" : "Basic";

                        closeBtn.Text = "Okay";
                        closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];

                        Utilities.LogEvent("restore_purchases");
                    }
                    else
                    {
                        popupItem.title = "Oops...";
                        popupItem.content = response.message;
                    }
                }
                else
                {
                    popupItem.title = "Oops...";
                    popupItem.content = "There was an error restoring your purchases, are you online?";
                }

                popupItem.buttons.Add(closeBtn);

                MessagingCenter.Send<Page, PopupItem>(this, "LaunchPopup", popupItem);
            };

            chooseNewMembership.Clicked += (s, e) =>
            {
                Navigation.PushAsync(new SelectSubscriptionPage(true));
            };

            // Deletion takes two steps: a confirmation popup offering Delete Account and Go back,
            // and only the delete button calls the server. The online check comes before even the
            // confirmation is shown.
            deleteAccount.Clicked += async (s, e) =>
            {
                if (!Utilities.IsOnline())
                {
                    Utilities.ShowOfflineMessage();
                    return;
                }

                PopupItem popupItem = new PopupItem
                {
                    title = "Delete Account?",
                    content = "Are you sure you want to delete your account? Please remember to cancel any subscriptions first.",
                    buttons = new List<Button>(),
                };

                Button goBackBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#CCCCCC"),
                    CornerRadius = 0,
                    TextColor = Color.Black,
                    Text = "Go back",
                };
                goBackBtn.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send<Page>(this, "ClosePopups");
                };

                Button deleteBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    CornerRadius = 0,
                    TextColor = Color.White,
                    Text = "Delete Account",
                };
                // Closes the confirmation, raises the loading overlay, then posts deleteAccount
                // with the stored ID and email.
                deleteBtn.Clicked += async (s2, e2) =>
                {
                    MessagingCenter.Send<Page>(this, "ClosePopups");

                    MessagingCenter.Send<Page>(this, "ShowLoadingOverlay");

                    string userID = await SecureStorage.GetAsync("userID");
                    string userEmail = await SecureStorage.GetAsync("userEmail");

                    ServerResponse response = await Utilities.DoServerAction(new { serverAction = "deleteAccount", userID = userID, userEmail = userEmail, appVersion = AppInfo.VersionString, appDeviceType = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? "iOS" : "Android" });

                    // A null response gets the error popup, whose button closes the overlay too.
                    if (response != null)
                    {
                        PopupItem responsePopup = new PopupItem
                        {
                            title = "Success!",
                            content = "Your account has been successfully deleted.",
                            buttons = new List<Button>(),
                        };

                        Button successCloseBtn = new Button
                        {
                            FontFamily = "Roboto-Medium",
                            FontSize = 18,
                            BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"],
                            CornerRadius = 0,
                            TextColor = Color.White,
                            Text = "Okay",
                        };

                        successCloseBtn.Clicked += (s3, e3) =>
                        {
                            MessagingCenter.Send<Page>(this, "ClosePopups");
                        };

                        // On success the local user data is cleared and UserLoggedOut is sent
                        // before the popup. The Okay button then gets a second handler that sends
                        // GotoPage for HomePage, with a new MenuPage(true) as the sender.
                        if (response.success)
                        {
                            Utilities.ClearUserData();
                            MessagingCenter.Send<Page>(this, "UserLoggedOut");

                            successCloseBtn.Clicked += (s4, e4) =>
                            {
                                MessagingCenter.Send(new MenuPage(true), "GotoPage", new AppPage { Title = "Home", PageType = typeof(HomePage) });
                            };

                            responsePopup.buttons.Add(successCloseBtn);
                            MessagingCenter.Send<Page, PopupItem>(this, "LaunchPopup", responsePopup);

                            Utilities.LogEvent("account_deleted");
                        }
                        else
                        {
                            // A refusal reuses the Okay button with only its ClosePopups handler
                            // and shows the server's message.
                            responsePopup.title = "Oops...";
                            responsePopup.content = response.message;
                            responsePopup.buttons.Add(successCloseBtn);

                            MessagingCenter.Send<Page, PopupItem>(this, "LaunchPopup", responsePopup);
                        }
                    }
                    else
                    {
                        // With no response at all, a plain error string goes out through
                        // LaunchErrorPopup instead of a PopupItem.
                        MessagingCenter.Send<Page, string>(this, "LaunchErrorPopup", "There was an error deleting your account, are you online?");
                    }
                };

                popupItem.buttons.Add(deleteBtn);
                popupItem.buttons.Add(goBackBtn);

                MessagingCenter.Send<Page, PopupItem>(this, "LaunchPopup", popupItem);
            };

            // Checks the email before any server call, showing one popup for an empty field and
            // another for a malformed one. A valid email sends every form field, both password
            // fields as entered, with the stored email identifying the account and the new one
            // passed as newEmail.
            submitUpdateDetails.Clicked += async (s, e) =>
            {
                if (!Utilities.IsOnline())
                {
                    Utilities.ShowOfflineMessage();
                    return;
                }

                PopupItem popupItem = new PopupItem
                {
                    title = "",
                    content = "",
                    buttons = new List<Button>(),
                };

                Button closeBtn = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#E73835"),
                    CornerRadius = 0,
                    TextColor = Color.White,
                    Text = "Go back",
                };
                closeBtn.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send<Page>(this, "ClosePopups");
                };

                string email = entryEmail.Text.Trim();

                if (email.Length > 0)
                {
                    bool isValidEmail = Utilities.IsValidEmail(email);

                    if (isValidEmail)
                    {
                        MessagingCenter.Send<Page>(this, "ShowLoadingOverlay");

                        string userID = await SecureStorage.GetAsync("userID");
                        string userEmail = await SecureStorage.GetAsync("userEmail");

                        ServerResponse result = await Utilities.DoServerAction(new { serverAction = "updateAccount", userID = userID, userEmail = userEmail, newEmail = email, firstName = entryFirstName.Text, lastName = entryLastName.Text, interests = entryInterests.Text, gradeJob = gradeJobPicker.SelectedItem, currentPassword = entryCurrentPassword.Text, newPassword = entryNewPassword.Text, appVersion = AppInfo.VersionString, appDeviceType = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? "iOS" : "Android" });

                        MessagingCenter.Send<Page>(this, "ClosePopups");

                        if (result != null)
                        {
                            if (result.success)
                            {
                                popupItem.title = "Success!";
                                popupItem.content = "You have successfully updated your details.";

                                // The stored email changes only after the server accepts the
                                // update, so later requests identify the account by the new
                                // address; this happens before SetupUser is given the reply.
                                await SecureStorage.SetAsync("userEmail", entryEmail.Text.Trim());

                                Utilities.SetupUser(result);

                                closeBtn.Text = "Okay";
                                closeBtn.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                                closeBtn.Clicked += (s2, e2) =>
                                {
                                    MessagingCenter.Send<Page>(this, "ClosePopups");
                                };

                                popupItem.buttons.Add(closeBtn);

                                Utilities.LogEvent("update_details");
                            }
                            else
                            {
                                popupItem.title = "Oops...";
                                popupItem.content = result.message;
                                popupItem.buttons.Add(closeBtn);
                            }
                        }
                        else
                        {
                            popupItem.title = "Oops...";
                            popupItem.content = "There was an error sending your form submission, are you online?";
                            popupItem.buttons.Add(closeBtn);
                        }                                                
                    }
                    else
                    {
                        popupItem.title = "Oops...";
                        popupItem.content = "The email you entered was invalid please correct it and try again.";
                        popupItem.buttons.Add(closeBtn);
                    }
                }
                else
                {
                    popupItem.title = "Oops...";
                    popupItem.content = "Please fill in your email address in order to update your details.";
                    popupItem.buttons.Add(closeBtn);
                }

                // Every path that gets past the online check ends here with one popup, whose close
                // button was added in its own branch.
                MessagingCenter.Send<Page, PopupItem>(this, "LaunchPopup", popupItem);
            };
        }

        /// <summary>
        /// Returns every tab to white, with #32323C text and its plain icon, and hides every
        /// content view. No view is visible again until a tab's own handler shows one.
        /// </summary>
        private void hideAllContent()
        {
            summaryTab.BackgroundColor = Color.White;
            progressTab.BackgroundColor = Color.White;
            performanceTab.BackgroundColor = Color.White;
            accountTab.BackgroundColor = Color.White;

            summaryText.TextColor = Color.FromHex("#32323C");
            progressText.TextColor = Color.FromHex("#32323C");
            performanceText.TextColor = Color.FromHex("#32323C");
            accountText.TextColor = Color.FromHex("#32323C");

            summaryImage.Source = "summary.svg";
            progressImage.Source = "progress.svg";
            performanceImage.Source = "category.svg";
            accountImage.Source = "account.svg";

            summaryView.IsVisible = false;
            progressView.IsVisible = false;
            performanceView.IsVisible = false;
            accountDetails.IsVisible = false;
        }

        /// <summary>
        /// Sets the page padding from the iOS safe-area insets and sizes mainContent to the screen
        /// height that is left, then passes the insets on through UpdateMenuDimensions.
        /// </summary>
        void SetHeights()
        {
            int minPadding = 25;
            int paddingOther = 10;

            var safeInsets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(this.On<Xamarin.Forms.PlatformConfiguration.iOS>());

            // A side with no inset gets 0, or 25 for the top; a side with an inset gets the inset
            // plus 10. A 44-unit top inset gives 54 and no top inset gives 25, while the bottom is
            // always 0.
            Padding = new Thickness(safeInsets.Left == 0 ? 0 : safeInsets.Left + paddingOther, safeInsets.Top == 0 ? minPadding : safeInsets.Top + paddingOther, safeInsets.Right == 0 ? 0 : safeInsets.Right + paddingOther, 0);

            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Pixel height divided by density gives device-independent units: 2436 / 3 = 812.
            double height = mainDisplayInfo.Height / mainDisplayInfo.Density;

            // Subtracts the nav bar and the top padding, so 812 − 60 − 54 = 698. The base is the
            // whole display height, not the height allocated to the page.
            mainContent.HeightRequest = height - navBar.Height - Padding.Top;

            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeInsets);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Recomputed whenever the SafeAreaInsets property changes. That adds a third trigger
            // besides the constructor call and the nav bar's SizeChanged.
            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }
        }

        /// <summary>
        /// Subscribes to UserLoggedOut only while the page is showing, paired with the unsubscribe
        /// in OnDisappearing. If no user is logged in, it leaves the page straight away.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<Page>(this, "UserLoggedOut", (sender) =>
            {
                Navigation.PopAsync();
            });

            if (!await Utilities.IsLoggedIn())
            {
                await Navigation.PopAsync();
            }

            // Matches the inner links' starting state, with account details selected and the
            // subscription link dimmed.
            linkSubscription.Opacity = 0.4;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Only this subscription is dropped; the interestsSelected and registerAccount
            // subscriptions made in the constructor stay with the page object.
            MessagingCenter.Unsubscribe<Page>(this, "UserLoggedOut");
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            // this is to stop bugs where the width can be returned multiple times...
            if (_width != width)
            {
                _width = width;

                // Only the tab links are re-arranged here; the topic grids keep the columns chosen
                // when they were built.
                SetLinks();
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
