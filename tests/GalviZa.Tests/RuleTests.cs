/*
 * Checks the rules behind the jobs, a case at a time, on the shared phone. The areas are search
 * input and ranking, favourite syncing, quiz scoring and averages, question bank picks, premium
 * status, sign up, log in, account update and delete, failing server calls, content loading and
 * ads. Each case sets its start with Restart or SignedIn. Fresh accounts get Unique emails so
 * cases don't share them. The fixed accounts taken@ and login@ are registered at the start of
 * every case that needs them. Failing calls come from pointing GALVIZA_ENDPOINT at a missing path
 * or a closed port, which finally restores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalviZa.Helpers;
using GalviZa.Objects;
using GalviZa.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GalviZa.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on, related cases together.
    /// </summary>
    [Collection("phone")]
    public class RuleTests
    {
        /// <summary>
        /// The one fixture that xUnit hands to every test class in the "phone" collection, shared
        /// with JobTests.
        /// </summary>
        readonly PhoneFixture f;

        public RuleTests(PhoneFixture f)
        {
            this.f = f;
        }

        static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";

        [Theory]
        [InlineData("menu")]
        [InlineData("results")]
        public void Search_ABlankTermIsRefusedInTheMenuAndOnTheResultsPage(string field)
        {
            f.Restart();
            // The "menu" case types the blank term into the menu's search field. The "results"
            // case first searches "heart" so the blank term is typed on the results page.
            if (field == "menu")
            {
                f.Tap("<menu>");
            }
            else
            {
                f.Type("(Search)", "heart");
            }
            Page before = f.Page;
            int dialogs = f.Phone.Dialogs.Count;
            // A blank value can't be sent as a screen command, so Type puts it straight into the
            // entry and completes it.
            f.Type("(Search)", "  ");
            // Exactly one new dialog must appear, asking for a search term.
            Assert.Contains("Search Required", f.Phone.Dialogs.Skip(dialogs).Single());
            // The same page stays showing, with no navigation.
            Assert.Same(before, f.Page);
            if (field == "results")
            {
                PhoneFixture.Shows("tap: The Heart", f.Phone.Screen());
            }
        }

        [Fact]
        public void Search_RanksTitleMatchesFirstAndSearchesNoUnindexedColumn()
        {
            f.Restart();
            string results = f.Type("(Search)", "heart");
            // The Heart, a title match, must be listed before The Lungs.
            Assert.True(results.IndexOf("tap: The Heart") < results.IndexOf("tap: The Lungs"), results);

            f.Restart();
            string none = f.Type("(Search)", "region");
            // No article line shows for "region".
            Assert.DoesNotContain("tap: The", none);
        }

        [Fact]
        public void Favourites_SyncToTheServer_AtLogInTheServersAndThePhonesAreJoined()
        {
            string email = Unique("fav");
            f.SignedIn(email);
            f.Tap("Browse by region");
            f.Tap("tap: The Head");
            f.Tap("<favouriteinactive>");
            // Restart(false) keeps the user logged in, so the second favourite is made on the same
            // account.
            f.Restart(false);
            f.Tap("tap: Thorax");
            f.Tap("tap: The Heart");
            f.Tap("<favouriteinactive>");
            f.Tap("<menu>");
            string list = f.Tap("Your Favourites");
            PhoneFixture.Shows("tap: The Heart", list);
            // The list shows the newest favourite first.
            Assert.True(list.IndexOf("tap: The Heart") < list.IndexOf("tap: The Head"), "newest favourite first");
            // The server holds both favourites in the order they were added, Head then Heart.
            Assert.Equal(new[] { 5413, 175 }, f.Account(email)?.GetProperty("Favourites").EnumerateArray().Select(e => e.GetInt32()));

            f.Restart();
            // A logged-out start clears the phone's favourites.
            Assert.Empty(Utilities.GetFavourites().Result);
            // The Lungs (1664) is favourited while logged out.
            f.Tap("tap: The Lungs");
            f.Tap("<favouriteinactive>");
            f.Tap("<menu>");
            f.Tap("tap: Log In");
            f.Type("(Email)", email);
            f.Type("(Password)", "pw1");
            f.Tap("[ Log In ]");
            // At log in the server's list and the phone's are joined, the server's first: 5413,
            // 175, then 1664.
            Assert.Equal(new[] { 5413, 175, 1664 }, Utilities.GetFavourites().Result);
            // The joined list is sent back to the server, so both sides hold the same three.
            Assert.Equal(new[] { 5413, 175, 1664 }, f.Account(email)?.GetProperty("Favourites").EnumerateArray().Select(e => e.GetInt32()));
        }

        /// <summary>
        /// The Head's quiz: 101 (answer 2), 102 (answer 4), 103 (answer 2); 0 skips.
        /// </summary>
        [Theory]
        [InlineData(new[] { 2, 4, 2 }, 3, "100%", "Skipped 0/3", false)]
        [InlineData(new[] { 2, 1, 0 }, 1, "33%", "Skipped 1/3", true)]
        public void QuizView_ScoresRightAnswersOverAllQuestions_AndOffersARetakeUnlessAllRight(int[] answers, int right, string score, string skipped, bool retake)
        {
            f.Restart();
            f.Tap("Browse by region");
            f.Tap("tap: The Head");
            f.Tap("tap: Quiz");
            // Each entry answers a question by choice number, or skips it when 0.
            foreach (int answer in answers)
            {
                if (answer == 0)
                {
                    f.Tap("[ Skip ]");
                }
                else
                {
                    f.Answer(answer);
                    f.Tap("[ Continue ]");
                }
            }
            string results = f.Phone.Screen();
            // The score counts right answers over all questions, skipped ones included. In the
            // second row that is 1 / 3 = 33%, not 1 / 2.
            PhoneFixture.Shows(score, results);
            PhoneFixture.Shows(skipped, results);
            // A retake is offered only when not all are right.
            Assert.Equal(retake, results.Contains("[ Try again ]"));
            var answered = Utilities.GetUserAnswered().Result;
            // Only answered questions are stored: 3 in the first row, 2 in the second.
            Assert.Equal(answers.Count(a => a > 0), answered.Count);
            Assert.Equal(right, answered.Count(a => a.correct));
            if (retake)
            {
                // A retake starts again at question 1.
                PhoneFixture.Shows("Question 1 of 3", f.Tap("[ Try again ]"));
            }
        }

        [Fact]
        public void QuizAverages_SumOtherUsersTotalsPerCategory_LeavingOutUnansweredOnes()
        {
            f.Restart();
            f.Run(() =>
            {
                // 101 and 103 are in category 301 and 105 is in 302.
                Utilities.SetupUser(new ServerResponse { averagePerformances = "[{\"ID\":101,\"total\":4,\"correct\":3},{\"ID\":103,\"total\":2,\"correct\":0},{\"ID\":105,\"total\":1,\"correct\":1}]" });
                return 0;
            });
            var averages = Utilities.GetQuizAverages().Result;
            // Summing per category gives 301: 4 + 2 = 6 total and 3 + 0 = 3 correct, and 302: 1
            // and 1. Category 303 has no entries and is left out.
            Assert.Equal(new[] { "301:6:3", "302:1:1" }, averages.Select(a => a.ID + ":" + a.total + ":" + a.correct).OrderBy(a => a));
        }

        /// <summary>
        /// Categories: 301 The Head (easy 101, average 102, hard 103), 302 Thorax (105-107), 303
        /// Upper Limb (109-111). Answered before: 101 right, 102 wrong.
        /// </summary>
        [Theory]
        [InlineData("All Categories", 4, 3, 0, 3, null)]
        [InlineData("Thorax", 5, 0, 0, 2, null)]
        [InlineData("The Head", 0, 0, 1, 1, "Which suture")]
        [InlineData("The Head", 0, 0, 2, 1, "Counting the mandible")]
        [InlineData("Upper Limb", 0, 1, 2, 0, null)]
        public void QuestionBank_PicksByCategoryCountDifficultyAndFamiliarity(string category, int count, int difficulty, int type, int questions, string question)
        {
            // Each row gives the category, the picker indexes for count, difficulty and type, the
            // number of questions expected, and the start of the first question or null.
            f.SignedIn(Unique("bank"));
            f.Premium();
            f.Run(() =>
            {
                // Records 101 as answered right and 102 as answered wrong before the question bank
                // opens.
                Utilities.QuizAnswered(101, 2, true);
                return Utilities.QuizAnswered(102, 1, false);
            });
            f.Tap("Question bank");
            f.Tap(category);
            f.Tap("[  ]");
            if (count == 5)
            {
                // Count index 5 leads to a question that the phone answers from the Answers queue.
                // "2" is queued before the pick, and the Thorax row then expects 2 questions.
                f.Phone.Answers.Enqueue("2");
            }
            f.Do("pick", "Picker How many", count.ToString());
            f.Do("pick", "Picker Difficulty", difficulty.ToString());
            f.Do("pick", "Picker Show me", type.ToString());
            // Dialogs are counted first, so only a dialog raised by generating is checked.
            int dialogs = f.Phone.Dialogs.Count;
            string quiz = f.Tap("Generate quiz");
            if (questions == 0)
            {
                // With no question matching, a single dialog says so and the selection page stays.
                Assert.Contains("No questions", f.Phone.Dialogs.Skip(dialogs).Single());
                Assert.IsType<QuickQuizSelection>(f.Page);
                return;
            }
            PhoneFixture.Shows("1 / " + questions, quiz);
            // A null question becomes "", which any first question starts with.
            Assert.StartsWith(question ?? "", f.Run(() => f.Page.FindByName<View>("quiz").FindByName<Label>("questionText").Text));
        }

        [Fact]
        public void Premium_OnlyTheServersWordForTheSignedInUserCounts()
        {
            f.Restart();
            // The server's word of premium counts for nothing while logged out.
            f.Premium();
            PhoneFixture.Shows("Question bank is a premium feature", f.Tap("Question bank"));

            f.SignedIn(Unique("premium"));
            f.Premium();
            Assert.StartsWith("== QuickQuizPage ==", f.Tap("Question bank"));
            // After a start that keeps the login, premium is set again. It then unlocks the skull
            // model without a popup.
            f.Restart(false);
            f.Premium();
            f.Tap("Browse by region");
            f.Tap("tap: The Head");
            PhoneFixture.Shows("(3D body: studyapp-skull)", f.Tap("tap: 3D Body"));
            Assert.Empty(f.Popups);

            // On resume the phone asks the server, which knows this new account as basic, and
            // stores that.
            f.Phone.Do("resume");
            Assert.Equal("basic", Preferences.Get("userType", ""));
            f.Restart(false);
            // The next start no longer treats the user as premium.
            PhoneFixture.Shows("Question bank is a premium feature", f.Tap("Question bank"));
        }

        [Fact]
        public void Premium_RestoringAPurchaseIsRefusedByTheServer()
        {
            f.SignedIn(Unique("restore"));
            f.Tap("<menu>");
            f.Tap("My Account");
            f.Tap("tap: Account Details");
            f.Tap("tap: Subscription");
            // The server refuses to verify the purchase.
            PhoneFixture.Shows("Your purchase could not be verified", f.Tap("[ Restore purchase ]"));
            f.Tap("[ Go back ]");
            // After going back the subscription still shows Basic.
            PhoneFixture.Shows("Basic", f.Phone.Screen());
            Assert.False(Utilities.IsSubscriber().Result);
        }

        [Theory]
        [InlineData("", "x1@example.com", "x1@example.com", "pw", "pw", "Please fill in all fields")]
        [InlineData("Ann Lee", "x2.example.com", "x2.example.com", "pw", "pw", "The email you entered was invalid")]
        [InlineData("Ann Lee", "x3@example.com", "x4@example.com", "pw", "pw", "The emails you entered didn't match")]
        [InlineData("Ann Lee", "x5@example.com", "x5@example.com", "pw", "px", "The passwords you entered didn't match")]
        [InlineData("Ann Lee", "taken@example.com", "taken@example.com", "pw", "pw", "The email you entered is already in use.")]
        public void SignUp_RefusesBadFormsAndTakenEmails(string name, string email, string email2, string password, string password2, string message)
        {
            Utilities.DoServerAction(new { action = "registerAccount", userEmail = "taken@example.com", userPass = "pw" }).Wait();
            // A blank name goes through Type's direct entry path.
            PhoneFixture.Shows(message, f.SignUp(name, email, email2, password, password2));
            Assert.False(Utilities.IsLoggedIn().Result);
            // Only the taken email has an account afterwards, so every refused form created none.
            Assert.Equal(email == "taken@example.com", f.Account(email) != null);
        }

        [Theory]
        [InlineData("login@example.com", "wrong", "The email or password you entered is incorrect.")]
        [InlineData("nobody@example.com", "pw", "The email or password you entered is incorrect.")]
        [InlineData("login@example.com", "", "Please fill in your email address and password to login.")]
        public void LogIn_IsRefusedForAWrongPasswordOrAnUnknownUser(string email, string password, string message)
        {
            Utilities.DoServerAction(new { action = "registerAccount", userEmail = "login@example.com", userPass = "pw" }).Wait();
            f.Restart();
            f.Tap("<menu>");
            f.Tap("tap: Log In");
            // A blank password is typed straight into the entry, since the screen command can't
            // carry it.
            f.Type("(Email)", email);
            f.Type("(Password)", password);
            PhoneFixture.Shows(message, f.Tap("[ Log In ]"));
            Assert.False(Utilities.IsLoggedIn().Result);
        }

        [Theory]
        [InlineData("(Email)", "taken@example.com", "The email you entered is already in use.")]
        [InlineData("(New password)", "newpw", "Your current password is incorrect.")]
        [InlineData("(Email)", "not-an-email", "The email you entered was invalid")]
        public void AccountUpdate_RefusalsChangeNothing(string field, string value, string message)
        {
            Utilities.DoServerAction(new { action = "registerAccount", userEmail = "taken@example.com", userPass = "pw" }).Wait();
            string email = Unique("update");
            f.SignedIn(email);
            f.Tap("<menu>");
            f.Tap("My Account");
            f.Tap("tap: Account Details");
            // The first name is changed too, but it must not reach the server when the update is
            // refused.
            f.Type("(First name)", "Changed");
            f.Type(field, value);
            // A wrong current password is given in every row.
            f.Type("(Current password)", "wrong");
            PhoneFixture.Shows(message, f.Tap("[ Update details ]"));
            // The server still holds the first name SignedIn gave.
            Assert.Equal("Ann", f.Account(email)?.GetProperty("FirstName").GetString());
            // The phone keeps the signed-in email.
            Assert.Equal(email, Utilities.GetUserEmail().Result);
        }

        [Fact]
        public void AccountDelete_RemovesTheAccountAndLogsOut_AFailedCallSaysSo()
        {
            string email = Unique("delete");
            f.SignedIn(email);
            f.Tap("<menu>");
            f.Tap("My Account");
            f.Tap("tap: Account Details");
            string endpoint = Environment.GetEnvironmentVariable("GALVIZA_ENDPOINT");
            try
            {
                // Sends the delete to a closed port so the call fails.
                Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", "http://127.0.0.1:1/app-endpoint.php");
                f.Tap("[ Delete account ]");
                PhoneFixture.Shows("There was an error deleting your account", f.Tap("[ Delete Account ]"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", endpoint);
            }
            f.Tap("[ Go back ]");
            // Going back closes every popup.
            Assert.Empty(f.Popups);
            // The account is still on the server.
            Assert.NotNull(f.Account(email));
            PhoneFixture.Shows("Are you sure you want to delete your account?", f.Tap("[ Delete account ]"));
            // With the endpoint restored, the delete goes through.
            PhoneFixture.Shows("Your account has been successfully deleted.", f.Tap("[ Delete Account ]"));
            Assert.Null(f.Account(email));
            Assert.False(Utilities.IsLoggedIn().Result);
            // The account is gone, the phone is logged out, and Okay returns to Home.
            Assert.StartsWith("== HomePage ==", f.Tap("[ Okay ]"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LoginCheck_AnAccountTheServerNoLongerKnowsIsLoggedOut_AFailedCallChangesNothing(bool reachable)
        {
            string email = Unique("check");
            f.SignedIn(email);
            string id = SecureStorage.GetAsync("userID").Result;
            // Deletes the account on the server directly, behind the phone's back.
            Utilities.DoServerAction(new { serverAction = "deleteAccount", userID = id, userEmail = email }).Wait();
            string endpoint = Environment.GetEnvironmentVariable("GALVIZA_ENDPOINT");
            try
            {
                if (!reachable)
                {
                    // An extra path segment makes the endpoint unreachable for the unreachable
                    // row.
                    Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", endpoint + "/missing");
                }
                f.Phone.Do("resume");
                // A reachable server logs the phone out. A failed call leaves it logged in.
                Assert.Equal(!reachable, Utilities.IsLoggedIn().Result);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", endpoint);
            }
        }

        [Fact]
        public void ServerAction_IsNullWhenTheCallFails_AndTheFormSaysSo()
        {
            string endpoint = Environment.GetEnvironmentVariable("GALVIZA_ENDPOINT");
            try
            {
                Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", endpoint.Replace("/app-endpoint.php", "/missing.php"));
                // A missing path and a closed port both give null rather than an exception.
                Assert.Null(Utilities.DoServerAction(new { action = "contactUs" }).Result);
                Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", "http://127.0.0.1:1/app-endpoint.php");
                Assert.Null(Utilities.DoServerAction(new { action = "contactUs" }).Result);

                f.Restart();
                f.Tap("<menu>");
                f.Tap("Contact Us");
                f.Type("(Name)", "Ann");
                f.Type("(Email)", "ann@example.com");
                f.Type("(Subject)", "Offline");
                f.Type("(Message)", "Hello");
                // The contact form reports the failed call.
                PhoneFixture.Shows("There was an error sending your form submission, are you online?", f.Tap("[ Send ]"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", endpoint);
            }
        }

        [Fact]
        public void ContentLoading_FillsTheDatabaseAndExtractsImages_AReloadClearsWhatWasThere()
        {
            f.Restart();
            // Saves an item that the content does not include.
            App.Database.SaveItemAsync(new ContentItem { ID = 99999, Title = "Stale", Content = "", Images = "[]", Quizzes = "[]" }).Wait();
            // Setting contents_version to 1 makes the next start prepare the content again, as the
            // PrepareApp screen shows.
            Preferences.Set("contents_version", 1);
            f.Restart();
            Assert.StartsWith("== PrepareApp ==", f.Phone.Shown[0]);
            Assert.StartsWith("== HomePage ==", f.Phone.Screen());
            var ids = new List<int> { 16035, 9258, 5413, 9337, 16036, 16037, 1151, 6542, 9975, 110006, 175, 1664, 7010, 99999 };
            // Of the fourteen IDs, the first 13 come from the content. 99999 is gone, so the
            // reload cleared what was there.
            Assert.Equal(ids.Take(13).OrderBy(i => i), App.Database.GetContentItems(ids).Result.Select(c => c.ID).OrderBy(i => i));
            // Three quiz builder categories, nine quizzes in categories 301 to 303, and three
            // builder quizzes are loaded.
            Assert.Equal(3, App.Database.GetQuizBuilderCatItems().Result.Count);
            Assert.Equal(9, App.Database.GetQuizByCat(new List<int> { 301, 302, 303 }).Result.Count);
            Assert.Equal(3, App.Database.GetQuizBuilderQuizByCat(new List<int> { 301, 302, 303 }).Result.Count);
            string documents = Path.Combine(f.Storage, "Documents");
            // The images are extracted under Documents/wp-content/uploads, 24 files in all
            // subfolders.
            Assert.Equal(24, Directory.GetFiles(Path.Combine(documents, "wp-content", "uploads"), "*", SearchOption.AllDirectories).Length);
            Assert.True(File.Exists(Path.Combine(documents, "summary.html")));
        }

        [Fact]
        public void Ads_SubscribersGetNoBannerAndNoInterstitial()
        {
            f.SignedIn(Unique("ads"));
            f.Premium();
            f.Tap("tap: Thorax");
            // For a subscriber neither the banner container nor the premium ad is visible.
            Assert.False(f.Run(() => f.Page.FindByName<View>("adBannerContainer").IsVisible || f.Page.FindByName<View>("premiumAd").IsVisible));
            int shown = 0;
            f.Run(() =>
            {
                // Counts every ShowAdLoadingScreen message, with this class as the subscriber.
                MessagingCenter.Subscribe<object>(this, "ShowAdLoadingScreen", s => shown++);
                return 0;
            });
            // Five opens from a list would bring the interstitial for a non-subscriber.
            for (int i = 0; i < 5; i++)
            {
                f.Tap("tap: The Lungs");
                f.Phone.Do("back");
            }
            // No ad overlay was asked for.
            Assert.Equal(0, shown);
            // ShouldShowNativeAd is also false for a subscriber.
            Assert.False(Utilities.ShouldShowNativeAd().Result);
        }
    }
}
