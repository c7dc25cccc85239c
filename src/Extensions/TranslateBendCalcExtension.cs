/*
 * A XAML markup extension that binds a property one-way to TranslatorBendCalc.Instance through its
 * indexer, using Text as the key and applying an optional Converter.
 */
using System;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Extensions
{
    [ContentProperty(nameof(Text))]
    public class TranslateBendCalcExtension : IMarkupExtension<BindingBase>
    {
        public TranslateBendCalcExtension()
        {
        }

        public string Text { get; set; }
        public IValueConverter Converter { get; set; }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            
            var binding = new Binding();
            binding.Mode = BindingMode.OneWay;
            // Builds an indexer path. For example, Text "Save" gives "[Save]", so the binding
            // reads Instance["Save"] and updates when the source reports a change to that item.
            binding.Path = "[" + Text + "]";
            binding.Source = TranslatorBendCalc.Instance;
            binding.Converter = Converter;

            return binding;
        }
    }
}
