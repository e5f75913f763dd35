// Stands in for Android's main thread (its message loop) and for Xamarin.Forms' Android platform
// (what Forms.Init sets up): Device.PlatformServices, Device.Info, the ticker behind animations and
// the system styles. Views are measured with a rough text measure instead of native widgets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>
    /// The phone's main thread: runs posted work and due timers one at a time on one thread, and is
    /// that thread's SynchronizationContext, so awaits started on it continue on it. When its queue
    /// runs dry after some work it calls Frame once, as Android lays out and draws after messages.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly object gate = new object();
        readonly Queue<Action> work = new Queue<Action>();
        readonly List<(DateTime due, TimeSpan interval, Func<bool> callback)> timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        bool busy, dirty;
        int operations;
        // Pool threads busy with work not the app's (a test runner's own): those busy when the
        // loop was made, or the fewest seen since.
        int idleBusy;
        DateTime lastWork = DateTime.UtcNow;

        public readonly Thread Thread;
        public Action Frame;
        public readonly List<Exception> Errors = new List<Exception>();

        public MainLoop()
        {
            ThreadPool.GetAvailableThreads(out int available, out _);
            ThreadPool.GetMaxThreads(out int max, out _);
            idleBusy = max - available;
            Thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

        public override SynchronizationContext CreateCopy() => this;

        // Async void methods started on this thread count as pending work until they finish.
        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public void Post(Action action)
        {
            lock (gate)
            {
                work.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (gate)
            {
                timers.Add((DateTime.UtcNow + interval, interval, callback));
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// Runs the function on the main thread and waits for its result; exceptions are rethrown.
        /// </summary>
        public T Invoke<T>(Func<T> function)
        {
            if (Thread.CurrentThread == Thread)
            {
                return function();
            }
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try
                {
                    done.SetResult(function());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    while (next == null)
                    {
                        DateTime now = DateTime.UtcNow;
                        int due = timers.FindIndex(t => t.due <= now);
                        if (work.Count > 0)
                        {
                            next = work.Dequeue();
                            dirty = true;
                        }
                        else if (due >= 0)
                        {
                            var timer = timers[due];
                            timers.RemoveAt(due);
                            next = () =>
                            {
                                if (timer.callback())
                                {
                                    StartTimer(timer.interval, timer.callback);
                                }
                            };
                            dirty = true;
                        }
                        else if (dirty)
                        {
                            next = Frame ?? (() => { });
                            dirty = false;
                        }
                        else
                        {
                            TimeSpan wait = timers.Count > 0 ? timers.Min(t => t.due) - now : TimeSpan.FromSeconds(1);
                            Monitor.Wait(gate, wait < TimeSpan.Zero ? TimeSpan.Zero : wait);
                        }
                    }
                    busy = true;
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    // On the phone an exception on the main thread ends the app; here it is kept
                    // and printed so a test or the user sees it.
                    Errors.Add(e);
                    Console.Error.WriteLine("UNHANDLED: " + e);
                }
                lock (gate)
                {
                    busy = false;
                    lastWork = DateTime.UtcNow;
                    Monitor.PulseAll(gate);
                }
            }
        }

        /// <summary>
        /// Waits until the main thread has been quiet for a while: nothing queued or running, no
        /// timer due soon, no async void method still waiting (an HTTP call, a delay) and no work
        /// running on the thread pool (Task.Run), whose results may come back to it. Something
        /// that keeps waiting (for a user, say) counts only until the main thread has been quiet
        /// for opsQuietMs; and after maxMs the wait ends anyway. Returns false as soon as
        /// interrupt says so.
        /// </summary>
        public bool WaitIdle(Func<bool> interrupt, int quietMs = 100, int opsQuietMs = 2500, int maxMs = 30000)
        {
            DateTime start = DateTime.UtcNow, poolBusy = start;
            lock (gate)
            {
                while (true)
                {
                    if (interrupt())
                    {
                        return false;
                    }
                    DateTime now = DateTime.UtcNow;
                    ThreadPool.GetAvailableThreads(out int available, out _);
                    ThreadPool.GetMaxThreads(out int max, out _);
                    idleBusy = Math.Min(idleBusy, max - available);
                    if (max - available > idleBusy || ThreadPool.PendingWorkItemCount > 0)
                    {
                        poolBusy = now;
                    }
                    bool waiting = Volatile.Read(ref operations) > 0 || (now - poolBusy).TotalMilliseconds < quietMs || timers.Any(t => t.due - now < TimeSpan.FromMilliseconds(quietMs * 3));
                    double quiet = (now - lastWork).TotalMilliseconds;
                    if ((work.Count == 0 && !busy && !dirty && quiet >= (waiting ? opsQuietMs : quietMs)) || (now - start).TotalMilliseconds > maxMs)
                    {
                        return true;
                    }
                    Monitor.Wait(gate, 20);
                }
            }
        }
    }

    /// <summary>
    /// Xamarin.Forms' view of the platform, as the Android platform gives it.
    /// </summary>
    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly MainLoop loop;

        public PlatformServices(MainLoop loop)
        {
            this.loop = loop;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);

        public Ticker CreateTicker() => new FrameTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return string.Concat(hash.Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Android's text sizes, in device-independent units.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// A rough text measure: each character half the font size wide, wrapped at the width
        /// given, lines 1.3 times the font size high; controls get a touch target's height.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14, minHeight = 0, width = 0;
            switch (view)
            {
                case Label label:
                    text = label.FormattedText?.ToString() ?? label.Text;
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    minHeight = 48;
                    width = 32;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    minHeight = 48;
                    break;
                case Editor editor:
                    text = editor.Text;
                    fontSize = editor.FontSize;
                    minHeight = 96;
                    break;
                case Picker picker:
                    text = picker.SelectedItem?.ToString() ?? picker.Title;
                    fontSize = picker.FontSize;
                    minHeight = 48;
                    break;
                case Switch _:
                    return new SizeRequest(new Size(52, 32));
                default:
                    return new SizeRequest(new Size(40, 40));
            }
            double lineWidth = (text ?? "").Length * fontSize * 0.5;
            int lines = Math.Max(1, (text ?? "").Split('\n').Length);
            double maxWidth = double.IsInfinity(widthConstraint) ? 400 : Math.Max(widthConstraint - width, 1);
            if (lineWidth > maxWidth)
            {
                lines += (int)Math.Ceiling(lineWidth / maxWidth) - 1;
                lineWidth = maxWidth;
            }
            var size = new Size(lineWidth + width, Math.Max(lines * fontSize * 1.3, minHeight));
            return new SizeRequest(size, new Size(Math.Min(size.Width, fontSize * 2), size.Height));
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the phone stand-in");

        public void OpenUriAction(Uri uri) => Console.WriteLine("(the browser opens " + uri + ")");

        public void QuitApplication() => Environment.Exit(0);
    }

    /// <summary>
    /// The animation clock. As on a phone with animations turned off (developer options or battery
    /// saver), animations jump to their end.
    /// </summary>
    sealed class FrameTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    /// <summary>
    /// A phone 400 by 800 units, 2.7 pixels a unit.
    /// </summary>
    sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2160);

        public override Size ScaledScreenSize => new Size(400, 800);

        public override double ScalingFactor => 2.7;
    }

    /// <summary>
    /// The platform's own styles (Device.Styles); none are defined on the stand-in.
    /// </summary>
    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    static class Platform
    {
        /// <summary>
        /// What Forms.Init does on Android: the platform services, the device and its styles.
        /// </summary>
        public static void Init(MainLoop loop)
        {
            Device.PlatformServices = new PlatformServices(loop);
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }
    }
}
