/*
 * Connects the tile list box to its template's scroll viewer. The zoom mode and the minimum and
 * maximum zoom factors are bound to the control's own properties. View and size changes of the
 * scroll viewer become zoom, offset and layout updates. The handlers are attached only in
 * InitializeScrollViewerPart, so none of this runs before that part is initialized.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    partial class C1TileListBox
    {
        /// <summary>
        /// Zoom factor at the last settled view change, starting at 1, which is the baseline a
        /// gesture is compared against.
        /// </summary>
        private float _previousZoomFactor = 1f;
        /// <summary>
        /// Offsets seen at the previous view change, kept so offset events fire only when the view
        /// actually moved.
        /// </summary>
        private double _previousHorizontalOffset;
        private double _previousVerticalOffset;
        internal bool _isLoaded;
        static C1TileListBox()
        {
        }

        public C1TileListBox()
        {
            DefaultStyleKey = typeof(C1TileListBox);
        }

        protected override void InitializeScrollViewerPart()
        {
            _elementScrollViewer.SetBinding(ScrollViewer.ZoomModeProperty,
                new Binding().From(this, (C1TileListBox x) => x.ZoomMode));

            _elementScrollViewer.SetBinding(ScrollViewer.MinZoomFactorProperty, this, (C1TileListBox x) => x.MinZoom);
            _elementScrollViewer.SetBinding(ScrollViewer.MaxZoomFactorProperty, this, (C1TileListBox x) => x.MaxZoom);

            _elementScrollViewer.ViewChanged += OnScrollViewerViewChanged;
            _elementScrollViewer.SizeChanged += OnScrollViewerSizeChanged;

            UpdateScrollViewer();
        }

        private void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            // Only a settled view resets the baseline, so mid-gesture the factor is compared with
            // where the gesture began: baseline 1 and intermediate factor 1.5 give IsZooming true,
            // while plain scrolling keeps the factor at the baseline and gives false.
            if (!e.IsIntermediate)
            {
                _previousZoomFactor = ScrollViewer.ZoomFactor;
            }

            _isZooming = e.IsIntermediate && !(ScrollViewer.ZoomFactor == _previousZoomFactor);
            RaisePropertyChanged("IsZooming");

            // The live factor is pushed into the control's zoom only during a zoom gesture and
            // only while _updatingZoom is not set.
            if (!_updatingZoom && IsZooming)
            {
                var zoomFactor = ScrollViewer.ZoomFactor;
                SetZoom(new C1ZoomUnit(zoomFactor));
            }

            if (_previousHorizontalOffset != ScrollViewer.HorizontalOffset)
            {
                RaiseHorizontalOffsetChanged();
            }

            // The baseline is stored after the comparison, so the next view change is measured
            // against this one.
            _previousHorizontalOffset = ScrollViewer.HorizontalOffset;

            if (_previousVerticalOffset != ScrollViewer.VerticalOffset)
            {
                RaiseVerticalOffsetChanged();
            }

            _previousVerticalOffset = ScrollViewer.VerticalOffset;

            UpdateViewport();
        }

        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Panel != null)
            {
                // A resized scroll viewer changes the space the panel lays items out in, so the
                // panel is invalidated.
                Panel.Invalidate();
            }
        }

        private void UpdateScrollViewer()
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.HorizontalScrollBarVisibility = HorizontalScrollBarVisibility;
                ScrollViewer.VerticalScrollBarVisibility = VerticalScrollBarVisibility;
            }
        }        
    }
}
