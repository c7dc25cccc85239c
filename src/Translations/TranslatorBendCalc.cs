/*
 * Works like the AppResources translator but reads the BendCalc resource set, with its own shared
 * instance and change event. Strings are looked up in ci, then in the current UI culture, and a
 * missing key comes back unchanged.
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
    public class TranslatorBendCalc : INotifyPropertyChanged
    {
        const string ResourceIdBendCalc = "SELROZA.BendCalc.Resx.BendCalc";
        /// <summary>
        /// Built through the resource-name constructor, so ci comes from the ILocalize service when
        /// the type is first used.
        /// </summary>
        public static TranslatorBendCalc Instance { get; } = new TranslatorBendCalc(ResourceIdBendCalc);

        public CultureInfo ci;
        string sourceResxPath = ResourceIdBendCalc;

        TranslatorBendCalc()
        {
        }

        TranslatorBendCalc(string resx)
        {
            sourceResxPath = resx;
            ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Invalidate()
        {
            // A null name tells listeners that all properties changed, so every binding through
            // the indexer reads its text again.
            PropertyChanged?.Invoke(Instance, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// The indexer always goes through the shared instance, so XAML can bind to a resource key
        /// directly.
        /// </summary>
        public string this[string text] => Instance.Translate(text);

        public string Translate(string resxKeyName)
        {
            if (string.IsNullOrEmpty(resxKeyName))
            {
                // An empty or null key returns "" and skips the resource lookup.
                return "";
            }

            ResourceManager resmgr = new ResourceManager(sourceResxPath, typeof(Translator).GetTypeInfo().Assembly);
            string ret = resmgr.GetString(resxKeyName, ci);

            if (ret == null)
            {
                // Second try without a culture, which falls back to the current UI culture.
                ret = resmgr.GetString(resxKeyName);
            }

            if (ret == null)
            {
                // If nothing is found, the key is shown as the text and the error is reported
                // without throwing.
                var ex = new ArgumentException($"Key '{resxKeyName}' was not found in resources '{sourceResxPath}' for culture '{ci.Name}'.", "Text");
                ret = resxKeyName;
                SELROZAErrorHandling.HandleException(ex, handleCase: true);
            }
            return ret;
        }
    }
}
