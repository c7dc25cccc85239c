/*
 * Works like TranslateBendCalcExtension but binds one-way to Translator.Instance and takes no
 * converter; Text becomes the "[Text]" indexer key.
 */
using System;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Extensions
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }
        

        /// <summary>
        /// The non-generic interface entry point forwards to the typed ProvideValue.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {

            var binding = new Binding();
            binding.Mode = BindingMode.OneWay;
            binding.Path = "[" + Text + "]";
            binding.Source = Translator.Instance;

            return binding;
        }
    }
}
