/*
 * Drives the app end to end through the shared PhoneFixture. Each test taps, types and picks by
 * the text of screen lines, then checks one or more of these: the returned screen text, the page
 * and popup stacks, console text caught by Said, stored preferences or the server's data file. All
 * tests in the "phone" collection share one phone and one server, so most begin with Restart or
 * SignedIn to reach a known screen. Favourites, settings and accounts can still carry over between
 * tests. Tests that point GALVIZA_ENDPOINT at a closed port put it back in finally, so later tests
 * reach the server again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalviZa.CustomRenderers;
using GalviZa.Elements;
using GalviZa.Helpers;
using GalviZa.Objects;
using GalviZa.Pages;
using Plugin.HybridWebView.Shared;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GalviZa.Tests
{
    /// <summary>
    /// One test a job of PLAN.md, each driving the app on the phone through its own screens.
    /// </summary>
    [Collection("phone")]
    public class JobTests
    {
        /// <summary>
        /// The one fixture that xUnit hands to every test class in the "phone" collection, so the
        /// phone, the storage folder and the server are shared.
        /// </summary>
        readonly PhoneFixture f;

        public JobTests(PhoneFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void Job01_FirstStartPreparesContentThenSetupOfferAndHome_LaterStartOpensHome()
        {
            // Collects each "Progress" value in the order the messages arrive.
            var progress = new List<double>();
            // The subscription is made inside FirstStart's callback, which runs on the main thread
            // as soon as the app is created, so the earliest progress messages are not missed.
            f.FirstStart(() => MessagingCenter.Subscribe<Page, ProgressItem>(progress, "Progress", (s, p) => progress.Add(p.progress)));
            string screen = f.Phone.Screen();

            // Shown holds the screens of the current start in order, so content preparation must
            // come before the setup offer.
            Assert.StartsWith("== PrepareApp ==", f.Phone.Shown[0]);
            // The last progress value must be 1.0 to six decimal places.
            Assert.Equal(1.0, progress.Last(), 6);
            // Progress must never go down. Equality with its own sorted copy fails on any drop,
            // e.g. 0.2, 0.5, 0.4 sorts to 0.2, 0.4, 0.5.
            Assert.Equal(progress.OrderBy(p => p), progress);
            Assert.StartsWith("== SetupPage ==", screen);
            // Walks the setup offer by its own buttons: the next card, the skip prompt, declining,
            // then skipping the guide offer to reach Home.
            PhoneFixture.Shows("-- card 2 of 4 (shown) --", f.Tap("[ Next ]"));
            PhoneFixture.Shows("No thanks, I'll stick with basic", f.Tap("[ Skip ]"));
            PhoneFixture.Shows("Getting Started", f.Tap("No thanks"));
            Assert.StartsWith("== HomePage ==", f.Tap("[ Skip ]"));

            // A later start on the same storage goes straight to Home.
            Assert.StartsWith("== HomePage ==", f.Restart());
            // Only one screen was shown, so PrepareApp does not run again.
            Assert.Single(f.Phone.Shown);
        }

        [Fact]
        public void Job02_HomeCarouselOpensPopularArticlesAndTheMenuIconTheMenu()
        {
            // Restart logs out and returns the screen the app opens on.
            string home = f.Restart();
            string[] cards = { "The Forearm Bones", "Thorax", "Bones of the Arm", "The Heart", "The Lungs", "Upper Limb", "The Humerus", "The Brachial Plexus" };
            // The trailing "\n" makes each title match a whole line, so "tap: Thorax" cannot be
            // satisfied by "tap: Thorax Revision Notes". Removing "\r" lets this work with either
            // line ending.
            Assert.All(cards, c => Assert.Contains("tap: " + c + "\n", home.Replace("\r", "")));
            // Sorting the titles by their position on the screen gives back the listed array only
            // if the cards appear in exactly this order.
            Assert.Equal(cards, cards.OrderBy(c => home.IndexOf("tap: " + c)));

            PhoneFixture.Shows("tap: Thorax Revision Notes", f.Tap("tap: Thorax"));
            // Returns to Home so the next card can be tapped.
            f.Phone.Do("back");
            PhoneFixture.Shows("The heart is a muscular pump", f.Tap("tap: The Heart"));
            f.Phone.Do("back");
            Assert.StartsWith("== MenuPage ==", f.Tap("<menu>"));
        }

        /// <summary>
        /// Each row gives the item tapped, the page type expected and the nav bar title expected.
        /// The title is null where the page has no "navBar" or its title is null.
        /// </summary>
        [Theory]
        [InlineData("<close>", "SelectionPage", "Subjects")]
        [InlineData("item: Home", "HomePage", null)]
        [InlineData("item: Subjects", "SelectionPage", "Subjects")]
        [InlineData("item: Your Favourites", "SelectionPage", "Favourites")]
        [InlineData("item: Question Bank", "QuickQuizPage", "Question Bank")]
        [InlineData("item: 3D Body", "SelectionPage", "3D Body")]
        [InlineData("item: Contact Us", "ContactPage", "Contact Us")]
        [InlineData("item: Our Apps", "OtherApps", null)]
        [InlineData("tap: Settings", "SettingsPage", null)]
        [InlineData("tap: Log In", "SignUpSignInPage", "Log In")]
        [InlineData("tap: Sign Up", "SelectSubscriptionPage", null)]
        public void Job03_MenuClosesOrOpensEachPage(string item, string page, string title)
        {
            // The menu is opened from the subjects page rather than Home, so "<close>" is expected
            // to leave that SelectionPage showing.
            f.Restart();
            f.Tap("Browse by region");
            f.Tap("<menu>");
            f.Tap(item);
            Assert.Equal(page, f.Page.GetType().Name);
            // FindByName runs on the main thread through Run, and ?. turns a missing nav bar into
            // null.
            Assert.Equal(title, f.Run(() => f.Page.FindByName<NavBar>("navBar")?.TitleText));
            // Whatever the choice, the menu popup must be gone afterwards.
            Assert.DoesNotContain(f.Popups, p => p is MenuPage);
        }

        [Fact]
        public void Job04_BrowseRegionsToAnArticle_InternalLinksOpenInTheAppAndWebLinksInTheBrowser()
        {
            f.Restart();
            // The region list shows the regions and leaves out the 3D Body entry.
            string subjects = f.Tap("Browse by region");
            Assert.Contains("tap: The Head", subjects);
            Assert.DoesNotContain("3D Body", subjects);
            PhoneFixture.Shows("tap: The Brachial Plexus", f.Tap("tap: Upper Limb"));
            PhoneFixture.Shows("tap: The Forearm Bones", f.Tap("tap: Bones of the Arm"));
            PhoneFixture.Shows("the long bone of the upper arm", f.Tap("tap: The Humerus"));
            // The internal link opens its article inside the app.
            PhoneFixture.Shows("a network of nerves", f.Tap("link: brachial plexus"));
            // Home, Subjects, Upper Limb, Bones of the Arm, The Humerus and the linked article
            // make six pages. So each step, the link included, pushed a page rather than replacing
            // one.
            Assert.Equal(6, f.Run(() => f.Page.Navigation.NavigationStack.Count));

            f.Restart();
            f.Tap("tap: Thorax");
            // A web link leaves the app. Its opening is only seen as console text, which Said
            // captures while the tap runs.
            PhoneFixture.Shows("[browser opens https://studyapp.example/revision/thorax/]", f.Said(() => f.Tap("Thorax Revision Notes")));
        }

        [Fact]
        public void Job05_ArticleTabs_TextImagesQuizAnd3DBody()
        {
            f.Restart();
            f.Tap("Browse by region");
            PhoneFixture.Shows("The lower jaw, or mandible, is the only one that moves.", f.Tap("tap: The Head"));
            // A link in the article text opens the image in an ImagePopup. It is closed so the
            // next tab can be tapped.
            Assert.StartsWith("== ImagePopup ==", f.Tap("link: Side view of the skull"));
            f.Tap("[ Close ]");

            // The Images tab shows a carousel of two cards.
            PhoneFixture.Shows("-- card 2 of 2 --", f.Tap("tap: Images"));
            PhoneFixture.Shows("<head-front>", f.Tap("<head-front>"));
            f.Tap("[ Close ]");

            // The Quiz tab starts with the first of three questions. Mandible is a right answer,
            // and Continue moves to question 2.
            PhoneFixture.Shows("Question 1 of 3", f.Tap("tap: Quiz"));
            PhoneFixture.Shows("Correct!", f.Tap("tap: Mandible"));
            PhoneFixture.Shows("Question 2 of 3", f.Tap("[ Continue ]"));

            // Without premium the 3D Body tab puts a PremiumPopup on top instead of the model.
            PhoneFixture.Shows("3D model is a premium feature", f.Tap("tap: 3D Body"));
            Assert.IsType<PremiumPopup>(f.Top);

            // A subscriber's body-only page is set up once, so it shows again after another
            // page, and its model is loaded again after the background.
            f.SignedIn("job5@example.com");
            f.Premium();
            // Opens the body-only page from the menu, picks the skeleton, then leaves it for
            // Settings.
            f.Tap("<menu>");
            f.Tap("item: 3D Body");
            f.Tap("Skeleton in 3D");
            f.Tap("<menu>");
            f.Tap("tap: Settings");
            // The error count is taken before going back, so any error raised by showing the body
            // page again is caught.
            int errors = f.Phone.Errors.Count;
            PhoneFixture.Shows("(3D body: studyapp-skeleton)", f.Phone.Do("back"));
            Assert.Equal(errors, f.Phone.Errors.Count);
            f.Phone.Do("sleep");
            // The resume asks the server about the user again, and this user is premium only on
            // the phone: that call fails here, so it changes nothing.
            string endpoint = System.Environment.GetEnvironmentVariable("GALVIZA_ENDPOINT");
            // The finally block restores the endpoint even if the check fails, so later tests
            // still reach the server.
            try
            {
                // Nothing is expected to listen on port 1 of the loopback address, so the resume's
                // call to the server fails.
                System.Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", "http://127.0.0.1:1/app-endpoint.php");
                PhoneFixture.Shows("(3D body: studyapp-skeleton)", f.Phone.Do("resume"));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", endpoint);
            }
        }

        [Fact]
        public void Job06_FavouritesAddedAndRemovedOnAnArticleAndListed()
        {
            f.Restart();
            f.Tap("Browse by region");
            f.Tap("tap: The Head");
            // Tapping the inactive icon favourites the article, and the icon turns active.
            PhoneFixture.Shows("<favactive>", f.Tap("<favouriteinactive>"));
            f.Tap("<menu>");
            f.Tap("Your Favourites");
            // The favourite is listed, and the article opened from the list shows it as
            // favourited.
            PhoneFixture.Shows("<favactive>", f.Tap("tap: The Head"));
            PhoneFixture.Shows("<favouriteinactive>", f.Tap("<favactive>"));
            // Removing it on the article and going back leaves the list empty.
            PhoneFixture.Shows("You have no favourites yet.", f.Phone.Do("back"));
            // The stored favourites are emptied too, not only the screen.
            Assert.Empty(Utilities.GetFavourites().Result);
        }

        [Fact]
        public void Job07_SearchListsFullTextMatchesAndRefusesAnEmptyTerm()
        {
            f.Restart();
            // "mandible" is in The Head's text but not its title, so this hit comes from the
            // article body.
            string results = f.Type("(Search)", "mandible");
            Assert.Contains("Search results", results);
            Assert.Contains("tap: The Head", results);
            // A hyphenated term still finds Upper Limb.
            PhoneFixture.Shows("tap: Upper Limb", f.Type("(Search)", "upper-limb"));

            f.Restart();
            // Tapping the search icon with an empty field stays on Home.
            Assert.StartsWith("== HomePage ==", f.Tap("<search>"));
            // Dialogs.Last is the latest dialog, which must ask for a search term.
            PhoneFixture.Shows("Search Required", f.Phone.Dialogs.Last());
        }

        [Fact]
        public void Job08_QuestionBank_PremiumPopupForOthers_SubscribersGetTheQuizAndResults()
        {
            f.Restart();
            PhoneFixture.Shows("Question bank is a premium feature", f.Tap("Question bank"));
            // "Not now" closes the popup and leaves Home showing.
            Assert.StartsWith("== HomePage ==", f.Tap("[ Not now ]"));
            f.Tap("Question bank");
            // Upgrading opens the subscription offer.
            f.Tap("[ Upgrade to Premium ]");
            Assert.IsType<SelectSubscriptionPage>(f.Page);
            // Restart returns to Home, logged out, so the popup can be opened again for its log in
            // button.
            f.Restart();
            f.Tap("Question bank");
            f.Tap("[ Already a member? Log In ]");
            Assert.IsType<SignUpSignInPage>(f.Page);

            // A signed-in user with the server's word of premium gets the quiz builder instead of
            // the popup.
            f.SignedIn("bank@example.com");
            f.Premium();
            Assert.StartsWith("== QuickQuizPage ==", f.Tap("Question bank"));
            // The subjects fill the screen under the nav bar (800 units high).
            Assert.Equal(800, f.Run(() => f.Page.FindByName<View>("subjectsContainer").HeightRequest + f.Page.FindByName<View>("navBar").Height + f.Page.Padding.Top), 6);
            // Chooses a category and opens the blank-labelled button's options. Index 0 is picked
            // in each picker, and the generate button appears after the last pick.
            f.Tap("The Head");
            f.Tap("[  ]");
            f.Do("pick", "Picker How many", "0");
            f.Do("pick", "Picker Difficulty", "0");
            PhoneFixture.Shows("[ Generate quiz ]", f.Do("pick", "Picker Show me", "0"));
            // The quiz that is generated has three questions.
            PhoneFixture.Shows("1 / 3", f.Tap("Generate quiz"));
            for (int i = 0; i < 3; i++)
            {
                // Answers with choice 2 each time. A result panel opens after each answer.
                f.Answer(2);
                // Each choice's bar is its share of answers, the rest of the bar left empty.
                Assert.All(f.Run(() => Enumerable.Range(1, 6).Select(n => f.Page.FindByName<View>("quiz").FindByName<Grid>("resultBar" + n + "Grid").ColumnDefinitions.Sum(c => c.Width.Value)).ToList()), total => Assert.Equal(100, total));
                // Closes the result panel, then continues, or finishes after the third question (i
                // == 2).
                f.Tap("[ Close ]");
                f.Tap(i < 2 ? "[ Continue ]" : "[ Finish ]");
            }
            // A score of 67 matches two right of three, 66.7 rounded.
            PhoneFixture.Shows("setSummary(67, ", f.Phone.Screen());
        }
    
        [Fact]
        public void Job09_SignUpLogOut_GoogleCancelled_ForgottenPasswordLink_LogIn()
        {
            // The full name "Ann Lee" is sent with matching emails and passwords.
            PhoneFixture.Shows("You have been successfully registered and logged in.", f.SignUp("Ann Lee", "job9@example.com", "job9@example.com", "secret9", "secret9"));
            // The server stores the first word of the full name as FirstName.
            Assert.Equal("Ann", f.Account("job9@example.com")?.GetProperty("FirstName").GetString());
            f.Tap("[ Okay ]");
            f.Tap("<menu>");
            // Logging out from the menu confirms with a message, and Okay returns to Home.
            PhoneFixture.Shows("You have been successfully logged out.", f.Tap("tap: Log out"));
            Assert.StartsWith("== HomePage ==", f.Tap("[ Okay ]"));
            // The phone no longer counts as logged in.
            Assert.False(Utilities.IsLoggedIn().Result);

            f.Tap("<menu>");
            f.Tap("tap: Log In");
            // The Google sign in is cancelled here and must leave no popup behind.
            f.Tap("Sign in with Google");
            Assert.Empty(f.Popups);
            f.Tap("Forgotten your password?");
            // The reset button opens the lost-password address in the browser, seen in the console
            // text.
            PhoneFixture.Shows("[browser opens https://studyapp.example/wp-login.php?action=lostpassword]", f.Said(() => f.Tap("[ Reset password ]")));
            f.Tap("Back to log in");
            f.Type("(Email)", "job9@example.com");
            f.Type("(Password)", "secret9");
            // Logs in again with the password set at sign up.
            PhoneFixture.Shows("You have been successfully logged in.", f.Tap("[ Log In ]"));
            // The phone keeps the server's account ID as userID. ToString gives the number's text,
            // e.g. 42 becomes "42".
            Assert.Equal(f.Account("job9@example.com")?.GetProperty("ID").ToString(), SecureStorage.GetAsync("userID").Result);
            f.Tap("[ Okay ]");
            f.Tap("<menu>");
            // Once logged in, the menu offers My Account.
            PhoneFixture.Shows("tap: My Account", f.Phone.Screen());
        }

        [Fact]
        public void Job10_MyAccountShowsProgressAndDetails_EditedDetailsAndInterestsReachTheServer()
        {
            f.SignedIn("job10@example.com");
            f.Tap("Browse by region");
            f.Tap("tap: The Head");
            f.Tap("tap: Quiz");
            // Mandible is right and 8 is not, so one right of two answered.
            f.Tap("tap: Mandible");
            f.Tap("[ Continue ]");
            f.Tap("tap: 8");
            f.Tap("[ Continue ]");
            f.Tap("<menu>");
            f.Tap("My Account");

            // Besides the 2 answered, the summary must show 50 for one right of two. The other
            // numbers go by the pattern.
            Assert.Matches(@"setAccount\(2, 9, 50, \d+, false\)", f.Tap("tap: Summary"));
            PhoneFixture.Shows("The Head\n     50%", f.Tap("tap: Performance").Replace("\r", ""));
            // Two of The Head's three questions have been answered.
            PhoneFixture.Shows("The Head - 2/3", f.Tap("tap: Progress"));
            string details = f.Tap("tap: Account Details");
            // The details form is filled from the account the server holds.
            PhoneFixture.Shows("Entry: \"Ann\" (First name)", details);
            PhoneFixture.Shows("Entry: \"job10@example.com\" (Email)", details);

            f.Type("(First name)", "Anna");
            // Picker index 0 is sent as the grade "Student".
            f.Do("pick", "Picker Grade", "0");
            // Opens the interests list. The third switch (nth 2) is toggled, and Done shows Thorax
            // as chosen.
            f.Tap("tap: <Label>");
            f.Do("toggle", "Switch", null, 2);
            PhoneFixture.Shows("tap: Thorax", f.Tap("[ Done ]"));
            PhoneFixture.Shows("You have successfully updated your details.", f.Tap("[ Update details ]"));
            // The account is read back from the server's data file, so these values reached the
            // server.
            var account = f.Account("job10@example.com").Value;
            Assert.Equal("Anna", account.GetProperty("FirstName").GetString());
            Assert.Equal("Student", account.GetProperty("GradeJob").GetString());
            // Interests are stored as a JSON string holding an array.
            Assert.Equal("[\"Thorax\"]", account.GetProperty("Interests").GetString());
            Assert.Equal(2, account.GetProperty("Answered").GetArrayLength());
            // Spaces and newlines are stripped from the raw JSON, so only the IDs matter. 5413 is
            // The Head, the one article read.
            Assert.Equal("[5413]", account.GetProperty("Read").GetRawText().Replace(" ", "").Replace("\n", ""));
        }

        [Fact]
        public void Job11_SubscribeShowsStorePrices_BuyingIsNotPaid_LinksOpenAndSkipReturns()
        {
            f.Restart();
            f.Tap("<menu>");
            string offer = f.Tap("tap: Sign Up");
            // The per-month figures are the store prices divided: £29.99 / 12 = 2.499, shown as
            // £2.50, and £11.99 / 3 = 3.997, shown as £4.00.
            PhoneFixture.Shows("tap: Best value | Annual | £29.99 | (£2.50 a month)", offer);
            PhoneFixture.Shows("tap: Monthly | £4.99", offer);
            PhoneFixture.Shows("tap: Quarterly | £11.99 | (£4.00 a month)", offer);

            // Buying is not paid here, so the purchase ends as cancelled.
            PhoneFixture.Shows("Purchase cancelled. If you believe this is an error", f.Tap("[ Subscribe ]"));
            f.Tap("[ Okay ]");
            // The phone does not become a subscriber.
            Assert.False(Utilities.IsSubscriber().Result);
            PhoneFixture.Shows("[browser opens https://learning-site.example/terms-and-conditions-use/]", f.Said(() => f.Tap("[ Terms of use ]")));
            PhoneFixture.Shows("[browser opens https://learning-site.example/privacy-policy/]", f.Said(() => f.Tap("[ Privacy policy ]")));
            // "No thanks" leaves the offer for Home.
            Assert.StartsWith("== HomePage ==", f.Tap("No thanks"));
        }

        [Fact]
        public void Job12_SettingsAreKeptAcrossStartsAndUsed()
        {
            f.Restart();
            f.Tap("<menu>");
            f.Tap("tap: Settings");
            // Chooses the large text size and turns the first Switch on, then saves.
            f.Tap("[ Large ]");
            f.Do("toggle", "Switch", null);
            PhoneFixture.Shows("Your settings have been successfully saved.", f.Tap("[ Save ]"));

            // Restart keeps preferences.json, which only FirstStart deletes, so the saved settings
            // must come back.
            f.Restart();
            f.Tap("<menu>");
            string settings = f.Tap("tap: Settings");
            PhoneFixture.Shows("[[ Large ]]", settings);
            PhoneFixture.Shows("Switch: on", settings);

            f.Restart();
            f.Tap("Browse by region");
            f.Tap("tap: The Head");
            // Collects the scripts injected into every web view on the article page.
            var scripts = f.Run(() => f.Page.Descendants().OfType<HybridWebViewControl>().SelectMany(w => w.InjectedScripts).ToList());
            // The large size reaches the article as a setFontSize script.
            Assert.Contains(scripts, js => js.Contains("setFontSize('large')"));
            f.Tap("tap: Quiz");
            // With the switch on, answering writes no sound line to the console.
            Assert.DoesNotContain("[sound:", f.Said(() => f.Tap("tap: Mandible")));
        }

        [Fact]
        public void Job13_ContactFormIsCheckedThenSentToTheServer()
        {
            f.Restart();
            f.Tap("<menu>");
            f.Tap("Contact Us");
            // Sending with every field blank is refused first.
            PhoneFixture.Shows("You have left one or more fields blank.", f.Tap("[ Send ]"));
            f.Tap("[ Go back ]");
            f.Type("(Name)", "Ann Lee");
            // An address without "@" is refused as invalid once the other fields are filled.
            f.Type("(Email)", "ann.example.com");
            f.Type("(Subject)", "Job 13");
            f.Type("(Message)", "Hello there");
            PhoneFixture.Shows("The email you entered was invalid", f.Tap("[ Send ]"));
            f.Tap("[ Go back ]");
            f.Type("(Email)", "ann@example.com");
            // With a valid email the message is sent.
            PhoneFixture.Shows("Your message has been sent", f.Tap("[ Send ]"));
            // The message must be found in the server's data file.
            Assert.Contains(f.ServerData().GetProperty("Messages").EnumerateArray(), m => m.GetProperty("Subject").GetString() == "Job 13" && m.GetProperty("Text").GetString() == "Hello there");
        }

        [Fact]
        public void Job14_OurAppsOpenTheirStoreAddresses()
        {
            f.Restart();
            f.Tap("<menu>");
            f.Tap("Our Apps");
            // Each app opens its store address through the launcher, seen in the console text.
            PhoneFixture.Shows("[launcher opens https://play.google.com/store/apps/details?id=com.belvivio.ixranexanatomy", f.Said(() => f.Tap("IxraNex Anatomy")));
            PhoneFixture.Shows("[launcher opens https://play.google.com/store/apps/details?id=com.syberia.tmsurgery", f.Said(() => f.Tap("IxraNex Surgery")));
            PhoneFixture.Shows("[launcher opens https://play.google.com/store/apps/details?id=com.syberia.tmphysiology", f.Said(() => f.Tap("IxraNex Physiology")));
            // This app opens nothing.
            Assert.DoesNotContain("opens", f.Said(() => f.Tap("IxraNex Paediatrics")));
        }

        [Fact]
        public void Job15_FirstRunGuideLeadsOverHomeSubjectsAndAnArticle()
        {
            // A first start again. The setup card is skipped and the offer declined, which leads
            // into the guide.
            f.FirstStart();
            f.Tap("[ Skip ]");
            PhoneFixture.Shows("Getting Started", f.Tap("No thanks"));
            PhoneFixture.Shows("Step 1 of 4", f.Tap("[ Next ]"));
            // Step 1 is shown over the subjects page.
            Assert.IsType<SelectionPage>(f.Page);
            PhoneFixture.Shows("Step 2 of 4", f.Tap("[ Next ]"));
            // Step 2 has moved on to The Head's article.
            Assert.Equal("The Head", f.Run(() => f.Page.FindByName<NavBar>("navBar").TitleText));
            PhoneFixture.Shows("Step 3 of 4", f.Tap("[ Next ]"));
            // Step 3 shows the article's images view.
            Assert.True(f.Run(() => f.Page.FindByName<View>("images").IsVisible));
            PhoneFixture.Shows("Step 4 of 4", f.Tap("[ Next ]"));
            Assert.StartsWith("== HomePage ==", f.Tap("[ Finish ]"));
            // Finishing stores "yes" under seen_guide. "no" is only the default when the key is
            // absent.
            Assert.Equal("yes", Preferences.Get("seen_guide", "no"));

            f.Restart();
            f.Tap("Browse by region");
            // A later start shows no guide popup on the subjects page.
            Assert.Empty(f.Popups);
        }

        [Fact]
        public void Job16_TheFifthArticleOpenedFromAListShowsTheAdOverlayUntilTheAdIsDone()
        {
            f.Restart();
            f.Tap("tap: Thorax");
            // A non-subscriber's list page holds exactly one child in its banner container, an
            // AdsView.
            Assert.IsType<AdsView>(f.Run(() => f.Page.FindByName<StackLayout>("adBannerContainer").Children.Single()));
            // Resets the count of article opens, so the fifth open below is counted from here.
            Preferences.Set("articleOpens", 0);
            var overlays = new List<string>();
            f.Run(() =>
            {
                // The handler runs on the main thread and records the loading label of whatever is
                // on top. It is null if there is no such label.
                MessagingCenter.Subscribe<object>(overlays, "ShowAdLoadingScreen", s => Device.BeginInvokeOnMainThread(() => overlays.Add(f.Top.FindByName<Label>("loadingLabel")?.Text)));
                // Run needs a result, so 0 is returned.
                return 0;
            });
            // Opens The Heart five times, going back after each.
            for (int i = 1; i <= 5; i++)
            {
                PhoneFixture.Shows("The heart is a muscular pump", f.Tap("tap: The Heart"));
                // Under the 50-unit banner the article fills the rest of the 800-unit screen.
                Assert.Equal(800, f.Run(() => f.Page.FindByName<View>("images").HeightRequest + f.Page.Padding.Top + f.Page.FindByName<View>("navBar").Height + f.Page.FindByName<View>("tabBar").Height + 50), 6);
                Assert.Empty(f.Popups);
                // Only the fifth open shows the ad overlay, with its loading text. The four before
                // show none.
                Assert.Equal(i == 5 ? new[] { "Loading advert..." } : new string[0], overlays);
                f.Phone.Do("back");
            }
        }

        [Fact]
        public void Job17_ModelsTheContentNeedsAndThePhoneLacksAreDownloadedWhenTheBodyServicesAreReady()
        {
            string downloads = Path.Combine(f.Storage, "3d-models.txt");
            // Starts the list of downloaded models with the heart model already on it.
            File.WriteAllLines(downloads, new[] { "studyapp-heart" });
            string said = f.Said(() => f.Restart());
            // A model already on the list is not downloaded again.
            Assert.DoesNotContain("DOWNLOADED studyapp-heart", said);
            // After the start the list holds all four models the content needs, compared after
            // sorting.
            Assert.Equal(new[] { "studyapp-arm", "studyapp-heart", "studyapp-skeleton", "studyapp-skull" }, File.ReadAllLines(downloads).OrderBy(m => m));
        }
}
}
