// In no part: the type converters that 044's option classes name in their [TypeConverter] attributes. An options
// object shows its properties in a property grid, is written as its ToString text and read back through the
// constructor from that text (QR, PDF417, MicroPDF417, RSS expanded stacked); the GS1 composite options have no
// such constructor and are only expanded.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.BarCode
{
    /// <summary>Expands options of type <typeparamref name="T"/> and converts them to and from their text.</summary>
    internal abstract class BarCodeOptionsConverter<T> : ExpandableObjectConverter where T : BarCodeOptionsBase
    {
        /// <summary>Makes the options from their text; null where the options cannot be read from text.</summary>
        protected abstract T FromString(string text);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) && FromString(null) != null || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                T options = FromString(s);
                if (options != null)
                    return options;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T)
                return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    internal class QRCodeConverter : BarCodeOptionsConverter<QRCodeOptions>
    {
        protected override QRCodeOptions FromString(string text) { return text == null ? new QRCodeOptions() : new QRCodeOptions(text); }
    }

    internal class PDF417Converter : BarCodeOptionsConverter<PDF417Options>
    {
        protected override PDF417Options FromString(string text) { return text == null ? new PDF417Options() : new PDF417Options(text); }
    }

    internal class MicroPDF417OptionsConverter : BarCodeOptionsConverter<MicroPDF417Options>
    {
        protected override MicroPDF417Options FromString(string text) { return text == null ? new MicroPDF417Options() : new MicroPDF417Options(text); }
    }

    internal class RssExpandedStackedConverter : BarCodeOptionsConverter<RssExpandedStackedOptions>
    {
        protected override RssExpandedStackedOptions FromString(string text) { return text == null ? new RssExpandedStackedOptions() : new RssExpandedStackedOptions(text); }
    }

    internal class GS1CompositeOptionsConverter : BarCodeOptionsConverter<GS1CompositeOptions>
    {
        protected override GS1CompositeOptions FromString(string text) { return null; }
    }
}
