/*
 * Picks the start page from stored preferences and wires app-wide MessagingCenter handlers, so any
 * page can open popups, the menu, the guide or another page without holding a reference to the
 * app. LoadContents loads the bundled JSON content, quizzes and quiz builder data into the
 * database and extracts the bundled image zip into the documents folder, reporting fractional
 * progress as it goes. PushAsync routes navigation through the shared pagePushing flag, which
 * keeps two pushes from overlapping. The login check runs again whenever connectivity returns and
 * on resume, and subscriber checks in Utilities gate the banner and interstitial ad decisions.
 */
using MagicGradients;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Threading.Tasks;
using GalviZa.DB;
using GalviZa.Elements;
using GalviZa.Interfaces;
using GalviZa.Objects;
using GalviZa.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using GalviZa.Helpers;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using Newtonsoft.Json;

namespace GalviZa
{
	public partial class App : Application
	{
        /// <summary>
        /// Compared with the stored "contents_version" both when the start page is chosen and in
        /// LoadContents; raising it makes the next launch open PrepareApp and reimport everything.
        /// </summary>
        static int contentVersion = 40;

        public static bool simpleApp = false;
        public static bool separateQuizzes = true;
        public static List<int> ignorePosts = new List<int>() { 16035 };
        public static string appDomain = "studyapp.example";
        public static bool has3Dbody = true;
        public static bool hideQuizData = false;
        /// <summary>
        /// Set by PushAsync while a push is in flight; any PushAsync call made during that time is
        /// dropped and returns false.
        /// </summary>
        public static bool pagePushing = false;
        /// <summary>
        /// Guide step counter: ContinueGuide moves it from 0 to 1 to 2, and CloseGuide only pops
        /// back to root once it has reached at least 1.
        /// </summary>
        public static int guidePage = 0;
        /// <summary>
        /// Read by guide step 1; when it is null, the guide falls back to the first content found
        /// by searching "head".
        /// </summary>
        public static ContentItem firstSubject;
        public static string receipt = "";

        /// <summary>
        /// Null means the ad check has not finished yet.
        /// </summary>
        public static bool? showNativeBanner;

        /// <summary>
        /// Queries Utilities only while the value is still null, and the answer arrives
        /// asynchronously; anyone reading before it lands gets GetShowNativeBanner's default.
        /// </summary>
        public static async void SetShowNativeBanner()
        {
            if (showNativeBanner == null)
            {
                bool show = await Utilities.ShouldShowNativeAd();
                showNativeBanner = show;
            }
        }

        public static bool GetShowNativeBanner()
        {
            // Until the check completes, the banner is treated as shown.
            if (showNativeBanner == null)
            {
                return true;
            }
            else
            {
                return (bool)showNativeBanner;
            }
        }

        /// <summary>
        /// Created lazily on the first read of Database and then shared by all callers.
        /// </summary>
        static TMDatabase database;
        public static TMDatabase Database
        {
            get
            {
                if (database == null)
                {
                    database = new TMDatabase();
                }
                return database;
            }
        }

        public App()
		{
            InitializeComponent();

            // Both calls are async void, so the constructor carries on without waiting for them to
            // finish.
            CheckOldLogin();
            SetShowNativeBanner();

            RadialGradient r = new RadialGradient();

            DefaultAnimationExtension d = new DefaultAnimationExtension();
            // The content version check comes first. A stale or missing import always goes to
            // PrepareApp, even on first run. Next, a missing "first_time_loaded_2" flag goes to
            // SetupPage, and only after that is HomePage used.
            if (Preferences.Get("contents_version", 0) != contentVersion)
            {
                MainPage = new NavigationPage(new PrepareApp());
            }
            else if (Preferences.Get("first_time_loaded_2", "no") == "no")
            {
                MainPage = new NavigationPage(new SetupPage());
            }
            else
            {
                MainPage = new NavigationPage(new HomePage());
            }

            // When "purchasing" is "yes", MaybeGotoSignUp may replace the start page chosen above
            // with the sign-up page.
            if (Preferences.Get("purchasing", "no") == "yes")
            {
                MaybeGotoSignUp();
            }

            Utilities.CheckUserLoggedIn();//check the user is logged in
            //watch for connection going and coming back so we can try the login then
            Connectivity.ConnectivityChanged += (s, e) => {
                if (Connectivity.NetworkAccess != NetworkAccess.None)
                {
                    Utilities.CheckUserLoggedIn();
                }
            };

            SetupGlobalEvents();
            Utilities.LogEvent("app_opened");
        }

