/*
 * Converts between language names from the BendCalc resource strings and culture codes, and
 * applies a culture to the app. The two mappings and AllowedCulture share one set of 18 codes and
 * fall back to English, so a new language needs a line in all three. SetupInitCulture and
 * SetCulture push a culture into both resource classes, the platform locale through ILocalize, and
 * both translators. Only after that do they call Invalidate on the translators. Both use dot
 * separators: SetupInitCulture always sets them, SetCulture only when the number separator is a
 * comma.
 */
using System.Globalization;
using Xamarin.Forms;
using SELROZA.BendCalc.Dependency;
using SELROZA.BendCalc.Resx;

namespace SELROZA.BendCalc.Translations
{
    using BendCalc = global::SELROZA.BendCalc.Resx.BendCalc;

    public static class TranslationHelper
    {
        /// <summary>
        /// Matches by exact, case-sensitive equality against the resource values; for example, the
        /// Language_DE string gives "de-DE". Any other input, including the English name, gives
        /// "en-US".
        /// </summary>
        public static string GetCodeByLanguage(string language)
        {
            if (language == BendCalc.Language_ES)
                return "es-ES";
            if (language == BendCalc.Language_FR)
                return "fr-FR";
            if (language == BendCalc.Language_HU)
                return "hu-HU";
            if (language == BendCalc.Language_DE)
                return "de-DE";
            if (language == BendCalc.Language_NL)
                return "nl-NL";
            if (language == BendCalc.Language_PT)
                return "pt-PT";
            if (language == BendCalc.Language_TR)
                return "tr-TR";
            if (language == BendCalc.Language_FI)
                return "fi-FI";
            if (language == BendCalc.Language_IT)
                return "it-IT";
            if (language == BendCalc.Language_KR)
                return "ko-KR";
            if (language == BendCalc.Language_RU)
                return "ru-RU";
            if (language == BendCalc.Language_SE)
                return "sv-SE";
            if (language == BendCalc.Language_CN)
                return "zh-CN";
            if (language == BendCalc.Language_JP)
                return "ja-JP";
            if (language == BendCalc.Language_CZ)
                return "cs-CZ";
            if (language == BendCalc.Language_PL)
                return "pl-PL";
            if (language == BendCalc.Language_ID)
                return "id-ID";
            if (language == BendCalc.Language_TH)
                return "th-TH";
            return "en-US";
        }


        /// <summary>
        /// The reverse of GetCodeByLanguage; each code added there needs a matching line here.
        /// </summary>
        public static string GetLanguageTranslationByCultureInfo(string info)
        {
            // Codes must match exactly, so "de-AT" or "de-de" returns the English name.
            if (info == "es-ES") return BendCalc.Language_ES;
            if (info == "fr-FR") return BendCalc.Language_FR;
            if (info == "hu-HU") return BendCalc.Language_HU;
            if (info == "de-DE") return BendCalc.Language_DE;
            if (info == "nl-NL") return BendCalc.Language_NL;
            if (info == "pt-PT") return BendCalc.Language_PT;
            if (info == "tr-TR") return BendCalc.Language_TR;
            if (info == "fi-FI") return BendCalc.Language_FI;
            if (info == "it-IT") return BendCalc.Language_IT;
            if (info == "ko-KR") return BendCalc.Language_KR;
            if (info == "ru-RU") return BendCalc.Language_RU;
            if (info == "sv-SE") return BendCalc.Language_SE;
            if (info == "zh-CN") return BendCalc.Language_CN;
            if (info == "ja-JP") return BendCalc.Language_JP;
            if (info == "cs-CZ") return BendCalc.Language_CZ;
            if (info == "pl-PL") return BendCalc.Language_PL;
            if (info == "th-TH") return BendCalc.Language_TH;
            if (info == "id-ID") return BendCalc.Language_ID;
            return BendCalc.Language_EN;
        }

        public static string SetupInitCulture()
        {
            // Other platforms change no culture and only report "en-US".
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                // The device culture is narrowed to the allowed list, so a device set to "de-AT"
                // ends up with "en-US".
                var ci = new CultureInfo(AllowedCulture(DependencyService.Get<ILocalize>().GetCurrentCultureInfo().Name));

                // Set on a newly built, writable CultureInfo, so these assignments do not throw;
                // every language, de-DE included, then shows and parses numbers with a dot.
                ci.NumberFormat.NumberDecimalSeparator = ".";
                ci.NumberFormat.PercentDecimalSeparator = ".";
                ci.NumberFormat.CurrencyDecimalSeparator = ".";

                AppResources.Culture = ci;
                BendCalc.Culture = ci;
                DependencyService.Get<ILocalize>().SetLocale(ci);
                Translator.Instance.ci = ci;
                TranslatorBendCalc.Instance.ci = ci;
                // Invalidate runs after both translators hold the new culture, so any text they
                // refresh uses it.
                Translator.Instance.Invalidate();
                TranslatorBendCalc.Instance.Invalidate();

                return ci.Name;
            }

            return "en-US";
        }

        private static string AllowedCulture(string info)
        {
            // Exact-match whitelist of the same 18 codes the mappings use; anything else becomes
            // "en-US".
            if (info == "es-ES" ||
                info == "fr-FR" ||
                info == "hu-HU" ||
                info == "de-DE" ||
                info == "nl-NL" ||
                info == "pt-PT" ||
                info == "tr-TR" ||
                info == "fi-FI" ||
                info == "it-IT" ||
                info == "ko-KR" ||
                info == "ru-RU" ||
                info == "sv-SE" ||
                info == "zh-CN" ||
                info == "ja-JP" ||
                info == "cs-CZ" ||
                info == "pl-PL" ||
                info == "th-TH" ||
                info == "id-ID"
            )
                return info;
            return "en-US";
        }

        public static void SetCulture(CultureInfo ci)
        {
            // Nothing happens when the name equals the current resource culture, even if the
            // object differs.
            if (AppResources.Culture == null || ci.Name != AppResources.Culture.Name) // if not same as previously
            {
                // Mutates the caller's CultureInfo, which must be writable; a read-only one, such
                // as one from CultureInfo.GetCultureInfo, throws InvalidOperationException here.
                // Other cultures keep their own separators.
                if (ci.NumberFormat.NumberDecimalSeparator == ",")
                {
                    ci.NumberFormat.NumberDecimalSeparator = ".";
                    ci.NumberFormat.PercentDecimalSeparator = ".";
                    ci.NumberFormat.CurrencyDecimalSeparator = ".";
                }

                // Compares references, not names: the block runs unless both translators already
                // hold this exact object.
                if (Translator.Instance.ci != ci || TranslatorBendCalc.Instance.ci != ci) // compare culture and set if differs.
                {
                    AppResources.Culture = ci;
                    BendCalc.Culture = ci;
                    DependencyService.Get<ILocalize>().SetLocale(ci); // set the Thread for locale-aware methods
                    Translator.Instance.ci = ci;
                    TranslatorBendCalc.Instance.ci = ci;
                    Translator.Instance.Invalidate();
                    TranslatorBendCalc.Instance.Invalidate();
                }
            }
        }

        public static CultureInfo GetCurrentCulture()
        {
            // Returns a new, unapplied CultureInfo for the allowed device culture with its own
            // separators, for example a comma for de-DE; it calls ILocalize on every platform.
            return new CultureInfo(AllowedCulture(DependencyService.Get<ILocalize>().GetCurrentCultureInfo().Name));
        }
    }
}
