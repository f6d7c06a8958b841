/*
 * Wires each FlipView item container to its item. When a container is prepared, its visual tree is
 * walked to find a PagesPresenter, which is bound to the item's PageSetProvider and the nearest
 * ScrollViewer above it. When a container is cleared, the provider's presenter is unbound.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// FlipView that displays <see cref="PageSetProvider"/>'s pages.
    /// </summary>
    public class PagesFlipView : FlipView
    {
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            PagesPresenter presenter = null;
            ScrollViewer scrollViewer = null;

            if (VisualTreeHelper.GetChildrenCount(element) > 0)
            {
                // Descends only through the first child at each level. A ScrollViewer passed on
                // the way is remembered, so the deepest one above the presenter is used.
                for (var child = VisualTreeHelper.GetChild(element, 0); child != null; child = VisualTreeHelper.GetChild(child, 0))
                {
                    if (child is PagesPresenter p)
                    {
                        presenter = p;
                        break;
                    }
                    if (child is ScrollViewer v)
                    {
                        scrollViewer = v;
                    }
                    // Stops at a leaf so GetChild is never called on an element with no children.
                    if (VisualTreeHelper.GetChildrenCount(child) <= 0)
                    {
                        break;
                    }
                }
            }
            if (presenter != null)
            {
                // An item that is not a PageSetProvider is passed as null.
                presenter.Bind(item as PageSetProvider, scrollViewer);
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            if (item is PageSetProvider provider)
            {
                // Providers with no presenter are skipped.
                provider.Presenter?.Unbind();
            }
        }
    }
}
