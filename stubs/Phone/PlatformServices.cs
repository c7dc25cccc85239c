// Stand-in for the phone platform (stubs/Phone): what Xamarin.Forms asks of a platform
// (Device.PlatformServices, Device.Info, the animation ticker, text measuring, a file store),
// done in-process with a 360x640 portrait Android phone in mind.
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
        readonly object _timersLock = new object();
        readonly HashSet<System.Threading.Timer> _timers = new HashSet<System.Threading.Timer>();
        int _generation;

        public PhonePlatformServices(MainThread main) { _main = main; }

        public bool IsInvokeRequired => !_main.IsMainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _main.Post(action);

        public Ticker CreateTicker() => new PhoneTicker(_main);

        public Assembly[] GetAssemblies()
        {
            // The app's assembly is loaded by then (PhoneHost.Init touches it), so DependencyService
            // and the XAML type lookups see it.
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
        }

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
                return string.Concat(bytes.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Android's font sizes, in device-independent units.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Default:
                    if (targetElementType != null && (typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType)))
                        return 18;
                    return 14;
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

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => TextMeasure.Measure(view, widthConstraint, heightConstraint);

        /// <summary>No network for images here: a URI image stays empty.</summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);

        public IIsolatedStorageFile GetUserStoreForApplication()
            => new FolderStorage(Path.Combine(PhoneHost.DataFolder ?? Path.GetTempPath(), "isolated"));

        public void OpenUriAction(Uri uri) => PhoneHost.WriteLine("OPEN URI: " + uri);

        public void QuitApplication() => PhoneHost.RequestQuit();

        /// <summary>
        /// Device.StartTimer: a real timer whose ticks run on the main thread; the callback's true
        /// starts the next interval after the callback ran (as Android's Handler.PostDelayed does).
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            if (callback == null) return;
            if (interval < TimeSpan.Zero) interval = TimeSpan.Zero;
            int generation = Volatile.Read(ref _generation);
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ => _main.Post(() =>
            {
                bool again = false;
                try
                {
                    if (generation == Volatile.Read(ref _generation))
                        again = callback();
                }
                finally
                {
                    if (again && generation == Volatile.Read(ref _generation))
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        DropTimer(timer);
                }
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (_timersLock) _timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Timers started and not yet finished.</summary>
        public int ActiveTimers { get { lock (_timersLock) return _timers.Count; } }

        /// <summary>Stops every timer started so far (a new app run starts without them).</summary>
        public void CancelTimers()
        {
            Interlocked.Increment(ref _generation);
            System.Threading.Timer[] all;
            lock (_timersLock)
            {
                all = _timers.ToArray();
                _timers.Clear();
            }
            foreach (var t in all) t.Dispose();
        }

        void DropTimer(System.Threading.Timer timer)
        {
            lock (_timersLock) _timers.Remove(timer);
            timer.Dispose();
        }
    }

    /// <summary>
    /// The animation clock: while an animation runs it ticks every 16 ms on the main thread, so
    /// FadeTo and friends end after their real length (pump the queue to let them finish).
    /// </summary>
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
                if (Interlocked.Exchange(ref _signalQueued, 1) == 1) return;
                _main.Post(() =>
                {
                    Volatile.Write(ref _signalQueued, 0);
                    if (Running) SendSignals(-1);
                });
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

    /// <summary>
    /// Rough measure of what a native control would need, so Xamarin.Forms layouts get sizes:
    /// text is 0.55 x font size wide a character and 1.2 x font size high a line.
    /// </summary>
    public static class TextMeasure
    {
        public static SizeRequest Measure(VisualElement view, double widthConstraint, double heightConstraint)
        {
            double wc = double.IsNaN(widthConstraint) || widthConstraint <= 0 ? double.PositiveInfinity : widthConstraint;
            Size size;
            switch (view)
            {
                case Label l:
                    size = Text(Screen.LabelText(l), l.FontSize, wc);
                    break;
                case Button b:
                    size = Text(b.Text, b.FontSize, Math.Max(0, wc - 32));
                    size = new Size(Math.Max(88, size.Width + 32), Math.Max(48, size.Height + 24));
                    break;
                case Entry e:
                    size = Text(string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text, e.FontSize, double.PositiveInfinity);
                    size = new Size(Math.Max(100, size.Width + 16), size.Height + 26);
                    break;
                case Editor ed:
                    size = Text(ed.Text, ed.FontSize, wc);
                    size = new Size(double.IsInfinity(wc) ? 200 : wc, Math.Max(100, size.Height + 26));
                    break;
                case Picker p:
                    size = Text(p.SelectedItem?.ToString() ?? p.Title, p.FontSize, double.PositiveInfinity);
                    size = new Size(Math.Max(100, size.Width + 16), size.Height + 26);
                    break;
                case DatePicker _:
                case TimePicker _:
                    size = new Size(120, 46);
                    break;
                case Switch _: size = new Size(51, 31); break;
                case CheckBox _: size = new Size(32, 32); break;
                case Slider _: size = new Size(double.IsInfinity(wc) ? 200 : wc, 32); break;
                case Stepper _: size = new Size(100, 40); break;
                case ActivityIndicator _: size = new Size(40, 40); break;
                case ProgressBar _: size = new Size(double.IsInfinity(wc) ? 200 : wc, 4); break;
                case ListView lv:
                    int rows = lv.ItemsSource is System.Collections.IEnumerable items ? items.Cast<object>().Count() : 0;
                    size = new Size(double.IsInfinity(wc) ? 360 : wc, 44 * Math.Max(1, rows));
                    break;
                case Image _:
                case ImageButton _:
                    size = new Size(24, 24);
                    break;
                default:
                    size = new Size(40, 40);
                    break;
            }
            double w = Math.Min(size.Width, wc);
            double h = double.IsNaN(heightConstraint) || heightConstraint <= 0 ? size.Height : Math.Min(size.Height, heightConstraint);
            return new SizeRequest(new Size(w, h), new Size(Math.Min(w, 40), h));
        }

        static Size Text(string text, double fontSize, double widthConstraint)
        {
            if (fontSize <= 0 || double.IsNaN(fontSize)) fontSize = 14;
            double charWidth = fontSize * 0.55, lineHeight = fontSize * 1.2;
            if (string.IsNullOrEmpty(text)) return new Size(0, lineHeight);
            int perLine = double.IsInfinity(widthConstraint) ? int.MaxValue : Math.Max(1, (int)Math.Floor(widthConstraint / charWidth));
            int lines = 0, widest = 0;
            foreach (var paragraph in text.Replace("\r", "").Split('\n'))
            {
                int len = paragraph.Length;
                if (len <= perLine) { lines++; widest = Math.Max(widest, len); }
                else { lines += (int)Math.Ceiling(len / (double)perLine); widest = perLine; }
            }
            return new Size(widest * charWidth, lines * lineHeight);
        }
    }

    /// <summary>Xamarin.Forms' per-app file store, kept in a folder of the phone's data folder.</summary>
    public sealed class FolderStorage : IIsolatedStorageFile
    {
        readonly string _root;

        public FolderStorage(string root) { _root = root; }

        string Full(string path) => Path.Combine(_root, path ?? "");

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            var full = Full(path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            return Task.FromResult<Stream>(new FileStream(full, mode, access, share));
        }
    }
}
