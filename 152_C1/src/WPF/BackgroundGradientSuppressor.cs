using System.Windows;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Класс, обеспечивающий независимое от <see cref="Background"/ >поведение элемента интерфейса со значением Background равным null.
    /// </summary>
    public sealed class BackgroundGradientSuppressor : DependencyObject
    {
        #region Background

        /// <summary>
        /// Описывает свойство <see cref="Background"/> для класса <see cref="BackgroundGradientSuppressor" />.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.RegisterAttached("Background", typeof(Brush), typeof(BackgroundGradientSuppressor), new PropertyMetadata(new SolidColorBrush(), OnBackgroundPropertyChanged));
        
        /// <summary>
        /// Возвращает значение заливки свойства <see cref="BackgroundProperty"/>.
        /// </summary>
        /// <param name="obj">Объект, который является свойством <see cref="BackgroundProperty"/>.</param>
        /// <returns>Заливка свойства <see cref="BackgroundProperty"/>.</returns>
        public static Brush GetBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(BackgroundProperty);
        }

        /// <summary>
        /// Устанавливает значение, описывающее заливку свойства <see cref="BackgroundProperty"/>.
        /// </summary>
        /// <param name="obj">Объект, который является свойством <see cref="BackgroundProperty"/>.</param>
        /// <param name="value">Заливка свойства <see cref="BackgroundProperty"/>.</param>
        public static void SetBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(BackgroundProperty, value);
        }

        /// <summary>
        /// Вызывается при изменении значения свойства-зависимости <see cref="BackgroundProperty" />.
        /// </summary>
        /// <param name="d">Для событий свойства элемента, объект <see cref="DependencyObject"/>, вычисляющий это свойство.  Для присоединенных свойств объект onoffed <see cref="DependencyObject"/>, для которого устанавливается значение свойства.</param>
        /// <param name="e">Информация о событии.</param>
        private static void OnBackgroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The attached property is set on the element it controls; it must be a
            // FrameworkElement or the cast throws.
            var scroll = (FrameworkElement)d;
            var newBrush = (Brush)e.NewValue;
            // Visible is restored first, so setting a visible brush after a hidden one shows the
            // element again.
            scroll.Visibility = Visibility.Visible;
            // The element is collapsed for null, fully transparent and all linear gradient
            // brushes; other brushes keep it visible.
            if (newBrush == null ||
                newBrush.Opacity == 0.0 ||
                (newBrush is SolidColorBrush && (newBrush as SolidColorBrush).Color.A == 0) ||
                (newBrush is LinearGradientBrush))
            {
                scroll.Visibility = Visibility.Collapsed;
            }
        }

        #endregion
    }
}
