/*
 * Fetches localized strings from the AppResources resource set in a culture supplied by the
 * platform ILocalize service, through one shared instance. Bindings read strings through the
 * indexer, and Invalidate makes them read every string again, for example after ci is changed.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Globalization;
using SELROZA.BendCalc.Dependency;
using SELROZA.BendCalc.ErrorHandling;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Translations
{
    public class Translator : INotifyPropertyChanged
    {
        const string ResourceId = "SELROZA.BendCalc.Resx.AppResources";
        /// <summary>
        /// The shared instance; its constructor fills ci from the ILocalize service the first time
        /// the type is used.
        /// </summary>
        public static Translator Instance { get; } = new Translator(ResourceId);

        public CultureInfo ci;
        string sourceResxPath = ResourceId;

        Translator()
        {
        }

        Translator(string resx)
        {
            sourceResxPath = resx;
            ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Invalidate()
        {
            // A null property name means every property changed, so each indexer binding fetches
            // its string again.
            PropertyChanged?.Invoke(Instance, new PropertyChangedEventArgs(null));
        }

        public string this[string text] => Instance.Translate(text);

        public string Translate(string resxKeyName)
        {
            if (string.IsNullOrEmpty(resxKeyName))
            {
                return "";
            }

            ResourceManager resmgr = new ResourceManager(sourceResxPath, typeof(Translator).GetTypeInfo().Assembly);
            string ret = resmgr.GetString(resxKeyName, ci);

            if (ret == null)
            {
                // If ci has no entry, the lookup uses the resource manager's default culture, the
                // current UI culture.
                ret = resmgr.GetString(resxKeyName);
            }

            if (ret == null)
            {
                // If no culture has the key, the key itself is returned (a missing "Save" shows as
                // Save) and the exception goes to the handler instead of being thrown.
                var ex = new ArgumentException($"Key '{resxKeyName}' was not found in resources '{sourceResxPath}' for culture '{ci.Name}'.", "Text");
                ret = resxKeyName;
                SELROZAErrorHandling.HandleException(ex, handleCase: true);
            }
            return ret;
        }
    }
}
