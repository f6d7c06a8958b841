using System.Windows;
using C1.WPF.Core;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Contains attached properties for image in <see cref="C1RichTextBox"/>
    /// </summary>
    public static class ImageAttach
    {
        /// <summary>
        /// Shared template that shows the bound value as an image, stretched to fill its slot.
        /// Parsed once, when the class is first used.
        /// </summary>
        public static readonly DataTemplate ImageTemplate = XamlReaderEx.Parse<DataTemplate>(
            @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                            xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                <Image Source=""{Binding}"" Stretch=""Fill"" />
            </DataTemplate>");

        /// <summary>
        /// Identifies the Stream attached property.
        /// </summary>
        public static readonly DependencyProperty StreamProperty = DependencyProperty.RegisterAttached(
            "Stream", typeof(byte[]), typeof(ImageAttach), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Format attached property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty = DependencyProperty.RegisterAttached(
            "Format", typeof(string), typeof(ImageAttach), new PropertyMetadata("image"));

        /// <summary>
        /// Identifies the Height attached property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyProperty.RegisterAttached(
            "Height", typeof(double), typeof(ImageAttach), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Identifies the Width attached property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty.RegisterAttached(
            "Width", typeof(double), typeof(ImageAttach), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Internal flag with no public accessors. It defaults to false.
        /// </summary>
        internal static readonly DependencyProperty IsUriSourceProperty = DependencyProperty.RegisterAttached(
            "IsUriSource", typeof(bool), typeof(ImageAttach), new PropertyMetadata(false));

        /// <summary>
        /// Returns the Stream attached property for the specified object.
        /// </summary>
        public static byte[] GetStream(DependencyObject obj) => (byte[])obj.GetValue(StreamProperty);

        /// <summary>
        /// Sets the Stream attached property for the specified object.
        /// </summary>
        public static void SetStream(DependencyObject obj, byte[] value) => obj.SetValue(StreamProperty, value);

        /// <summary>
        /// Returns the Format attached property for the specified object.
        /// </summary>
        public static string GetFormat(DependencyObject obj) => (string)obj.GetValue(FormatProperty);

        /// <summary>
        /// Sets the Format attached property for the specified object.
        /// </summary>
        public static void SetFormat(DependencyObject obj, string value) => obj.SetValue(FormatProperty, value);
    }
}