        /// <summary>
        /// Shows a non-ad loading overlay and fetches the purchases JSON. A non-empty list replaces
        /// MainPage with the sign-up page. An empty list such as "[]" resets "purchasing" to "no".
        /// An empty string leaves the flag as it is. All popups are popped at the end.
        /// </summary>
        public async void MaybeGotoSignUp()
        {
            // Not awaited, so the purchase query starts while the overlay is still opening.
            MainPage.Navigation.PushPopupAsync(new LoadingOverlay(false));
            string purchases = await PaymentHandling.GetPurchases();
            if (purchases.Length > 0)
            {
                List<object> gotPurchases = JsonConvert.DeserializeObject<List<object>>(purchases);
                if (gotPurchases.Count > 0)
                {
                    // Replacing MainPage discards the current navigation stack; the final popup
                    // pop then goes through the new page's Navigation.
                    MainPage = new NavigationPage(new SignUpSignInPage(Utilities.SignUpType.SignUp, true));
                }
                else
                {
                    Preferences.Set("purchasing", "no");
                }
            }

            MainPage.Navigation.PopAllPopupAsync(true);
        }

        /// <summary>
        /// Reads the bundled content.json and collects each distinct Body3d name, then drops names
        /// that the platform does not list or that are already downloaded, and downloads the rest
        /// in one call. Example: Body3d values A, A, B, with the platform listing A, B and C and A
        /// already downloaded, give a download of [B]. Offline, nothing happens.
        /// </summary>
        public void DownloadModels()
        {
            var assembly = GetType().GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("GalviZa.Resources.Content.content.json");
            List<ContentItem> contents;
            List<string> modelsToDL = new List<string>();
            using (var reader = new StreamReader(stream))
            {
                contents = JsonConvert.DeserializeObject<List<ContentItem>>(reader.ReadToEnd());
            }
            foreach (ContentItem content in contents)
            {
                if (!modelsToDL.Contains(content.Body3d))
                {
                    modelsToDL.Add(content.Body3d);
                }
            }

            if (Utilities.IsOnline())
            {
                string[] allModels = DependencyService.Get<IFunctions>().GetModels();

                List<string> modelsToRemove = new List<string>();

                foreach (string toDL in modelsToDL)
                {
                    // Names are removed in a second loop because removing from modelsToDL while
                    // enumerating it would throw.
                    if (Array.IndexOf(allModels, toDL) == -1 || DependencyService.Get<IFunctions>().IsModelDownloaded(toDL))
                    {
                        modelsToRemove.Add(toDL);
                    }
                }

                foreach (string toRemove in modelsToRemove)
                {
                    modelsToDL.Remove(toRemove);
                }

                if (modelsToDL.Count > 0)
                {
                    DependencyService.Get<IFunctions>().DownloadModels(modelsToDL.ToArray());
                }
            }
        }

