using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.Phone;
using SELROZA.BendCalc.SharedState;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SELROZA.BendCalc.Tests
{
    /// <summary>
    /// Starts the service stand-in once for the run (the app reads its address once), and drives
    /// the app on the phone stand-in as a user would.
    /// </summary>
    static class TestPhone
    {
        /// <summary>Data folders and outboxes of this run, removed when it ends.</summary>
        static readonly string RunFolder = Path.Combine(Path.GetTempPath(), "bendcalc-tests-" + Guid.NewGuid().ToString("N"));

        static readonly Lazy<Service> Main = new Lazy<Service>(() =>
        {
            var service = new Service(null);
            Environment.SetEnvironmentVariable("BENDCALC_SERVICE_URL", service.Url + "api/");
            return service;
        });
        static readonly Lazy<Service> Outdated = new Lazy<Service>(() => new Service("9.0.0"));

        public static Service Backend => Main.Value;

        /// <summary>The app's settings, read only once the service's address is set.</summary>
        public static AppConfig Config
        {
            get { _ = Main.Value; return AppConfig.Instance; }
        }

        /// <summary>A second service whose minimum app version is above the app's.</summary>
        public static Service OutdatedBackend => Outdated.Value;

        /// <summary>Starts the app on a phone; a new data folder is a first run. Returns the folder.</summary>
        public static string Start(string folder = null)
        {
            _ = Main.Value;
            folder ??= Path.Combine(RunFolder, "phone-" + Guid.NewGuid().ToString("N"));
            // Apps and view models of earlier runs must not answer this run's messages.
            LeaveEarlierApp();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            PhoneHost.Out = new StringWriter();
            PhoneHost.NetworkAvailable = true;
            PhoneHost.Init(folder);
            PhoneHost.Start();
            // A user acts once the service's start-up answer is in: the terms, or the update notice
            // (the first answer of a process can come after the phone has settled).
            WaitFor(() => LocalState.Instance.CurrentTerms?.Text != null || PhoneHost.CurrentPage?.GetType().Name == "UpdateAppPage", 10);
            return folder;
        }

        /// <summary>Nothing but the phone holds the app (a test holds no element: its parents lead to the app).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LeaveEarlierApp()
        {
            if (PhoneHost.App != null) PhoneHost.Stop();
            Application.Current = null;
        }

        /// <summary>The app is left and started again on the same phone.</summary>
        public static void Restart(string folder)
        {
            PhoneHost.Stop();
            Start(folder);
        }

        /// <summary>A first run that agrees to the terms and is left at the front page.</summary>
        public static string StartAtFrontPage()
        {
            var folder = Start();
            Do("tap WelcomeBtnContinue", "check TermsAndConditionsCheckBoxAgreeToTermsAndConditions on", "tap TermsAndConditionsBtnContinue");
            AssertPage("FrontPage");
            return folder;
        }

        /// <summary>A new calculation with the first brand, grade and die type, up to its results.</summary>
        public static void CalculateFirstGrade()
        {
            Do("tap FrontPageBtnStartApp", "pick AppStep1PickerSteelBrand 0", "pick AppStep1PickerSteelType 0", "tap AppStep1BtnNext",
               "pick AppStep2PickerDieType 0", "tap AppStep2BtnNext");
            AssertPage("AppResults");
        }

        /// <summary>Runs each command as the phone's console would; any problem fails the test.</summary>
        public static void Do(params string[] lines)
        {
            foreach (var line in lines)
            {
                var parts = line.Split(' ', 2);
                var problem = Commands.Run(parts[0], parts.Length > 1 ? parts[1] : "");
                PhoneHost.Settle();
                Assert.True(problem == null, line + ": " + problem + "\n" + Screen.Render());
                Assert.True(PhoneHost.Errors.Count == 0, line + ": " + string.Join("\n", PhoneHost.Errors) + "\n" + PhoneHost.Out);
            }
        }

        public static void AssertPage(string name)
        {
            Assert.True(PhoneHost.CurrentPage?.GetType().Name == name, "expected " + name + " on screen:\n" + Screen.Render());
        }

        static T Get<T>(string id) where T : Element
        {
            var found = Screen.Find(id);
            Assert.True(found.Found, found.Error + "\n" + Screen.Render());
            return Assert.IsAssignableFrom<T>(found.Element);
        }

        /// <summary>What a label, button or entry shows.</summary>
        public static string Text(string id)
        {
            var e = Get<Element>(id);
            return e is Label l ? Screen.LabelText(l) : e is Button b ? b.Text : e is Entry en ? en.Text : Screen.SummaryText(e);
        }

        public static bool IsEnabled(string id) => Get<VisualElement>(id).IsEnabled;

        /// <summary>The rows a list shows (none while it is hidden).</summary>
        public static string[] Rows(string listId)
        {
            var found = Screen.Find(listId);
            var list = Assert.IsAssignableFrom<ListView>(found.Element);
            return found.Found ? Screen.Rows(list).Select(r => r.Text).ToArray() : new string[0];
        }

        public static double Number(string id) => double.Parse(Text(id), System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Lets the phone's time pass until the condition holds (or the time is up).</summary>
        public static bool WaitFor(Func<bool> condition, double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < seconds)
                PhoneHost.Pump(TimeSpan.FromMilliseconds(250));
            return condition();
        }

        /// <summary>The service stand-in as its own process on a free port of 127.0.0.1.</summary>
        public sealed class Service
        {
            public string Url { get; }
            public string Outbox { get; } = Path.Combine(RunFolder, "outbox-" + Guid.NewGuid().ToString("N"));

            public Service(string minimumAppVersion)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Url = $"http://127.0.0.1:{port}/";

                var output = new DirectoryInfo(AppContext.BaseDirectory);
                var configuration = output.Parent.Name;
                var root = output;
                while (root != null && !Directory.Exists(Path.Combine(root.FullName, ".git")) && !File.Exists(Path.Combine(root.FullName, "README.md")))
                    root = root.Parent;
                var dll = Path.Combine(root.FullName, "stubs", "BackendService", "bin", configuration, "net10.0", "BackendService.dll");
                var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
                foreach (var arg in new[] { dll, "--urls", Url.TrimEnd('/'), "--OutboxPath", Outbox })
                    start.ArgumentList.Add(arg);
                if (minimumAppVersion != null)
                {
                    start.ArgumentList.Add("--MinimumAppVersion");
                    start.ArgumentList.Add(minimumAppVersion);
                }
                var process = Process.Start(start);
                process.OutputDataReceived += (s, e) => { };
                process.ErrorDataReceived += (s, e) => { };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                AppDomain.CurrentDomain.ProcessExit += (s, e) =>
                {
                    try { process.Kill(true); process.WaitForExit(5000); } catch (InvalidOperationException) { }
                    try { Directory.Delete(RunFolder, true); } catch (IOException) { }
                };

                using var http = new HttpClient();
                for (var clock = Stopwatch.StartNew(); ; Thread.Sleep(100))
                {
                    try { http.Send(new HttpRequestMessage(HttpMethod.Get, Url)); break; }
                    catch (HttpRequestException) when (clock.Elapsed < TimeSpan.FromSeconds(30) && !process.HasExited) { }
                }
            }

            /// <summary>The text of every mail written to this address so far.</summary>
            public string[] MailsTo(string address) => Directory.GetFiles(Outbox)
                .Select(File.ReadAllText).Where(m => m.StartsWith("To: " + address + "\n")).ToArray();
        }
    }
}
