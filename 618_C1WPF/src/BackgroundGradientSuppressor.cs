using System.Windows;
using System.Windows.Media;

// ReSharper disable CheckNamespace

namespace C1.WPF
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Класс для скрытия градиента из фона
    /// </summary>
    public sealed class BackgroundGradientSuppressor : DependencyObject
    {
        public static Brush GetBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(BackgroundProperty);
        }
        public static void SetBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(BackgroundProperty, value);
        }

        // Using a DependencyProperty as the backing store for Background.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BackgroundProperty =
         DependencyProperty.RegisterAttached("Background", typeof(Brush), typeof(BackgroundGradientSuppressor),
          new PropertyMetadata(new SolidColorBrush(), OnBackgroundPropertyChanged));

        /// <summary>
        /// The attached brush only decides the element's visibility; it is never painted. A null
        /// brush, zero opacity, a solid colour with zero alpha or any linear gradient collapses the
        /// element.
        /// </summary>
        private static void OnBackgroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)d;
            var brush = (Brush)e.NewValue;
            // Reset first, so that setting an acceptable brush undoes an earlier collapse.
            element.Visibility = Visibility.Visible;
            if (brush == null || brush.Opacity == 0.0 ||
                (brush is SolidColorBrush && (brush as SolidColorBrush).Color.A == 0) ||
                brush is LinearGradientBrush)
            {
                element.Visibility = Visibility.Collapsed;
            }

        }
    }
}
