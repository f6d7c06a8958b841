namespace C1.Xaml.Calendar
{
    using System.Diagnostics.CodeAnalysis;
    using Windows.Foundation;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Media;

    /// <summary>
    /// Class provide functionality of clipping and related utilities
    /// </summary>
    public class ClipExtensions : DependencyObject
    {
        /// <summary>
        /// Identifies the ClipToBounds dependency property.
        /// </summary>
        public static readonly DependencyProperty ClipToBoundsProperty =
            DependencyProperty.RegisterAttached(
                "ClipToBounds",
                typeof(bool),
                typeof(ClipExtensions),
                new PropertyMetadata(false, OnClipToBoundsChanged));

        /// <summary>
        /// Gets the clip to bounds value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The clip to bounds value.</returns>
        public static bool GetClipToBounds(FrameworkElement element)
        {
            return (bool)element.GetValue(ClipToBoundsProperty);
        }

        /// <summary>
        /// Sets the clip to bounds value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetClipToBounds(FrameworkElement element, bool value)
        {
            element.SetValue(ClipToBoundsProperty, value);
        }

        /// <summary>
        /// Called in response to the Changed event for the ClipToBounds dependency property.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="e">Dependency Property Changed event data.</param>
        private static void OnClipToBoundsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var element = obj as UIElement;
            if (element == null)
            {
                return;
            }

            // Turning the property off removes the clip entirely, so the element draws outside its
            // bounds again.
            if ((bool)e.OldValue && !(bool)e.NewValue)
            {
                element.ClearValue(UIElement.ClipProperty);
                var frameworkElement = element as FrameworkElement;
                if (frameworkElement != null)
                {
                    frameworkElement.SizeChanged -= OnElementSizeChanged;
                }
                return;
            }

            // The rectangle is built from RenderSize, which is zero before the first layout pass.
            // The SizeChanged handler below rebuilds it for every later size.
            SetClip(element);

            ((FrameworkElement)element).SizeChanged -= OnElementSizeChanged;
            ((FrameworkElement)element).SizeChanged += OnElementSizeChanged;
        }

        private static void OnElementSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClipExtensions.SetClip((UIElement)sender);
        }

        /// <summary>
        /// Sets the clip.
        /// </summary>
        /// <param name="element">The element.</param>
        private static void SetClip(UIElement element)
        {
            // The clip is in the element's own coordinates, from its top-left corner to its
            // rendered size. For example, a 120 by 40 element gets Rect(0, 0, 120, 40).
            element.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, element.RenderSize.Width, element.RenderSize.Height) };
        }
    }
}
