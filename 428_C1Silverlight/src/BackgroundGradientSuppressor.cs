/*
 * Provides an attached Background property that only shows or hides the element it is attached to.
 * Each time the brush changes, the element is made visible and is then collapsed if the brush
 * would draw nothing or is a linear gradient.
 */
using System.Windows;
using System.Windows.Media;

namespace C1.Silverlight
{
    public sealed class BackgroundGradientSuppressor : DependencyObject
    {
        /// <summary>
        /// The default is a new SolidColorBrush.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.RegisterAttached(
            "Background",
            typeof(Brush),
            typeof(BackgroundGradientSuppressor),
            new PropertyMetadata(new SolidColorBrush(), new PropertyChangedCallback(OnBackgroundPropertyChanged)));

        public static Brush GetBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(BackgroundProperty);
        }

        public static void SetBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(BackgroundProperty, value);
        }

        private static void OnBackgroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElement targets are supported, because this cast throws for any other
            // object.
            FrameworkElement element = (FrameworkElement)d;
            Brush brush = (Brush)e.NewValue;
            // Visibility is reset first so that an element collapsed by an earlier brush appears
            // again when a drawable brush is set.
            element.Visibility = Visibility.Visible;
            if (brush == null || brush.Opacity == 0d || (brush is SolidColorBrush && (brush as SolidColorBrush).Color.A == 0 || brush is LinearGradientBrush))
            {
                element.Visibility = Visibility.Collapsed;
            }
        }

        public BackgroundGradientSuppressor()
        {
        }
    }
}
