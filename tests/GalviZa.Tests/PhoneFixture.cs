using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GalviZa.Helpers;
using Microsoft.AspNetCore.Builder;
using PhoneHost;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalviZa.Tests
{
    /// <summary>
    /// One phone a process (App keeps statics and one database): a temporary storage folder, the
    /// server stand-in on a free loopback port and the phone started on that storage, taken
    /// through its first start to Home by its own buttons.
    /// </summary>
    public sealed class PhoneFixture : IDisposable
    {
        public readonly string Storage = Path.Combine(Path.GetTempPath(), "galviza-tests-" + Guid.NewGuid().ToString("N"));
        public readonly WebApplication Server;
        public readonly StringWriter Output = new StringWriter();
        public Phone Phone;

        public PhoneFixture()
        {
            Directory.CreateDirectory(Storage);
            Console.SetOut(TextWriter.Synchronized(Output));
            Server = GalviZa.Server.Program.Start("http://127.0.0.1:0", Path.Combine(Storage, "server-data.json"));
            Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", Server.Urls.First() + "/app-endpoint.php");
            Phone = Phone.Start(Storage);
            Tap("[ Skip ]");
            Tap("No thanks");
            Tap("[ Skip ]");
        }

        /// <summary>
        /// A later start of the app on the same storage, logged out; the screen it opens on.
        /// </summary>
        public string Restart(bool loggedOut = true)
        {
            if (loggedOut)
            {
                Utilities.ClearUserData();
            }
            Phone = Phone.Start(Storage);
            return Phone.Screen();
        }

        /// <summary>
        /// A first start again: the phone's stored values go, the content and database stay.
        /// started runs on the main thread as soon as the app is created.
        /// </summary>
        public string FirstStart(Action started = null)
        {
            File.Delete(Path.Combine(Storage, "preferences.json"));
            File.Delete(Path.Combine(Storage, "secure-storage.json"));
            Phone = Phone.Start(Storage);
            Run(() =>
            {
                started?.Invoke();
                return 0;
            });
            return Phone.Screen();
        }

        /// <summary>
        /// Fills in and sends the sign up form of the menu's log in page; the screen after it.
        /// </summary>
        public string SignUp(string name, string email, string email2, string password, string password2)
        {
            Restart();
            Tap("<menu>");
            Tap("Log In");
            Tap("No account yet");
            Type("(Full name)", name);
            Type("(Email)", email);
            Type("(Confirm email)", email2);
            Type("(Password)", password);
            Type("(Confirm password)", password2);
            return Tap("[ Sign Up ]");
        }

        /// <summary>
        /// A new account on the server, signed in on a later start as the log in page leaves it:
        /// its ID and email kept, the server's details set up and the pages told.
        /// </summary>
        public void SignedIn(string email)
        {
            Restart();
            var user = Utilities.DoServerAction(new { action = "registerAccount", userEmail = email, userPass = "pw1", firstName = "Ann", lastName = "Lee" }).Result;
            Run(() =>
            {
                SecureStorage.SetAsync("userID", user.userID.ToString());
                SecureStorage.SetAsync("userEmail", email);
                Utilities.SetupUser(user);
                MessagingCenter.Send(new Page(), "UserLoggedIn");
                return 0;
            });
        }

        /// <summary>
        /// The server's word that the signed-in user is premium, as SetupUser takes it.
        /// </summary>
        public void Premium() => Run(() =>
        {
            Utilities.SetupUser(new GalviZa.Objects.ServerResponse { userType = "premium" });
            return 0;
        });

        /// <summary>
        /// The server stand-in's data file: its accounts and messages.
        /// </summary>
        public System.Text.Json.JsonElement ServerData()
        {
            Phone.WaitIdle();
            return System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(Storage, "server-data.json"))).RootElement;
        }

        public System.Text.Json.JsonElement? Account(string email)
        {
            return ServerData().GetProperty("Accounts").EnumerateArray().Where(a => a.GetProperty("Email").GetString() == email).Select(a => (System.Text.Json.JsonElement?)a).FirstOrDefault();
        }

        public T Run<T>(Func<T> function) => Phone.Run(function);

        /// <summary>
        /// The current page (under any popups), and the popups over it.
        /// </summary>
        public Page Page => Run(() =>
        {
            Page page = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        });

        public Page[] Popups => Run(() => PopupNavigation.Instance.PopupStack.ToArray<Page>());

        public Page Top => Popups.LastOrDefault() ?? Page;

        /// <summary>
        /// Acts on the numbered line of the screen holding text (the nth such line).
        /// </summary>
        public string Do(string verb, string text, string value = null, int nth = 0)
        {
            string screen = Phone.Screen();
            var lines = Regex.Matches(screen, @"^\[(\d+)\]\s*(.*?)\r?$", RegexOptions.Multiline);
            Match line = (lines.Any(m => m.Groups[2].Value == text) ? lines.Where(m => m.Groups[2].Value == text) : lines.Where(m => m.Groups[2].Value.Contains(text))).ElementAtOrDefault(nth);
            Assert.True(line != null, "no [" + text + "] on\n" + screen);
            return Phone.Do(verb + " " + line.Groups[1].Value + (value == null ? "" : " " + value));
        }

        /// <summary>
        /// Asserts the screen shows text, showing the screen when it does not.
        /// </summary>
        public static void Shows(string text, string screen)
        {
            Assert.True(screen.Contains(text), "no \"" + text + "\" on\n" + screen);
        }

        public string Tap(string text, int nth = 0) => Do("tap", text, null, nth);

        /// <summary>
        /// Taps answer n (1 to 6) of the page's quiz view, by the text its label shows.
        /// </summary>
        public string Answer(int n) => Tap("tap: " + Run(() => Page.FindByName<View>("quiz").FindByName<Label>("choice" + n).Text));

        /// <summary>
        /// Types value into the entry on the line holding text; blank text, which the screen's
        /// command can't carry, is typed into the entry with that placeholder directly.
        /// </summary>
        public string Type(string text, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                return Do("type", text, value);
            }
            Page top = Top;
            Run(() =>
            {
                Entry entry = top.Descendants().OfType<Entry>().First(e => e.IsVisible && e.Placeholder != null && text.Contains(e.Placeholder));
                entry.Text = value;
                entry.SendCompleted();
                return 0;
            });
            return Phone.Screen();
        }

        /// <summary>
        /// What the app wrote to the console (browser, launcher, sounds) while doing action.
        /// </summary>
        public string Said(Func<string> action)
        {
            int start = Output.ToString().Length;
            action();
            Phone.WaitIdle();
            return Output.ToString().Substring(start);
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
            try
            {
                Directory.Delete(Storage, true);
            }
            catch (IOException)
            {
            }
        }
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }
}
