using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// This class extends the ContentPresenter class.
    /// Im using this in the DataTemplate of the main
    /// ListView. Bind this to the page set to show the visual
    /// or leave it unbind to draw white/empty page.
    /// This presenter is need to hide/show (via visibility)
    /// the old/new pages
    /// </summary>
    public partial class PagesPresenter : ContentPresenter
    {
        private PageSetProvider _provider;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PagesPresenter() : base()
        {         
        }

        /// <summary>
        /// Try to bind the children UI elements
        /// after the visual tree has loaded
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // get the attached pageset provider (view model)
            var psp = DataContext as PageSetProvider;

            // try to get the parent scroll viewer
            if (psp != null)
            {
                ScrollViewer sv = null;
                DependencyObject dpParent = this;
                do
                {
                    // Walks up the visual tree to the nearest ScrollViewer ancestor. If none is
                    // found, the walk stops at the root with sv null, and Bind does nothing.
                    dpParent = VisualTreeHelper.GetParent(dpParent);
                    sv = dpParent as ScrollViewer;
                }
                while (sv == null && dpParent != null);

                // we have the two objects, 
                // so try to bind them
                Bind(psp, sv);
            }
        }

        /// <summary>
        /// Bind the children UI elements
        /// </summary>
        internal void Bind(PageSetProvider psp, ScrollViewer sv)
        {
            Image image = Content as Image;
            // Binding is skipped unless the content is an Image and both a provider and a scroll
            // viewer exist. Then _provider stays unset, and every event handler does nothing.
            if ((psp != null) && (sv != null) && (image != null))
            {
                _provider = psp;
                psp.SetUIElements(image, sv);

                // Adjust the UI elements
                var pane = psp.Pane;
              
                // set page margins
                image.Margin = pane.PageAreaPadding;
                // With left alignment, the page margins stay inside the scrollable width.
                image.HorizontalAlignment = HorizontalAlignment.Left; // don't center pages horizontally - include margins

                // binding pageset area background to the scrollviewer
                sv.SetBinding(ScrollViewer.BackgroundProperty, new Windows.UI.Xaml.Data.Binding()
                {
                    Source = pane,
                    Path = new PropertyPath("PageAreaBackground"),
                    Mode = Windows.UI.Xaml.Data.BindingMode.OneWay
                });

                // attach the viewer to the scroll viewer events
                // you only need to do this once per new viewer
                sv.SizeChanged += ScrollViewer_SizeChanged;
                // Each call to Bind adds these handlers again. Binding the same scroll viewer
                // twice makes every event reach the pane twice.
                sv.ViewChanged += ScrollViewer_ViewChanged;
                sv.LayoutUpdated += ScrollViewer_LayoutUpdated;
                sv.Tapped += ScrollViewer_Tapped;

                // Registers this presenter with the provider only after the provider holds the
                // image and scroll viewer, so code reached through the provider's presenter link
                // finds both set.
                psp.Presenter = this;
                // when we have a pending zoom due to scroll
                if (pane.LastSelectedFlipIndex == psp.ItemIndex)
                {
                    // Clearing the index before the zoom update means a later bind with the same
                    // item index does not apply the pending zoom a second time.
                    pane.LastSelectedFlipIndex = -1;
                    pane.UpdateFlipViewZoom(psp);
                }
            }
        }

        #region ** events

        void ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The handlers read _provider when the event fires, so they always forward the
            // provider from the latest bind.
            _provider?.Pane.HandleViewerSizeChanged(_provider);
        }

        void ScrollViewer_LayoutUpdated(object sender, object e)
        {
            _provider?.Pane.HandleViewerLayoutUpdated(_provider);
        }

        void ScrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            _provider?.Pane.HandleViewerViewChanged(_provider, e);
        }

        void ScrollViewer_Tapped(object sender, Windows.UI.Xaml.Input.TappedRoutedEventArgs e)
        {
            _provider?.Pane.HandleViewerTapped(_provider, e);
        }

        #endregion
    }
}
