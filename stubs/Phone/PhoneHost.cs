// Stand-in for the phone platform (stubs/Phone): what a phone's platform project does for a
// Xamarin.Forms app - set the platform services, start the App, show its pages (appearing,
// disappearing, a 360x640 layout) and run its main thread. The console program and the tests both
// drive the app through this class, Screen and Commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.Dependency;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELROZA.BendCalc.Phone
{
    public static class PhoneHost
    {
        static readonly object OutLock = new object();
        static readonly List<Exception> ErrorList = new List<Exception>();
        static List<Page> _shown = new List<Page>();
        static PhonePlatformServices _platform;

        /// <summary>The phone's UI thread queue.</summary>
        public static MainThread MainThread { get; } = new MainThread();

        /// <summary>Where Application.Properties are kept (absolute path).</summary>
        public static string DataFolder { get; private set; }

        /// <summary>Where the host prints screens, toasts and messages; Console.Out unless replaced.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>Online only when BENDCALC_SERVICE_URL points the app at a service, so no run calls the app's written address.</summary>
        public static bool NetworkAvailable { get; set; } = Environment.GetEnvironmentVariable("BENDCALC_SERVICE_URL") != null;

        /// <summary>The running app (null before Start).</summary>
        public static Application App { get; private set; }

        /// <summary>Exceptions that escaped to the main thread (the app would have crashed on a phone).</summary>
        public static IReadOnlyList<Exception> Errors { get { lock (OutLock) return ErrorList.ToList(); } }

        /// <summary>True once the app or a `quit` asked the phone to close the app.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>The pages shown now, outermost first (MainPage or top modal, then each container's current page).</summary>
        public static List<Page> PageChain
        {
            get
            {
                var chain = new List<Page>();
                var root = (App ?? Application.Current)?.MainPage;
                var modals = root?.Navigation.ModalStack;
                for (var page = modals?.Count > 0 ? modals.Last() : root; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                    chain.Add(page);
                return chain;
            }
        }

        /// <summary>The page the user sees under any popup (the innermost page of PageChain).</summary>
        public static Page CurrentPage => PageChain.LastOrDefault();

        /// <summary>The open popups (Rg.Plugins.Popup stand-in), bottom first.</summary>
        public static List<PopupPage> Popups => PopupNavigation.Instance.PopupStack.ToList();

        public static PopupPage TopPopup => Popups.LastOrDefault();

        /// <summary>The data folder from the first command-line argument, else $BENDCALC_PHONE_DATA, else ./phone-data.</summary>
        public static string ResolveDataFolder(string[] args)
            => Path.GetFullPath(args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("BENDCALC_PHONE_DATA") ?? "phone-data");

        /// <summary>
        /// Sets up the platform: Device.PlatformServices, Device.Info, the Phone idiom and the
        /// DependencyService services. Call again (e.g. in each test) to start over with another data
        /// folder. The thread that calls into PhoneHost plays the phone's main thread.
        /// </summary>
        public static void Init(string dataFolder)
        {
            using (MainThread.Enter())
            {
                DataFolder = Path.GetFullPath(dataFolder);
                Directory.CreateDirectory(DataFolder);
                HttpWatch.Start();
                if (_platform == null)
                {
                    TaskScheduler.UnobservedTaskException += (s, e) =>
                    {
                        e.SetObserved();
                        Error("unobserved task exception", e.Exception);
                    };
                    _platform = new PhonePlatformServices(MainThread);
                }
                _platform.CancelTimers();
                Device.PlatformServices = _platform;
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.LeftToRight);

                DependencyService.Register<ISystemResourcesProvider, PhoneSystemResourcesProvider>();
                DependencyService.Register<IDeserializer, PhonePropertyStore>();
                DependencyService.Register<ILocalize, PhoneLocalize>();
                DependencyService.Register<IMessage, PhoneMessage>();
                DependencyService.Register<INetworkStatus, PhoneNetworkStatus>();

                Dialogs.Clear();
                _shown = new List<Page>();
                QuitRequested = false;
                lock (OutLock) ErrorList.Clear();
            }
        }

        /// <summary>Creates `new App()` and starts it as a phone does (Application.SendStart), then settles.</summary>
        public static Application Start()
        {
            using (MainThread.Enter())
            {
                App = new App();
                Application.SetCurrentApplication(App);
                App.SendStart();
                Settle();
                return App;
            }
        }

        /// <summary>
        /// Lets the app sleep (OnSleep, and Application.Properties saved, as when the user leaves it),
        /// closes open popups and alerts, and stops the timers. Start begins a new run.
        /// </summary>
        public static void Stop()
        {
            using (MainThread.Enter())
            {
                try
                {
                    App.SendSleep();
                    Settle(TimeSpan.FromSeconds(5));
                    // SendSleep saves fire-and-forget; save once more and wait, so nothing is lost.
                    RunUntil(App.SavePropertiesAsync(), TimeSpan.FromSeconds(10));
                    for (int n = Popups.Count; n > 0; n--) RunUntil(PopupNavigation.Instance.PopAsync(false), TimeSpan.FromSeconds(5));
                }
                catch (Exception ex)
                {
                    Error("stopping the app", ex);
                }
                Dialogs.Clear();
                _platform.CancelTimers();
                MainThread.RunPending();
                _shown = new List<Page>();
                App = null;
            }
        }

        /// <summary>Runs the main thread until <paramref name="task"/> ends (or the time is up); throws its exception if any.</summary>
        static void RunUntil(Task task, TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            while (!task.IsCompleted && clock.Elapsed < timeout)
                MainThread.WaitAndRun(TimeSpan.FromMilliseconds(10));
            if (task.IsFaulted) throw task.Exception.GetBaseException();
        }

        /// <summary>Asks the loop to end (the app called Quit, or the user typed `quit`).</summary>
        public static void RequestQuit() => QuitRequested = true;

        /// <summary>
        /// Runs the main thread until the app is at rest: the queue is empty, no animation runs, no
        /// HTTP request is under way and no `async void` handler is still working (unless an alert
        /// waits for the user, or nothing ran for 3 s), for at most 15 s. After each round the shown
        /// pages get appearing/disappearing and their layout.
        /// </summary>
        public static void Settle(TimeSpan? timeout = null)
        {
            using (MainThread.Enter())
            {
                var clock = Stopwatch.StartNew();
                var limit = timeout ?? TimeSpan.FromSeconds(15);
                var lastActivity = clock.Elapsed;
                while (true)
                {
                    if (MainThread.RunPending() > 0) lastActivity = clock.Elapsed;
                    UpdatePages();
                    if (MainThread.Pending > 0) continue;
                    if (clock.Elapsed >= limit) break;

                    bool working = MainThread.OutstandingOperations > 0 && Dialogs.Current == null
                                   && clock.Elapsed - lastActivity < TimeSpan.FromSeconds(3);
                    if (PhoneTicker.Running || HttpWatch.InFlight > 0 || working)
                    {
                        if (MainThread.WaitAndRun(TimeSpan.FromMilliseconds(20)) > 0) lastActivity = clock.Elapsed;
                        continue;
                    }
                    // A short quiet spell catches continuations coming back from the thread pool.
                    if (MainThread.WaitAndRun(TimeSpan.FromMilliseconds(60)) > 0) lastActivity = clock.Elapsed;
                    else
                    {
                        UpdatePages();
                        if (MainThread.Pending == 0 && HttpWatch.InFlight == 0 && !PhoneTicker.Running) break;
                    }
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
        static void UpdatePages()
        {
            var chain = PageChain;
            var shown = chain.Concat<Page>(Popups).ToList();
            foreach (var element in shown.SelectMany(Screen.Tree).OfType<VisualElement>())
                if (!element.IsPlatformEnabled) Guard("showing " + element.GetType().Name, () => element.IsPlatformEnabled = true);

            var gone = _shown.Where(p => !chain.Contains(p)).Reverse().ToList();
            var come = chain.Where(p => !_shown.Contains(p)).ToList();
            _shown = chain;
            foreach (var page in gone) Guard("disappearing of " + page.GetType().Name, page.SendDisappearing);
            foreach (var page in come) Guard("appearing of " + page.GetType().Name, page.SendAppearing);

            var screen = new Rectangle(0, 0, PhoneDeviceInfo.Width, PhoneDeviceInfo.Height);
            foreach (var page in shown) Guard("layout of " + page.GetType().Name, () => page.Layout(screen));
        }

        static void Guard(string what, Action action)
        {
            try { action(); }
            catch (Exception ex) { Error(what, ex); }
        }

        public static void WriteLine(string line) => Write(line + Environment.NewLine);

        public static void Write(string text)
        {
            lock (OutLock) { Out.Write(text); Out.Flush(); }
        }

        internal static void Error(string what, Exception ex)
        {
            lock (OutLock)
            {
                ErrorList.Add(ex);
                Out.WriteLine("ERROR: " + what + ": " + ex.GetType().FullName + ": " + ex.Message);
                for (; ex.InnerException != null; ex = ex.InnerException)
                    Out.WriteLine("  inner: " + ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message);
                foreach (var frame in (ex.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Take(8))
                    Out.WriteLine("  " + frame);
            }
        }
    }
}
