// Stand-in for the phone platform (stubs/Phone): what a phone's platform project does for a
// Xamarin.Forms app - set the platform services, start the App, show its pages (appearing,
// disappearing, a 360x640 layout) and run its main thread. The console program and the tests both
// drive the app through this class, Screen and Commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.Dependency;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELROZA.BendCalc.Phone
{
    public static class PhoneHost
    {
        /// <summary>Environment variable that names the data folder when no folder is given.</summary>
        public const string DataFolderVariable = "BENDCALC_PHONE_DATA";

        /// <summary>The data folder used when neither an argument nor BENDCALC_PHONE_DATA names one.</summary>
        public const string DefaultDataFolderName = "phone-data";

        static readonly object OutLock = new object();
        static readonly List<string> ToastList = new List<string>();
        static readonly List<Exception> ErrorList = new List<Exception>();
        static List<Page> _shown = new List<Page>();
        static bool _initialized;

        /// <summary>The phone's UI thread queue (its thread is the one that called Init).</summary>
        public static MainThread MainThread { get; } = new MainThread();

        public static PhonePlatformServices Platform { get; private set; }

        /// <summary>Where Application.Properties and other app files are kept (absolute path).</summary>
        public static string DataFolder { get; private set; }

        /// <summary>Where the host prints screens, toasts and messages; Console.Out unless replaced.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>
        /// What INetworkStatus.NetworkAvailable answers: online only when BENDCALC_SERVICE_URL points
        /// the app at a service, so no run calls the app's written address.
        /// </summary>
        public static bool NetworkAvailable { get; set; } = Environment.GetEnvironmentVariable("BENDCALC_SERVICE_URL") != null;

        /// <summary>How long Settle waits at most for the app to come to rest.</summary>
        public static TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(15);

        /// <summary>Settle stops waiting for unfinished `async void` work after this long without any main-thread activity.</summary>
        public static TimeSpan IdleGrace { get; set; } = TimeSpan.FromSeconds(3);

        /// <summary>How long the main thread must stay idle (nothing queued, nothing under way) before Settle ends.</summary>
        public static TimeSpan QuietSpell { get; set; } = TimeSpan.FromMilliseconds(60);

        /// <summary>The running app (null before Start).</summary>
        public static Application App { get; private set; }

        /// <summary>Every toast (IMessage) text since Init, oldest first.</summary>
        public static IReadOnlyList<string> Toasts { get { lock (OutLock) return ToastList.ToList(); } }

        /// <summary>Exceptions that escaped to the main thread (the app would have crashed on a phone).</summary>
        public static IReadOnlyList<Exception> Errors { get { lock (OutLock) return ErrorList.ToList(); } }

        /// <summary>True once the app or a `quit` asked the phone to close the app.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>The pages shown now, outermost first (MainPage or top modal, then each container's current page).</summary>
        public static IReadOnlyList<Page> PageChain => CurrentChain();

        /// <summary>The page the user sees under any popup (the innermost page of PageChain).</summary>
        public static Page CurrentPage => CurrentChain().LastOrDefault();

        /// <summary>The open popups (Rg.Plugins.Popup stand-in), bottom first.</summary>
        public static IReadOnlyList<PopupPage> Popups
        {
            get
            {
                var stack = PopupNavigation.Instance.PopupStack;
                return stack == null ? new List<PopupPage>() : stack.ToList();
            }
        }

        /// <summary>The popup on top, or null.</summary>
        public static PopupPage TopPopup => Popups.LastOrDefault();

        /// <summary>The data folder from the first command-line argument, else BENDCALC_PHONE_DATA, else ./phone-data.</summary>
        public static string ResolveDataFolder(string[] args = null)
        {
            var fromArgs = args?.FirstOrDefault(a => !string.IsNullOrWhiteSpace(a) && !a.StartsWith("-"));
            if (!string.IsNullOrWhiteSpace(fromArgs)) return Path.GetFullPath(fromArgs);
            var fromEnv = Environment.GetEnvironmentVariable(DataFolderVariable);
            if (!string.IsNullOrWhiteSpace(fromEnv)) return Path.GetFullPath(fromEnv);
            return Path.GetFullPath(DefaultDataFolderName);
        }

        /// <summary>
        /// Sets up the platform: Device.PlatformServices, Device.Info, the Phone idiom, and the
        /// DependencyService services. Call again (e.g. in each test) to start over with another
        /// data folder. The thread that calls into PhoneHost (Init, Start, Settle, Commands...) plays
        /// the phone's main thread; drive the phone from one flow at a time.
        /// </summary>
        public static void Init(string dataFolder = null)
        {
            DataFolder = Path.GetFullPath(string.IsNullOrWhiteSpace(dataFolder) ? ResolveDataFolder() : dataFolder);
            Directory.CreateDirectory(DataFolder);

            MainThread.AdoptCurrentThread();
            HttpWatch.Start();
            if (!_initialized)
            {
                MainThread.UnhandledException += ReportError;
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, e) =>
                {
                    e.SetObserved();
                    Error("unobserved task exception", e.Exception);
                };
                Platform = new PhonePlatformServices(MainThread);
                _initialized = true;
            }
            else
            {
                Platform.CancelTimers();
            }

            Device.PlatformServices = Platform;
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);

            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PhonePropertyStore>();
            DependencyService.Register<ILocalize, PhoneLocalize>();
            DependencyService.Register<IMessage, PhoneMessage>();
            DependencyService.Register<INetworkStatus, PhoneNetworkStatus>();

            // Loads the app's and the popup library's assemblies, so GetAssemblies lists them.
            GC.KeepAlive(typeof(App).Assembly);
            GC.KeepAlive(typeof(PopupNavigation).Assembly);

            Dialogs.Subscribe();
            Dialogs.Clear();
            _shown = new List<Page>();
            QuitRequested = false;
            lock (OutLock)
            {
                ToastList.Clear();
                ErrorList.Clear();
            }
        }

        /// <summary>Creates `new App()` and starts it as a phone does (Application.SendStart), then settles.</summary>
        public static Application Start() => Start(() => new App());

        /// <summary>Starts the application that <paramref name="create"/> makes.</summary>
        public static Application Start(Func<Application> create)
        {
            if (!_initialized) Init();
            using (MainThread.Enter())
            {
                _shown = new List<Page>();
                var app = create();
                Application.SetCurrentApplication(app);
                App = app;
                app.SendStart();
                Settle();
                return app;
            }
        }

        /// <summary>
        /// Lets the phone sleep (OnSleep, and Application.Properties saved, as when the user leaves
        /// the app), closes open popups and dialogs, and stops the timers. Start begins a new run.
        /// </summary>
        public static void Stop()
        {
            using (MainThread.Enter())
            {
                var app = App;
                if (app != null)
                {
                    try
                    {
                        app.SendSleep();
                        Settle(TimeSpan.FromSeconds(5));
                        // SendSleep saves fire-and-forget; save once more and wait, so nothing is lost.
                        RunUntil(app.SavePropertiesAsync(), TimeSpan.FromSeconds(10));
                    }
                    catch (Exception ex)
                    {
                        Error("stopping the app", ex);
                    }
                }
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    int before = PopupNavigation.Instance.PopupStack.Count;
                    try { RunUntil(PopupNavigation.Instance.PopAsync(false), TimeSpan.FromSeconds(5)); }
                    catch (Exception ex) { Error("closing a popup", ex); break; }
                    if (PopupNavigation.Instance.PopupStack.Count >= before) break;
                }
                Dialogs.Clear();
                Platform?.CancelTimers();
                MainThread.RunPending();
                _shown = new List<Page>();
                App = null;
            }
        }

        /// <summary>Runs the main thread until <paramref name="task"/> ends (or the time is up), and returns its exception if any.</summary>
        public static void RunUntil(System.Threading.Tasks.Task task, TimeSpan timeout)
        {
            using (MainThread.Enter())
            {
                var clock = Stopwatch.StartNew();
                while (!task.IsCompleted && clock.Elapsed < timeout)
                    MainThread.WaitAndRun(TimeSpan.FromMilliseconds(10));
                if (task.IsFaulted) throw task.Exception.GetBaseException();
            }
        }

        /// <summary>Asks the loop to end (the app called Quit, or the user typed `quit`).</summary>
        public static void RequestQuit() => QuitRequested = true;

        /// <summary>
        /// Runs the main thread until the app is at rest: the queue is empty, no animation runs, no
        /// HTTP request is under way and no `async void` handler is still working (unless a dialog
        /// waits for the user, or nothing ran for IdleGrace), for at most SettleTimeout. After each round the shown pages get appearing/disappearing and their layout.
        /// </summary>
        public static void Settle(TimeSpan? timeout = null)
        {
            using (MainThread.Enter())
            {
                var clock = Stopwatch.StartNew();
                var limit = timeout ?? SettleTimeout;
                var lastActivity = clock.Elapsed;
                while (true)
                {
                    if (MainThread.RunPending() > 0) lastActivity = clock.Elapsed;
                    UpdatePages();
                    if (MainThread.Pending > 0) continue;
                    if (clock.Elapsed >= limit) break;

                    bool animating = PhoneTicker.Running;
                    bool asking = HttpWatch.InFlight > 0;
                    bool working = MainThread.OutstandingOperations > 0 && Dialogs.Current == null
                                   && clock.Elapsed - lastActivity < IdleGrace;
                    if (animating || asking || working)
                    {
                        if (MainThread.WaitAndRun(TimeSpan.FromMilliseconds(20)) > 0) lastActivity = clock.Elapsed;
                        continue;
                    }
                    // A short quiet spell catches continuations coming back from the thread pool.
                    if (MainThread.WaitAndRun(QuietSpell) == 0)
                    {
                        UpdatePages();
                        if (MainThread.Pending == 0 && HttpWatch.InFlight == 0 && !PhoneTicker.Running) break;
                    }
                    else lastActivity = clock.Elapsed;
                }
            }
        }

        /// <summary>Lets time pass on the phone (timers tick, animations run, answers arrive), then settles.</summary>
        public static void Pump(TimeSpan duration)
        {
            using (MainThread.Enter())
            {
                var clock = Stopwatch.StartNew();
                while (clock.Elapsed < duration)
                {
                    var left = duration - clock.Elapsed;
                    MainThread.WaitAndRun(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
                    UpdatePages();
                }
                Settle();
            }
        }

        /// <summary>
        /// What a platform's renderers do for the pages on screen: mark their elements as rendered
        /// (so layout and DisplayAlert work), send Disappearing to pages that left the screen and
        /// Appearing to those that came, and lay each shown page and popup out at 360x640.
        /// </summary>
        public static void UpdatePages()
        {
            using (MainThread.Enter()) UpdatePagesNow();
        }

        static void UpdatePagesNow()
        {
            var chain = CurrentChain();
            var popups = Popups;

            foreach (var page in chain) MarkRendered(page);
            foreach (var popup in popups) MarkRendered(popup);

            var gone = _shown.Where(p => !chain.Contains(p)).Reverse().ToList();
            var come = chain.Where(p => !_shown.Contains(p)).ToList();
            _shown = chain;
            foreach (var page in gone) Guard("disappearing of " + page.GetType().Name, page.SendDisappearing);
            foreach (var page in come) Guard("appearing of " + page.GetType().Name, page.SendAppearing);

            var screen = new Rectangle(0, 0, PhoneDeviceInfo.Width, PhoneDeviceInfo.Height);
            foreach (var page in chain) Guard("layout of " + page.GetType().Name, () => page.Layout(screen));
            foreach (var popup in popups) Guard("layout of " + popup.GetType().Name, () => popup.Layout(screen));
        }

        static List<Page> CurrentChain()
        {
            var chain = new List<Page>();
            var app = App ?? Application.Current;
            var root = app?.MainPage;
            if (root == null) return chain;
            var modals = root.Navigation?.ModalStack;
            if (modals != null && modals.Count > 0) root = modals[modals.Count - 1];
            for (var page = root; page != null && !chain.Contains(page);)
            {
                chain.Add(page);
                if (page is IPageContainer<Page> container) page = container.CurrentPage;
                else if (page is FlyoutPage flyout) page = flyout.Detail;
                else if (page is MasterDetailPage masterDetail) page = masterDetail.Detail;
                else page = null;
            }
            return chain;
        }

        static void MarkRendered(Element root)
        {
            foreach (var element in Screen.Tree(root))
            {
                if (element is VisualElement visual && !visual.IsPlatformEnabled)
                    Guard("showing " + element.GetType().Name, () => visual.IsPlatformEnabled = true);
            }
        }

        static void Guard(string what, Action action)
        {
            try { action(); }
            catch (Exception ex) { Error(what, ex); }
        }

        /// <summary>Prints one line to Out.</summary>
        public static void WriteLine(string line)
        {
            lock (OutLock) { Out.WriteLine(line); Out.Flush(); }
        }

        /// <summary>Prints text as it is to Out.</summary>
        public static void Write(string text)
        {
            lock (OutLock) { Out.Write(text); Out.Flush(); }
        }

        internal static void Toast(string text)
        {
            lock (OutLock)
            {
                ToastList.Add(text);
                Out.WriteLine("TOAST: " + Screen.Flatten(text));
            }
        }

        static void ReportError(Exception ex) => Error("unhandled exception on the main thread", ex);

        internal static void Error(string what, Exception ex)
        {
            lock (OutLock)
            {
                ErrorList.Add(ex);
                Out.WriteLine("ERROR: " + what + ": " + ex.GetType().FullName + ": " + ex.Message);
                var inner = ex.InnerException;
                while (inner != null)
                {
                    Out.WriteLine("  inner: " + inner.GetType().FullName + ": " + inner.Message);
                    ex = inner;
                    inner = inner.InnerException;
                }
                foreach (var frame in (ex.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd()).Where(l => l.Length > 0).Take(8))
                    Out.WriteLine("  " + frame.Trim());
            }
        }
    }
}
