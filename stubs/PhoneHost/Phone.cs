// Stands in for the phone running the app: what 004_GalviZaDroid's MainActivity and Android do
// (set Forms up, create and start App, tell it when the 3D body services are ready, when it goes
// to the background and comes back, the back button), the platform's alert and action sheet
// dialogs, and a text screen driven by typed commands. Tests drive App through it too.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GalviZa;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public sealed class Phone
    {
        static MainLoop loop;
        static Phone current;
        static readonly ConcurrentQueue<Dialog> dialogs = new ConcurrentQueue<Dialog>();

        Screen screen = new Screen();
        readonly bool interactive;
        Page shown, top;

        /// <summary>
        /// Answers for alerts, action sheets and prompts when not interactive, taken in order: an
        /// option's number or text, or a prompt's text. With none left, the dialog is cancelled.
        /// </summary>
        public readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        /// <summary>
        /// Each dialog shown, as printed, with the answer given.
        /// </summary>
        public readonly List<string> Dialogs = new List<string>();

        /// <summary>
        /// Each page or popup as it came on top, as shown then, so pages passed through on the way
        /// (a loading screen) can be seen too.
        /// </summary>
        public readonly List<string> Shown = new List<string>();

        /// <summary>
        /// Exceptions thrown on the main thread (on the phone, each would end the app).
        /// </summary>
        public List<Exception> Errors => loop.Errors;

        public App App { get; private set; }

        Phone(bool interactive)
        {
            this.interactive = interactive;
        }

        /// <summary>
        /// Starts the app as the phone does, with its storage in the folder given. Interactive
        /// dialogs are answered at the console. Forms is set up once a process; each start creates
        /// a new App on the same main thread.
        /// </summary>
        public static Phone Start(string storageFolder, bool interactive = false)
        {
            storageFolder = Path.GetFullPath(storageFolder);
            Directory.CreateDirectory(storageFolder);
            Environment.SetEnvironmentVariable("HOME", storageFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", storageFolder);
            // .NET finds MyDocuments at HOME/Documents, and only once it exists; an app's own
            // files folder always does on the phone.
            Directory.CreateDirectory(Path.Combine(storageFolder, "Documents"));
            if (loop == null)
            {
                loop = new MainLoop();
                loop.Invoke(() =>
                {
                    Platform.Init(loop);
                    Services.Register();
                    return 0;
                });
            }
            // A start after another in this process: the last app's popups and message
            // subscriptions go with it, as with a new process (its pages never disappeared, so
            // theirs would keep it, and its own, alive).
            if (current != null)
            {
                loop.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
                loop.WaitIdle(() => false);
                loop.Invoke(() =>
                {
                    Application.Current = current.App = null;
                    current.shown = current.top = null;
                    current.screen = new Screen();
                    typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    return 0;
                });
            }
            var phone = new Phone(interactive);
            current = phone;
            loop.Frame = () => current.Frame();
            loop.Invoke(() =>
            {
                Device.SetFlags(new[] { "AppTheme_Experimental", "RadioButton_Experimental" });
                MessagingCenter.Subscribe<Page, AlertArguments>(dialogs, Page.AlertSignalName, (page, args) => dialogs.Enqueue(Dialog.Alert(args)));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogs, Page.ActionSheetSignalName, (page, args) => dialogs.Enqueue(Dialog.ActionSheet(args)));
                MessagingCenter.Subscribe<Page, PromptArguments>(dialogs, Page.PromptSignalName, (page, args) => dialogs.Enqueue(Dialog.Prompt(args)));
                phone.App = new App();
                // LoadApplication: the app is shown and started.
                phone.App.SendStart();
                Services.SetUpBody(() => MessagingCenter.Send(new Page(), "hkServicesReady"));
                return 0;
            });
            return phone;
        }

        /// <summary>
        /// Runs the function on the main thread, where the app's objects live.
        /// </summary>
        public T Run<T>(Func<T> function) => loop.Invoke(function);

        /// <summary>
        /// Lets the main thread run until it is idle (queued work, awaits, timers due soon and
        /// async void methods waiting on an HTTP call or a delay), answering dialogs as they come.
        /// </summary>
        public void WaitIdle()
        {
            while (!loop.WaitIdle(() => !dialogs.IsEmpty))
            {
                if (dialogs.TryDequeue(out Dialog dialog))
                {
                    Answer(dialog);
                }
            }
        }

        /// <summary>
        /// The screen as text, once the main thread is idle.
        /// </summary>
        public string Screen()
        {
            WaitIdle();
            return loop.Invoke(() => screen.Show(Top()));
        }

        /// <summary>
        /// One command, on the screen as it is now: tap N, type N text, pick N index, toggle N,
        /// back, sleep, resume. Returns the screen after it.
        /// </summary>
        public string Do(string command)
        {
            string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : "";
            WaitIdle();
            loop.Invoke(() =>
            {
                switch (verb)
                {
                    case "tap":
                    case "toggle":
                    case "type":
                    case "pick":
                        if (words.Length < (verb == "tap" || verb == "toggle" ? 2 : 3) || !int.TryParse(words[1], out int n))
                        {
                            throw new ArgumentException("usage: tap N, toggle N, type N text, pick N index");
                        }
                        screen.Show(Top());
                        screen.Act(verb, n, words.Length > 2 ? words[2] : null);
                        break;
                    case "back":
                        Back();
                        break;
                    case "sleep":
                        // MainActivity.OnPause: Forms puts the app to sleep, then the message.
                        App.SendSleep();
                        MessagingCenter.Send<object>(this, "AppEnteringBackground");
                        break;
                    case "resume":
                        App.SendResume();
                        MessagingCenter.Send<object>(this, "AppEnteringForeground");
                        break;
                    default:
                        throw new ArgumentException("commands: tap N, type N text, pick N index, toggle N, back, sleep, resume, quit");
                }
                return 0;
            });
            return Screen();
        }

        /// <summary>
        /// What is on top: the last popup, else the current page.
        /// </summary>
        Page Top() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? CurrentPage();

        Page CurrentPage()
        {
            Page page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
            {
                page = container.CurrentPage;
            }
            return page;
        }

        /// <summary>
        /// Android's back button: the top popup closes unless it handles the press, else the top
        /// modal page, else the main page goes back (a navigation page pops its page).
        /// </summary>
        void Back()
        {
            PopupPage popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            Page modal = App.MainPage.Navigation.ModalStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            else if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                {
                    App.MainPage.Navigation.PopModalAsync();
                }
            }
            else if (!App.MainPage.SendBackButtonPressed())
            {
                Console.WriteLine("(back on the first page: Android would close the app)");
            }
        }

        /// <summary>
        /// After the main thread's work, as Android does before it draws: every page and view on
        /// screen has a platform, is laid out at the phone's size, and the current page is told it
        /// appeared (the one before it that it disappeared).
        /// </summary>
        void Frame()
        {
            if (App?.MainPage == null)
            {
                return;
            }
            var pages = new List<Page> { App.MainPage };
            pages.AddRange(App.MainPage.Navigation.ModalStack);
            pages.AddRange(PopupNavigation.Instance.PopupStack);
            foreach (Page page in pages)
            {
                // Views given a platform now were laid out without one, so they are laid out again.
                List<VisualElement> added = new[] { page }.Concat(page.Descendants()).OfType<VisualElement>().Where(e => !e.IsPlatformEnabled).ToList();
                foreach (VisualElement element in added)
                {
                    element.IsPlatformEnabled = true;
                }
                // A navigation page's pages too, each at the full size (as with no navigation bar).
                foreach (Page laidOut in new[] { page }.Concat(page.Descendants().OfType<Page>()))
                {
                    laidOut.Layout(new Rectangle(0, 0, Device.Info.ScaledScreenSize.Width, Device.Info.ScaledScreenSize.Height));
                }
                // Outer ones first (Descendants goes level by level), so each gets its new size.
                foreach (Element element in added.Count > 0 ? new[] { page }.Concat(page.Descendants()) : new Element[0])
                {
                    (element as Page)?.ForceLayout();
                    (element as Layout)?.ForceLayout();
                }
            }
            Page now = CurrentPage();
            if (now != shown)
            {
                shown?.SendDisappearing();
                shown = now;
                now.SendAppearing();
            }
            if (Top() != top)
            {
                top = Top();
                Shown.Add(new Screen().Show(top));
            }
        }

        void Answer(Dialog dialog)
        {
            Console.WriteLine(dialog.Text);
            string answer;
            if (interactive)
            {
                Console.Write("answer> ");
                answer = Console.ReadLine();
            }
            else
            {
                Answers.TryDequeue(out answer);
                Console.WriteLine("answer> " + answer);
            }
            Dialogs.Add(dialog.Text + Environment.NewLine + "answer> " + answer);
            loop.Post(() => dialog.Answer(answer));
        }

        /// <summary>
        /// The platform's dialogs: alerts, action sheets and prompts, shown as text with numbered
        /// options. An answer is an option's number or text (a prompt's is the text typed); any
        /// other answer cancels.
        /// </summary>
        sealed class Dialog
        {
            public string Text;
            List<string> options;
            Action<string> setResult;

            string Pick(string answer)
            {
                int n;
                if (int.TryParse(answer, out n) && n >= 1 && n <= options.Count)
                {
                    return options[n - 1];
                }
                return options.FirstOrDefault(o => string.Equals(o, answer?.Trim(), StringComparison.OrdinalIgnoreCase));
            }

            public void Answer(string answer) => setResult(answer);

            static string Show(string kind, string title, string message, string choices)
            {
                return "** " + kind + ": " + title + (string.IsNullOrEmpty(message) ? "" : Environment.NewLine + "   " + message) + Environment.NewLine + "   " + choices;
            }

            static Dialog Choose(string kind, string title, string message, IEnumerable<string> options)
            {
                var dialog = new Dialog { options = options.Where(o => o != null).ToList() };
                dialog.Text = Show(kind, title, message, string.Join("  ", dialog.options.Select((o, i) => "(" + (i + 1) + ") " + o)));
                return dialog;
            }

            public static Dialog Alert(AlertArguments args)
            {
                Dialog dialog = Choose("Alert", args.Title, args.Message, new[] { args.Accept, args.Cancel });
                dialog.setResult = answer => args.SetResult(args.Accept != null && dialog.Pick(answer) == args.Accept);
                return dialog;
            }

            public static Dialog ActionSheet(ActionSheetArguments args)
            {
                Dialog dialog = Choose("Choose", args.Title, null, (args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Destruction, args.Cancel }));
                dialog.setResult = answer => args.SetResult(dialog.Pick(answer) ?? args.Cancel);
                return dialog;
            }

            public static Dialog Prompt(PromptArguments args)
            {
                var dialog = new Dialog { Text = Show("Prompt", args.Title, args.Message, "(type the text, or " + args.Cancel + " to cancel)") };
                dialog.setResult = answer => args.SetResult(answer == null || string.Equals(answer.Trim(), args.Cancel, StringComparison.OrdinalIgnoreCase) ? null : answer);
                return dialog;
            }
        }
    }
}
