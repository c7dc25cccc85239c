// Stand-in for the phone platform (stubs/Phone): the services a phone's platform project registers
// in Xamarin.Forms' DependencyService: system styles, the store of Application.Properties, and the
// app's own platform interfaces (ILocalize, IMessage, INetworkStatus).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using SELROZA.BendCalc.Dependency;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELROZA.BendCalc.Phone
{
    /// <summary>The system styles (Device.Styles) that Application asks the platform for.</summary>
    public sealed class PhoneSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(16);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
            return resources;
        }

        static Style LabelStyle(double fontSize)
            => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };
    }

    /// <summary>
    /// Keeps Application.Properties in `properties.xml` of the data folder (DataContractSerializer,
    /// as the Xamarin.Forms platforms do), so saved values survive a restart.
    /// </summary>
    public sealed class PhonePropertyStore : IDeserializer
    {
        public const string FileName = "properties.xml";

        public static string FilePath => Path.Combine(PhoneHost.DataFolder, FileName);

        static DataContractSerializer Serializer() => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            // Application.Properties waits for this task with .Result, so it completes at once.
            IDictionary<string, object> result = new Dictionary<string, object>();
            try
            {
                if (File.Exists(FilePath))
                {
                    using (var stream = File.OpenRead(FilePath))
                    using (var reader = XmlDictionaryReader.CreateTextReader(stream, XmlDictionaryReaderQuotas.Max))
                    {
                        if (Serializer().ReadObject(reader) is IDictionary<string, object> read)
                            result = read;
                    }
                }
            }
            catch (Exception ex)
            {
                PhoneHost.WriteLine("WARNING: could not read " + FilePath + ": " + ex.Message + " (starting with empty properties)");
            }
            return Task.FromResult(result);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(PhoneHost.DataFolder);
            var copy = new Dictionary<string, object>(properties ?? new Dictionary<string, object>());
            var temp = FilePath + ".tmp";
            using (var stream = File.Create(temp))
            using (var writer = XmlDictionaryWriter.CreateTextWriter(stream))
            {
                Serializer().WriteObject(writer, copy);
            }
            File.Move(temp, FilePath, true);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// ILocalize: the phone's locale comes from BENDCALC_PHONE_LOCALE (default en-US); SetLocale
    /// applies a culture to the main thread and to threads started later, as the Android one does.
    /// </summary>
    public sealed class PhoneLocalize : ILocalize
    {
        public static string DeviceLocale
        {
            get
            {
                var fromEnv = Environment.GetEnvironmentVariable("BENDCALC_PHONE_LOCALE");
                return string.IsNullOrWhiteSpace(fromEnv) ? "en-US" : fromEnv.Trim();
            }
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            try { return new CultureInfo(DeviceLocale); }
            catch (CultureNotFoundException) { return new CultureInfo("en-US"); }
        }

        public TimeZoneInfo GetCurrentTimeZoneInfo() => TimeZoneInfo.Local;

        /// <summary>Every country as (ISO 3166 two-letter code, English name), sorted by name.</summary>
        public List<KeyValuePair<string, string>> GetAllCountries()
        {
            var seen = new Dictionary<string, string>();
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    var region = new RegionInfo(culture.Name);
                    if (region.TwoLetterISORegionName.Length == 2 && !seen.ContainsKey(region.TwoLetterISORegionName))
                        seen[region.TwoLetterISORegionName] = region.EnglishName;
                }
                catch (ArgumentException) { }
            }
            return seen.OrderBy(kv => kv.Value, StringComparer.OrdinalIgnoreCase).ToList();
        }

        public void SetLocale(CultureInfo ci)
        {
            if (ci == null) return;
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
        }
    }

    /// <summary>IMessage: a toast is printed as `TOAST: text` (and kept in PhoneHost.Toasts).</summary>
    public sealed class PhoneMessage : IMessage
    {
        public void LongAlert(string message) => PhoneHost.Toast(message);
        public void ShortAlert(string message) => PhoneHost.Toast(message);
    }

    /// <summary>INetworkStatus: the network is there unless PhoneHost.NetworkAvailable is set to false.</summary>
    public sealed class PhoneNetworkStatus : INetworkStatus
    {
        public bool NetworkAvailable() => PhoneHost.NetworkAvailable;
    }
}
