// Stand-in for the phone platform (stubs/Phone): what Xamarin.Forms asks of a platform
// (Device.PlatformServices, Device.Info, the animation ticker, sizes), done in-process with a
// 360x640 portrait Android phone in mind.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELROZA.BendCalc.Phone
{
    /// <summary>The IPlatformServices of the stand-in phone (RuntimePlatform is Android).</summary>
    public sealed class PhonePlatformServices : IPlatformServices
    {
        readonly MainThread _main;
        readonly HashSet<System.Threading.Timer> _timers = new HashSet<System.Threading.Timer>();
        int _generation;

        public PhonePlatformServices(MainThread main) { _main = main; }

        public bool IsInvokeRequired => !_main.IsMainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => _main.Post(action);
        public Ticker CreateTicker() => new PhoneTicker(_main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>Android's font sizes, in device-independent units.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Caption => 12,
            NamedSize.Body or NamedSize.Subtitle => 16,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            _ => 14,
        };

        /// <summary>Every control measures 40x40: nothing the screen shows depends on its real size.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(40, 40));

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("the phone stand-in has no file store");
        public void OpenUriAction(Uri uri) => PhoneHost.WriteLine("OPEN URI: " + uri);
        public void QuitApplication() => PhoneHost.RequestQuit();

        /// <summary>Device.StartTimer: each tick runs on the main thread; true starts the next interval.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            int generation = _generation;
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ => _main.Post(() =>
            {
                if (generation == _generation && callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    lock (_timers) _timers.Remove(timer);
            }));
            // Held here, as a timer nobody holds may be collected before it fires.
            lock (_timers) _timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Stops every timer started so far (a new app run starts without them).</summary>
        public void CancelTimers()
        {
            _generation++;
            lock (_timers)
            {
                foreach (var t in _timers) t.Dispose();
                _timers.Clear();
            }
        }
    }

    /// <summary>The animation clock: while an animation runs it ticks every 16 ms on the main thread.</summary>
    public sealed class PhoneTicker : Ticker
    {
        readonly MainThread _main;
        System.Threading.Timer _timer;
        int _signalQueued;

        public PhoneTicker(MainThread main) { _main = main; }

        /// <summary>True while some animation runs.</summary>
        public static bool Running { get; private set; }

        protected override void EnableTimer()
        {
            Running = true;
            _timer?.Dispose();
            _timer = new System.Threading.Timer(_ =>
            {
                // At most one tick waits in the queue.
                if (Interlocked.Exchange(ref _signalQueued, 1) == 0)
                    _main.Post(() => { _signalQueued = 0; if (Running) SendSignals(-1); });
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            Running = false;
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>A phone of 360x640 device-independent units at 3x (1080x1920 pixels), portrait.</summary>
    public sealed class PhoneDeviceInfo : DeviceInfo
    {
        public const double Width = 360, Height = 640;

        public PhoneDeviceInfo() { CurrentOrientation = DeviceOrientation.Portrait; }

        public override Size PixelScreenSize => new Size(Width * 3, Height * 3);
        public override Size ScaledScreenSize => new Size(Width, Height);
        public override double ScalingFactor => 3;
    }
}