        /// <summary>
        /// Returns true after its push completes, or false at once if another PushAsync push is
        /// still pending.
        /// </summary>
        public static async Task<bool> PushAsync(Page page, bool animate = true)
        {
            if (!pagePushing)
            {
                pagePushing = true;
                await Current.MainPage.Navigation.PushAsync(page, animate);
                pagePushing = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs once, guarded by the "gotOldFavs" key. Each favourite id from the platform IGetData
        /// is parsed as an int and added. The key is set only after all adds finish, so an
        /// interrupted import repeats on the next launch.
        /// </summary>
        private async void CheckOldLogin()
        {
            if (!Preferences.ContainsKey("gotOldFavs"))
            {
                string[] oldFavs = DependencyService.Get<IGetData>().GetFavs();
                foreach (string fav in oldFavs)
                {
                    await Utilities.AddFavourite(int.Parse(fav));
                }

                Preferences.Set("gotOldFavs", true);
            }
        }

        /// <summary>
        /// Subscribers never get an interstitial. Otherwise, when Utilities agrees, this broadcasts
        /// ShowAdLoadingScreen (which pushes the ad overlay) and starts loading the ad before
        /// returning true.
        /// </summary>
        public static async Task<bool> ShouldShowInterstitial()
        {
            if (await Utilities.IsSubscriber())
            {
                return false;
            }

            if (await Utilities.ShouldShowInterstitial())
            {
                MessagingCenter.Send(new object(), "ShowAdLoadingScreen");
                DependencyService.Get<IInterstitialAdService>().LoadAd();
                return true;
            }

            return false;
        }

        void SetupGlobalEvents()
        {
            // Each subscription is registered with App as subscriber and stays for the app's
            // lifetime; the constructor calls this method once.
            MessagingCenter.Subscribe<object>(this, "ShowAdLoadingScreen", async (object sender) =>
            {
                await MainPage.Navigation.PushPopupAsync(new LoadingOverlay(true));
            });

            MessagingCenter.Subscribe<object>(this, "HideAdLoadingScreen", async (object sender) =>
            {
                // Pops only the topmost popup, which is expected to be the overlay pushed by
                // ShowAdLoadingScreen.
                await MainPage.Navigation.PopPopupAsync(false);
            });

            MessagingCenter.Subscribe<Page>(this, "ShowLoadingOverlay", async (Page sender) =>
            {
                await MainPage.Navigation.PushPopupAsync(new LoadingOverlay(false));
            });

            // Builds an "Oops..." popup with a single red "Go back" button. Clicking it sends
            // ClosePopups from the originating page, and that handler pops every popup.
            MessagingCenter.Subscribe<Page, string>(this, "LaunchErrorPopup", async (Page sender, string content) =>
            {
                PopupItem popup = new PopupItem() {
                    title = "Oops...",
                    content = content,
                    buttons = new List<Button>()
                };

                Button b = new Button
                {
                    FontFamily = "Roboto-Medium",
                    FontSize = 18,
                    CornerRadius = 0,
                    BackgroundColor = Color.FromHex("#E73835"),
                    TextColor = Color.White,
                    Text = "Go back",
                };

                b.Clicked += (s2, e2) =>
                {
                    MessagingCenter.Send(sender, "ClosePopups");
                };

                popup.buttons.Add(b);

                await MainPage.Navigation.PushPopupAsync(new GalviZa.Elements.Popup(popup, true));
            });

            MessagingCenter.Subscribe<Page, PopupItem>(this, "LaunchPopup", async (Page sender, PopupItem popup) =>
            {
                await MainPage.Navigation.PushPopupAsync(new GalviZa.Elements.Popup(popup, true));
            });

            MessagingCenter.Subscribe<Page, GuidePopup>(this, "LaunchGuide", async (Page sender, GuidePopup popup) =>
            {
                await MainPage.Navigation.PushPopupAsync(popup);
            });

            MessagingCenter.Subscribe<Page, string>(this, "LaunchImagePopup", async (Page sender, string src) =>
            {
                await MainPage.Navigation.PushPopupAsync(new GalviZa.Elements.ImagePopup(src));
            });

            // HideMenu pops every open popup, not only the menu.
            MessagingCenter.Subscribe<Page>(this, "ClosePopups", async (Page sender) =>
            {
                await HideMenu();
            });

            // Step 0 opens the Subjects list. Step 1 opens a TabPage for firstSubject, or for the
            // first "head" search result, and when none exists it closes the guide and returns to
            // root. Steps 2 and later do nothing.
            MessagingCenter.Subscribe<Page>(this, "ContinueGuide", async (Page s) =>
            {
                switch (guidePage) {
                    case 0:
                        // The step is advanced before the push, so a push that PushAsync drops
                        // still counts as taken.
                        guidePage++;
                        await PushAsync(new SelectionPage("Subjects", 0));
                        break;
                    case 1:
                        guidePage++;
                        if (firstSubject != null)
                        {
                            await PushAsync(new TabPage(firstSubject));
                        }
                        else
                        {
                            List<ContentItem> contents = await Database.GetContentsBySearch("head");
                            if (contents.Count > 0)
                            {
                                await PushAsync(new TabPage(contents[0]));
                            }
                            else
                            {
                                // A new Page is used as the sender because the CloseGuide
                                // subscription is typed to Page. guidePage is already 2 here, so
                                // that handler also pops to root, and the count check below avoids
                                // popping a stack that is already at root.
                                MessagingCenter.Send(new Page(), "CloseGuide");
                                if (MainPage.Navigation.NavigationStack.Count > 1)
                                {
                                    await MainPage.Navigation.PopToRootAsync();
                                }
                            }
                        }
                        break;
                }
            });

            MessagingCenter.Subscribe<Page>(this, "CloseGuide", async (Page s) =>
            {
                // Records the guide as seen. Pages pushed by the guide are popped only after it
                // has advanced at least one step.
                Preferences.Set("seen_guide", "yes");
                if (guidePage >= 1 && MainPage.Navigation.NavigationStack.Count > 1)
                {
                    await MainPage.Navigation.PopToRootAsync();
                }
            });

            MessagingCenter.Subscribe<Page, Utilities.SignUpType>(this, "PopupGotoSignIn", async (Page sender, Utilities.SignUpType signupType) =>
            {
                // HideMenu is not awaited, so the push below can begin while popups are still
                // closing. SignIn opens the sign-in page; any other type opens subscription
                // selection.
                HideMenu();
                MessagingCenter.Send(sender, "DenyPopupClosed");
                if (signupType == Utilities.SignUpType.SignIn)
                {
                    await PushAsync(new SignUpSignInPage(Utilities.SignUpType.SignIn, false));
                }
                else
                {
                    await PushAsync(new SelectSubscriptionPage(false));
                }
            });

            MessagingCenter.Subscribe<Page, string>(this, "ShowDeniedPopup", async (Page sender, string content) =>
            {
                PremiumPopup popup = new PremiumPopup(content);
                await MainPage.Navigation.PushPopupAsync(popup);
            });

            // Dispatches on AppPage.PageType, and page types not handled here are ignored. For
            // SelectionPage, an int Param above 0 opens that category and -1 opens Favourites,
            // while 0 or any other negative opens Subjects; for example, -5 opens Subjects. A
            // string Param opens search page -2.
            MessagingCenter.Subscribe<MenuPage, AppPage>(this, "GotoPage", async (MenuPage sender, AppPage page) =>
            {
                HideMenu();
                if (page.PageType == typeof(HomePage))
                {
                    if (MainPage.Navigation.NavigationStack.Count > 1)
                    {
                        await MainPage.Navigation.PopToRootAsync();
                    }
                }
                else if (page.PageType == typeof(SelectionPage))
                {
                    if (page.Param is int)
                    {
                        int categoryId = (int)page.Param;
                        if (categoryId > 0)
                        {
                            await PushAsync(new SelectionPage(page.Title, categoryId));
                        }
                        else if (categoryId == -1)
                        {
                            await PushAsync(new SelectionPage("Favourites", -1));
                        }
                        else
                        {
                            await PushAsync(new SelectionPage("Subjects", 0));
                        }
                    }
                    else if (page.Param is string)
                    {
                        SelectionPage searchPage = new SelectionPage("Search results", -2);
                        await PushAsync(searchPage);
                        // The query is applied only after the push has completed.
                        searchPage.SetSearch((string)page.Param);
                    }
                }
                else if (page.PageType == typeof(ContactPage))
                {
                    await PushAsync(new ContactPage());
                }
                else if (page.PageType == typeof(OtherApps))
                {
                    await PushAsync(new OtherApps());
                }
                else if (page.PageType == typeof(SettingsPage))
                {
                    await PushAsync(new SettingsPage());
                }
                else if (page.PageType == typeof(SignUpSignInPage))
                {
                    // Expects Param to be a SignUpType; the cast throws for anything else.
                    await PushAsync(new SignUpSignInPage((Utilities.SignUpType)page.Param, false));
                }
                else if (page.PageType == typeof(MyAccountPage)) {
                    await PushAsync(new MyAccountPage());
                }
                else if (page.PageType == typeof(QuickQuizPage))
                {
                    await PushAsync(new QuickQuizPage());
                }
                else if (page.PageType == typeof(SelectSubscriptionPage))
                {
                    await PushAsync(new SelectSubscriptionPage(false));
                }
            });

            MessagingCenter.Subscribe<NavBar>(this, "OpenMenu", (NavBar sender) =>
            {
                ShowMenu();
            });

            MessagingCenter.Subscribe<MenuPage>(this, "CloseMenu", (MenuPage sender) =>
            {
                HideMenu();
            });

            // Only the full app downloads 3D models, starting when "hkServicesReady" arrives.
            if (!simpleApp)
            {
                MessagingCenter.Subscribe<Page>(this, "hkServicesReady", (Page sender) =>
                {
                    DownloadModels();
                });
            }
        }

        /// <summary>
        /// True for the type itself or any subclass, since IsSubclassOf alone excludes equal types.
        /// Example: (Page, ContentPage) and (Page, Page) are both true. Implemented interfaces do
        /// not count.
        /// </summary>
        public bool IsSameOrSubclass(Type potentialBase, Type potentialDescendant)
        {
            return potentialDescendant.IsSubclassOf(potentialBase)
                   || potentialDescendant == potentialBase;
        }

        /// <summary>
        /// Works only when the stored version differs. It clears four tables and reloads them from
        /// embedded resources, then extracts the images. After every saved item or image it sends
        /// Progress as currentCount/allCount. Example: 100 content items, 50 quizzes, 10 builder
        /// quizzes, 5 categories and 35 images make allCount 200, so progress reads 0.75 after the
        /// last category. The version is stored last, so an interrupted load runs again on the next
        /// launch.
        /// </summary>
        public static async void LoadContents(Page sender)
        {
            if (Preferences.Get("contents_version", 0) != contentVersion)
            {
                await Database.ClearQuizzes();
                await Database.ClearContent();
                await Database.ClearQuizBuilderCats();
                await Database.ClearQuizBuilderQuizzes();
                var assembly = sender.GetType().GetTypeInfo().Assembly;
                // Used only as the Page sender of the Progress messages.
                Page tempPage = new Page();
                Stream stream = assembly.GetManifestResourceStream("GalviZa.Resources.Content.content.json");
                List<ContentItem> contents;

                using (var reader = new StreamReader(stream))
                {
                    contents = JsonConvert.DeserializeObject<List<ContentItem>>(reader.ReadToEnd());
                }

                Stream questionsStream = assembly.GetManifestResourceStream("GalviZa.Resources.Content.quizzes.json");
                List<QuizItem> quizzes;
                using (var reader = new StreamReader(questionsStream))
                {
                    quizzes = JsonConvert.DeserializeObject<List<QuizItem>>(reader.ReadToEnd());
                }

                Stream builderQuizzesStream = assembly.GetManifestResourceStream("GalviZa.Resources.Content.quizBuilder.json");
                List<QuizBuilderItem> quizBuilderQuizzes;
                using (var reader = new StreamReader(builderQuizzesStream))
                {
                    quizBuilderQuizzes = JsonConvert.DeserializeObject<List<QuizBuilderItem>>(reader.ReadToEnd());
                }

                Stream builderCatsStream = assembly.GetManifestResourceStream("GalviZa.Resources.Content.quizBuilderCats.json");
                List<QuizBuilderCat> quizBuilderCats;
                using (var reader = new StreamReader(builderCatsStream))
                {
                    quizBuilderCats = JsonConvert.DeserializeObject<List<QuizBuilderCat>>(reader.ReadToEnd());
                }

                // The zip is opened once here only to count files, and directory entries are
                // skipped, so the total matches the extraction pass.
                int imagesCount = 0;
                using (Stream imagesZipStream = assembly.GetManifestResourceStream("GalviZa.Resources.Content.images.zip"))
                {
                    using (ZipFile zipFile = new ZipFile(imagesZipStream))
                    {
                        foreach (ZipEntry zipEntry in zipFile)
                        {
                            if (zipEntry.IsFile)
                            {
                                imagesCount++;
                            }
                        }
                    }
                }

                // If every source is empty, allCount is 0, but then no loop runs and no Progress
                // is sent.
                int allCount = contents.Count + quizzes.Count + quizBuilderQuizzes.Count + quizBuilderCats.Count + imagesCount;
                int currentCount = 0;
                foreach (ContentItem item in contents) {
                    currentCount++;
                    await Database.SaveItemAsync(item);
                    MessagingCenter.Send(tempPage, "Progress", new ProgressItem() { progress = (1.0 / allCount) * currentCount, type = "Content" });
                }

                foreach (QuizItem item in quizzes) {
                    currentCount++;
                    await Database.SaveItemAsync(item);
                    MessagingCenter.Send(tempPage, "Progress", new ProgressItem() { progress = (1.0 / allCount) * currentCount, type = "Quizzes" });
                }

                foreach (QuizBuilderItem item in quizBuilderQuizzes)
                {
                    currentCount++;
                    await Database.SaveQuizBuilderItemAsync(item);
                    MessagingCenter.Send(tempPage, "Progress", new ProgressItem() { progress = (1.0 / allCount) * currentCount, type = "Quizzes" });
                }

                foreach (QuizBuilderCat item in quizBuilderCats)
                {
                    currentCount++;
                    await Database.SaveQuizBuilderCatAsync(item);
                    MessagingCenter.Send(tempPage, "Progress", new ProgressItem() { progress = (1.0 / allCount) * currentCount, type = "Quizzes" });
                }

                // Extraction runs on a background thread; each progress message is marshalled back
                // to the main thread.
                await Task.Run(() => {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    using (Stream imagesStream = assembly.GetManifestResourceStream("GalviZa.Resources.Content.images.zip"))
                    {
                        using (ZipFile zipFile = new ZipFile(imagesStream))
                        {
                            foreach (ZipEntry zipEntry in zipFile)
                            {
                                if (zipEntry.IsFile)
                                {
                                    // Counted as the total was: files only.
                                    currentCount++;
                                    string entryFileName = zipEntry.Name;

                                    byte[] buffer = new byte[4096];

                                    // Entry paths are kept relative to the documents folder, and
                                    // their subfolders are created before the file is written.
                                    string fullZipToPath = Path.Combine(root, entryFileName);
                                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                                    if (directoryName.Length > 0)
                                        Directory.CreateDirectory(directoryName);

                                    // Unzip file in buffered chunks.
                                    // The "using" will close the stream even if an exception occurs.
                                    using (Stream zipStream = zipFile.GetInputStream(zipEntry))
                                    {
                                        using (Stream fsOutput = File.Create(fullZipToPath))
                                        {
                                            StreamUtils.Copy(zipStream, fsOutput, buffer);
                                        }
                                    }
                                    // currentCount is captured by the closure and read when the
                                    // callback runs, so the reported progress can already include
                                    // later files.
                                    Device.BeginInvokeOnMainThread(() => {
                                        MessagingCenter.Send(tempPage, "Progress", new ProgressItem() { progress = (1.0 / allCount) * currentCount, type = "Images" });
                                    });
                                }
                            }
                        }
                    }
                });

                // Resets the article-of-the-day index to 0 after a reload.
                Preferences.Set("articleOfTheDay", 0);
                Preferences.Set("contents_version", contentVersion);
                MessagingCenter.Send(sender, "ContentLoaded");
            }
        }

        private void ShowMenu()
        {
            MainPage.Navigation.PushPopupAsync(new MenuPage(true));
        }

        /// <summary>
        /// Pops all popups when any is open, and always returns true.
        /// </summary>
        private async Task<bool> HideMenu()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await MainPage.Navigation.PopAllPopupAsync(true);
            }
            return true;
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnSleep()
        {
            base.OnSleep();
        }

        protected override void OnResume()
        {
            // Broadcasts "Resuming" first, then runs the login check again when any network is
            // available.
            MessagingCenter.Send(this, "Resuming");
            if (Connectivity.NetworkAccess != NetworkAccess.None)
            {
                Utilities.CheckUserLoggedIn();
            }

            base.OnResume();
        }
    }
}
