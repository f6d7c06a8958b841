// A plain stand-in for Xamarin.Forms.Platform.UWP's renderer bases, their XAML half (the shared half is
// stubs/XamarinFormsShared/Renderers.cs): the renderer is a XAML panel hosting the native control as its child and
// sizing to it; LayoutRenderer renders a Forms layout. Called members only.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Xamarin.Forms.Platform.UWP
{
    public partial class ViewRenderer<TView, TNativeView> : Panel, IVisualElementRenderer
        where TView : View where TNativeView : FrameworkElement
    {
        public FrameworkElement ContainerElement => this;

        void RemoveNative(TNativeView control) => Children.Remove(control);

        void AddNative(TNativeView control) => Children.Add(control);

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseElement();
        }

        protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
        {
            Control?.Measure(availableSize);
            return Control?.DesiredSize ?? new Windows.Foundation.Size();
        }

        protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size finalSize)
        {
            Control?.Arrange(new Windows.Foundation.Rect(0, 0, finalSize.Width, finalSize.Height));
            return finalSize;
        }
    }

    /// <summary>The renderer of a Forms layout.</summary>
    public class LayoutRenderer : ViewRenderer<Layout, FrameworkElement>
    {
    }

    public static partial class Platform
    {
        /// <summary>A layout that no renderer is registered for gets the layout renderer.</summary>
        static IVisualElementRenderer DefaultRenderer(VisualElement element) => element is Layout ? new LayoutRenderer() : null;
    }
}
