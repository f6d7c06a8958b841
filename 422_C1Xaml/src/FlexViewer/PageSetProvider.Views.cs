// Written from the callers: the halves of the page set provider and its presenter that the part lacks: the
// provider's XAML image and scroll viewer (PagesPresenter.Bind, the pane's CreateContinuousLayout), focus for the
// content (the viewer, the search bar), and the presenter's Unbind (PageSetProvider.Dispose, PageSetHost,
// PagesFlipView), the reverse of its Bind.
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer
{
    internal partial class PageSetProvider
    {
        /// <summary>The scroll viewer that shows the page set's image.</summary>
        internal ScrollViewer ScrollViewer { get; private set; }

        /// <summary>The image the page set is drawn into and the scroll viewer around it.</summary>
        internal void SetUIElements(Image image, ScrollViewer scrollViewer)
        {
            ImageElement = image;
            ScrollViewer = scrollViewer;
            if (scrollViewer != null)
            {
                ViewportWidth = (float)scrollViewer.ViewportWidth;
                ViewportHeight = (float)scrollViewer.ViewportHeight;
            }
            UpdateLayout();
        }

        /// <summary>Gives the keyboard focus to the page set's view (its keys scroll and page).</summary>
        internal bool FocusContent()
        {
            var sv = ScrollViewer;
            return sv != null && sv.Focus(FocusState.Programmatic);
        }
    }

    public partial class PagesPresenter
    {
        /// <summary>Detaches the presenter from its provider and the provider's scroll viewer (the reverse of Bind).</summary>
        internal void Unbind()
        {
            var psp = _provider;
            if (psp == null)
                return;
            var sv = psp.ScrollViewer;
            if (sv != null)
            {
                sv.SizeChanged -= ScrollViewer_SizeChanged;
                sv.ViewChanged -= ScrollViewer_ViewChanged;
                sv.LayoutUpdated -= ScrollViewer_LayoutUpdated;
                sv.Tapped -= ScrollViewer_Tapped;
                sv.ClearValue(ScrollViewer.BackgroundProperty);
            }
            if (psp.Presenter == this)
                psp.Presenter = null;
            _provider = null;
        }
    }
}
