using System;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Provides attached properties for binding image to <see cref="C1.Xaml.C1DataTemplateSelector"/>.
    /// </summary>
    public static class ImageAttach
    {
        /// <summary>
        /// Identifies the Stream attached property.
        /// </summary>
        public static readonly DependencyProperty StreamProperty =
            DependencyProperty.RegisterAttached("Stream", typeof(byte[]), typeof(ImageAttach), new PropertyMetadata(default(byte[])));

        /// <summary>
        /// Identifies the Format attached property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.RegisterAttached("Format", typeof(string), typeof(ImageAttach), new PropertyMetadata("image"));

        /// <summary>
        /// Identifies the Height attached property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.RegisterAttached("Height", typeof(double), typeof(ImageAttach), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Identifies the Width attached property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.RegisterAttached("Width", typeof(double), typeof(ImageAttach), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Flag attached to an image, false unless set. Width and Height above default to NaN, the
        /// XAML value for an unset size, and Format defaults to "image".
        /// </summary>
        internal static readonly DependencyProperty IsUriSourceProperty =
            DependencyProperty.RegisterAttached("IsUriSource", typeof(bool), typeof(ImageAttach), new PropertyMetadata(false));

        /// <summary>
        /// There is one template per thread, because XAML objects belong to the UI thread that
        /// created them and each window has its own thread.
        /// </summary>
        [ThreadStatic]
        private static DataTemplate _imageTemplate;
        public static DataTemplate ImageTemplate
        {
            get
            {
                // Created lazily on the first read on each thread, then reused.
                if (_imageTemplate == null)
                {
                    // The Image binds its Source to the data context itself and stretches to fill
                    // whatever size it is given, ignoring aspect ratio.
                    _imageTemplate = PlatformIndependent.C1LoadXaml<DataTemplate>(@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                                        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                            <Image Source=""{Binding}"" Stretch=""Fill"" />
                        </DataTemplate>");
                }
                return _imageTemplate;
            }
        }

        /// <summary>
        /// Gets the Stream property. This dependency property indicates Stream.
        /// </summary>
        /// <param name="obj">Dependency object from which the property value is read.</param>
        /// <returns>
        /// Stream
        /// </returns>
        public static byte[] GetStream(DependencyObject obj) => (byte[])obj.GetValue(StreamProperty);

        /// <summary>
        /// Sets the value of the <see cref="StreamProperty"/> dependency property.
        /// </summary>
        /// <param name="obj">Dependency object on which the property value is set.</param>
        /// <param name="value"></param>
        public static void SetStream(DependencyObject obj, byte[] value) => obj.SetValue(StreamProperty, value);

        /// <summary>
        /// Gets the Format property. This dependency property indicates Format.
        /// </summary>
        /// <param name="obj">Dependency object from which the property value is read.</param>
        /// <returns>
        /// Format
        /// </returns>
        public static string GetFormat(DependencyObject obj) => (string)obj.GetValue(FormatProperty);

        /// <summary>
        /// Sets the value of the <see cref="FormatProperty" /> dependency property.
        /// </summary>
        /// <param name="obj">Dependency object on which the property value is set.</param>
        /// <param name="value"></param>
        public static void SetFormat(DependencyObject obj, string value) => obj.SetValue(FormatProperty, value);
    }
}
