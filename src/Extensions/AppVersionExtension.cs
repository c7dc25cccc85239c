/*
 * A XAML markup extension that returns the translated "ExtVersionNumber" text, a space, and
 * AppConfig's AppVersion. It builds a plain string, not a binding, so the value is computed once
 * when the XAML loads.
 */
using System;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Extensions
{
    [ContentProperty("Text")]
    public class AppVersionExtension : IMarkupExtension
    {
        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return Translator.Instance.Translate("ExtVersionNumber") + " " + AppConfig.Instance.AppVersion;
        }
    }
}
