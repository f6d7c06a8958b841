using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.Silverlight
{
    /// <summary>
    /// This class displays a message box when the Nag attached property is set on an element.
    /// </summary>
    public class C1NagScreen
    {
        /// <summary>
        /// Shared by every element in the application, so the message appears at most once per run.
        /// </summary>
        private static bool AlreadyNagged = false;

        /// <summary>
        /// Registers an attached property of this class and tells us to show a nag screen when it is set.
        /// </summary>
        public static readonly DependencyProperty NagProperty =
            DependencyProperty.RegisterAttached("Nag", typeof(bool), typeof(C1NagScreen),
                new PropertyMetadata((DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                {
                    // Skipping design mode keeps the designer from showing the message box.
                    if (PlatformIndependent.IsInDesignMode(s))
                        return;

                    // Throws if the property is attached to an object that is not a
                    // FrameworkElement.
                    FrameworkElement fe = (FrameworkElement)s;
                    // Every value change adds a handler, and Loaded can fire repeatedly; the flag
                    // below limits this to one message.
                    fe.Loaded += (object param0, RoutedEventArgs param1) =>
                            {
                                if (!AlreadyNagged)
                                {
                                    // Set before the modal Show, so a Loaded event raised while
                                    // the box is open shows nothing.
                                    AlreadyNagged = true;

                                    MessageBox.Show("Thank you for evaluating VelteNor Studio Silverlight Edition.\r\nWhen you are ready to purchase the product, please visit our store at:\r\n\r\n    https://www.grapecity.com/en/pricing", "VelteNor", MessageBoxButton.OK);
                                }
                            };
                }));

        private C1NagScreen()
        {
        }

        public static bool GetNag(DependencyObject obj)
        {
            return (bool)obj.GetValue(NagProperty);
        }

        public static void SetNag(DependencyObject obj, bool value)
        {
            obj.SetValue(NagProperty, value);
        }
    }
}
