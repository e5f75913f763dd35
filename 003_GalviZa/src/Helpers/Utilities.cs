using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GalviZa.Interfaces;
using GalviZa.Objects;
using Newtonsoft.Json;
using Plugin.StoreReview;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalviZa.Helpers
{
    /// <summary>
    /// The app's own rules: the signed-in user and their progress, calls to the web service, the
    /// ad and review decisions, and small text and layout helpers.
    /// </summary>
    public static class Utilities
    {
        public enum SignUpType
        {
            SignIn,
            SignUp,
            ForgotPassword
        }

        /// <summary>
        /// The user's state as SetupUser receives it from the server, kept in Preferences; the ID
        /// and email are in SecureStorage. ClearUserData removes all of them.
        /// </summary>
        static readonly string[] userKeys = { "userType", "userRank", "userInfo", "institution", "averagePerformances", "userFavourites", "readArticles", "questionsAnswered" };

        static readonly HttpClient client = new HttpClient();
        static readonly Random random = new Random();

        /// <summary>
        /// One sync at a time, so the server always ends with the latest lists.
        /// </summary>
        static readonly SemaphoreSlim syncLock = new SemaphoreSlim(1, 1);

        public static void LogEvent(string eventId)
        {
            DependencyService.Get<IFirebaseAnalyticsService>().LogEvent(eventId);
        }

        public static void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            DependencyService.Get<IFirebaseAnalyticsService>().LogEvent(eventId, parameters);
        }

        public static bool IsOnline()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        public static void ShowOfflineMessage()
        {
            Page tempPage = new Page();
            Button closeBtn = new Button
            {
                FontFamily = "Roboto-Medium",
                FontSize = 18,
                BackgroundColor = Color.FromHex("#E73835"),
                TextColor = Color.White,
                Text = "Go back",
                CornerRadius = 0
            };
            closeBtn.Clicked += (s, e) =>
            {
                MessagingCenter.Send(tempPage, "ClosePopups");
            };

            MessagingCenter.Send(tempPage, "LaunchPopup", new PopupItem
            {
                title = "You're offline",
                content = "Please connect to the internet and try again.",
                buttons = new List<Button> { closeBtn }
            });
        }

        /// <summary>
        /// Posts data as JSON to the web service: GALVIZA_ENDPOINT when set, else the app's
        /// domain. Null when the call fails, whatever the reason.
        /// </summary>
        public static async Task<ServerResponse> DoServerAction(object data)
        {
            try
            {
                string endpoint = Environment.GetEnvironmentVariable("GALVIZA_ENDPOINT");
                if (string.IsNullOrEmpty(endpoint))
                {
                    endpoint = "https://" + App.appDomain + "/app-endpoint.php";
                }

                HttpResponseMessage response = await client.PostAsync(endpoint, new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"));
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<ServerResponse>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps what the server said of the user; fields it left out keep their stored value.
        /// Lists kept on this device before are joined to the server's ones, which are then
        /// synced if this device had more.
        /// </summary>
        public static void SetupUser(ServerResponse user)
        {
            KeepValue("userType", user.userType);
            KeepValue("userRank", user.userRank);
            KeepValue("userInfo", user.userInfo);
            KeepValue("institution", user.institution);
            KeepValue("averagePerformances", user.averagePerformances);

            bool hadMore = JoinList<int>("userFavourites", user.userFavourites, f => f);
            hadMore |= JoinList<int>("readArticles", user.readArticles, r => r);
            hadMore |= JoinList<UserAnswered>("questionsAnswered", user.questionsAnswered, a => a.ID);

            DependencyService.Get<IFirebaseAnalyticsService>().SetUserId(user.userID.ToString(), Preferences.Get("userType", ""), Preferences.Get("institution", ""));

            if (hadMore)
            {
                SyncUserData();
            }
        }

        public static async Task<bool> IsLoggedIn()
        {
            return !string.IsNullOrEmpty(await SecureStorage.GetAsync("userID"));
        }

        /// <summary>
        /// Refreshes a logged-in user from the server when online. An account the server no
        /// longer knows is logged out here; a failed call changes nothing.
        /// </summary>
        public static async Task CheckUserLoggedIn()
        {
            if (await IsLoggedIn() && IsOnline())
            {
                ServerResponse response = await DoServerAction(new { serverAction = "getUserDetails", userID = await SecureStorage.GetAsync("userID"), userEmail = await SecureStorage.GetAsync("userEmail") });
                if (response != null)
                {
                    if (response.success)
                    {
                        SetupUser(response);
                    }
                    else
                    {
                        ClearUserData();
                    }
                }
            }
        }

        public static void ClearUserData()
        {
            SecureStorage.Remove("userID");
            SecureStorage.Remove("userEmail");
            foreach (string key in userKeys)
            {
                Preferences.Remove(key);
            }
        }

        /// <summary>
        /// The user's details; empty when the server has sent none.
        /// </summary>
        public static Task<UserInfo> GetUserInfo()
        {
            string info = Preferences.Get("userInfo", "");
            return Task.FromResult(info.Length > 0 ? JsonConvert.DeserializeObject<UserInfo>(info) : new UserInfo());
        }

        public static Task<string> GetUserEmail()
        {
            return SecureStorage.GetAsync("userEmail");
        }

        public static Task<string> GetUserRank()
        {
            return Task.FromResult(Preferences.Get("userRank", ""));
        }

        /// <summary>
        /// Premium only when the server said so of the logged-in user.
        /// </summary>
        public static async Task<bool> IsSubscriber()
        {
            return await IsLoggedIn() && Preferences.Get("userType", "") == "premium";
        }

        public static bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// Keeps letters, digits and underscores, as analytics event names allow.
        /// </summary>
        public static string CleanString(string text)
        {
            return Regex.Replace(text, "[^A-Za-z0-9_]", "");
        }

        public static string ReplaceBRwithNewline(string text)
        {
            return Regex.Replace(text, @"<br\s*/?>", Environment.NewLine, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The element's "top" or "left" on the page, adding up its parents' positions.
        /// </summary>
        public static double GetPosition(VisualElement element, string side)
        {
            double position = 0;
            while (element != null)
            {
                position += side == "top" ? element.Y : element.X;
                element = element.Parent as VisualElement;
            }
            return position;
        }

        public static void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        public static Task AddFavourite(int id)
        {
            List<int> favourites = GetList<int>("userFavourites");
            if (!favourites.Contains(id))
            {
                favourites.Add(id);
                Preferences.Set("userFavourites", JsonConvert.SerializeObject(favourites));
            }
            return SyncUserData();
        }

        public static Task RemoveFavourite(int id)
        {
            List<int> favourites = GetList<int>("userFavourites");
            favourites.Remove(id);
            Preferences.Set("userFavourites", JsonConvert.SerializeObject(favourites));
            return SyncUserData();
        }

        public static Task<List<int>> GetFavourites()
        {
            return Task.FromResult(GetList<int>("userFavourites"));
        }

        public static Task ArticleRead(int id)
        {
            List<int> read = GetList<int>("readArticles");
            if (read.Contains(id))
            {
                return Task.CompletedTask;
            }
            read.Add(id);
            Preferences.Set("readArticles", JsonConvert.SerializeObject(read));
            return SyncUserData();
        }

        public static Task<List<int>> GetUserRead()
        {
            return Task.FromResult(GetList<int>("readArticles"));
        }

        /// <summary>
        /// One record per question: a new answer replaces the earlier one.
        /// </summary>
        public static Task QuizAnswered(int id, int answer, bool correct)
        {
            List<UserAnswered> answered = GetList<UserAnswered>("questionsAnswered");
            answered.RemoveAll(a => a.ID == id);
            answered.Add(new UserAnswered { ID = id, answer = answer, correct = correct });
            Preferences.Set("questionsAnswered", JsonConvert.SerializeObject(answered));
            return SyncUserData();
        }

        public static Task<List<UserAnswered>> GetUserAnswered()
        {
            return Task.FromResult(GetList<UserAnswered>("questionsAnswered"));
        }

        /// <summary>
        /// Other users' totals per question bank category, summed from the per-question totals
        /// the server sends. Categories nobody has answered are left out.
        /// </summary>
        public static async Task<List<QuizAverage>> GetQuizAverages()
        {
            List<QuizAverage> questionAverages = GetList<QuizAverage>("averagePerformances");
            List<QuizAverage> averages = new List<QuizAverage>();
            foreach (QuizBuilderCat cat in await App.Database.GetQuizBuilderCatItems())
            {
                List<int> questionIds = (await App.Database.GetQuizByCat(new List<int> { cat.ID })).Select(q => q.ID).ToList();
                List<QuizAverage> catAverages = questionAverages.Where(a => questionIds.Contains(a.ID)).ToList();
                if (catAverages.Sum(a => a.total) > 0)
                {
                    averages.Add(new QuizAverage { ID = cat.ID, total = catAverages.Sum(a => a.total), correct = catAverages.Sum(a => a.correct) });
                }
            }
            return averages;
        }

        /// <summary>
        /// Non-subscribers get the native banner.
        /// </summary>
        public static async Task<bool> ShouldShowNativeAd()
        {
            return !await IsSubscriber();
        }

        /// <summary>
        /// Every fifth page a non-subscriber opens from a list while online shows a full-screen ad.
        /// </summary>
        public static async Task<bool> ShouldShowInterstitial()
        {
            if (await IsSubscriber() || !IsOnline())
            {
                return false;
            }

            int opens = Preferences.Get("articleOpens", 0) + 1;
            Preferences.Set("articleOpens", opens);
            return opens % 5 == 0;
        }

        /// <summary>
        /// Asks for a store review once, when the tenth article is opened.
        /// </summary>
        public static void ShowStoreReview()
        {
            int views = Preferences.Get("reviewViews", 0) + 1;
            Preferences.Set("reviewViews", views);
            if (views == 10)
            {
                CrossStoreReview.Current.RequestReview(false);
            }
        }

        static void KeepValue(string key, string value)
        {
            if (value != null)
            {
                Preferences.Set(key, value);
            }
        }

        static List<T> GetList<T>(string key)
        {
            string json = Preferences.Get(key, "");
            return json.Length > 0 ? JsonConvert.DeserializeObject<List<T>>(json) : new List<T>();
        }

        /// <summary>
        /// Stores the server's list with the local items it lacks added; true when there were
        /// any. A list the server left out (null) stays as it is.
        /// </summary>
        static bool JoinList<T>(string key, string serverJson, Func<T, int> id)
        {
            if (serverJson == null)
            {
                return false;
            }

            List<T> joined = serverJson.Length > 0 ? JsonConvert.DeserializeObject<List<T>>(serverJson) : new List<T>();
            List<T> localOnly = GetList<T>(key).Where(l => !joined.Any(s => id(s) == id(l))).ToList();
            joined.AddRange(localOnly);
            Preferences.Set(key, JsonConvert.SerializeObject(joined));
            return localOnly.Count > 0;
        }

        /// <summary>
        /// Sends the favourites, read articles and answered questions of a logged-in user to the
        /// server ("syncUserData"), which keeps them in place of its own. Offline or logged out it
        /// does nothing; the next SetupUser joins them in.
        /// </summary>
        static async Task SyncUserData()
        {
            if (!await IsLoggedIn() || !IsOnline())
            {
                return;
            }

            await syncLock.WaitAsync();
            try
            {
                await DoServerAction(new
                {
                    serverAction = "syncUserData",
                    userID = await SecureStorage.GetAsync("userID"),
                    userEmail = await SecureStorage.GetAsync("userEmail"),
                    userFavourites = Preferences.Get("userFavourites", "[]"),
                    readArticles = Preferences.Get("readArticles", "[]"),
                    questionsAnswered = Preferences.Get("questionsAnswered", "[]")
                });
            }
            finally
            {
                syncLock.Release();
            }
        }
    }
}
