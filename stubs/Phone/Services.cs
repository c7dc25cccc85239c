// Stand-in for the phone platform (stubs/Phone): the services a phone's platform project registers
// in Xamarin.Forms' DependencyService: system styles, the store of Application.Properties, and the
// app's own platform interfaces (ILocalize, IMessage, INetworkStatus).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using SELROZA.BendCalc.Dependency;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELROZA.BendCalc.Phone
{
    /// <summary>The system styles (Device.Styles) that Application asks for; the app uses none.</summary>
    public sealed class PhoneSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Keeps Application.Properties in `properties.xml` of the data folder, so they survive a restart.</summary>
    public sealed class PhonePropertyStore : IDeserializer
    {
        static string FilePath => Path.Combine(PhoneHost.DataFolder, "properties.xml");
        static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath)) return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
            using (var stream = File.OpenRead(FilePath))
                return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(FilePath))
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }

    /// <summary>ILocalize: the phone's locale is $BENDCALC_PHONE_LOCALE (default en-US).</summary>
    public sealed class PhoneLocalize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
            => new CultureInfo(Environment.GetEnvironmentVariable("BENDCALC_PHONE_LOCALE") ?? "en-US");

        public TimeZoneInfo GetCurrentTimeZoneInfo() => TimeZoneInfo.Local;

        /// <summary>The app never asks for the countries.</summary>
        public List<KeyValuePair<string, string>> GetAllCountries() => new List<KeyValuePair<string, string>>();

        /// <summary>Applies the culture to the main thread and to threads started later, as the Android one does.</summary>
        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = ci;
        }
    }

    /// <summary>IMessage: a toast is printed as `TOAST: text`.</summary>
    public sealed class PhoneMessage : IMessage
    {
        public void LongAlert(string message) => PhoneHost.WriteLine("TOAST: " + Screen.Flatten(message));
        public void ShortAlert(string message) => PhoneHost.WriteLine("TOAST: " + Screen.Flatten(message));
    }

    /// <summary>INetworkStatus: what PhoneHost.NetworkAvailable says.</summary>
    public sealed class PhoneNetworkStatus : INetworkStatus
    {
        public bool NetworkAvailable() => PhoneHost.NetworkAvailable;
    }
}
