/*
 * A list box that binds its HorizontalOffset and VerticalOffset properties to the offsets of its
 * template scroll viewer. It also asks the items panel to lay out again whenever that viewer is
 * resized. The constructor selects its own default style.
 */
namespace C1.Silverlight
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Represents the C1TileListBox control.
    /// </summary>
    public class C1TileListBox : C1ListBox
    {
        internal bool _isLoaded = false;

        /// <summary>
        /// Dereferences _elementScrollViewer for the bindings and the SizeChanged hook, so that
        /// part must already be set. It then pushes the scroll bar visibility settings across.
        /// </summary>
        protected override void InitializeScrollViewerPart()
        {

            this.SetBinding(C1ListBox.HorizontalOffsetProperty, new Binding()
            {
                Path = new PropertyPath("HorizontalOffset"),
                Source = this._elementScrollViewer
            });

            this.SetBinding(C1ListBox.VerticalOffsetProperty, new Binding()
            {
                Path = new PropertyPath("VerticalOffset"),
                Source = this._elementScrollViewer
            });

            // get events from the scroll viewer
            this._elementScrollViewer.SizeChanged += new SizeChangedEventHandler(OnScrollViewerSizeChanged);

            UpdateScrollViewer();
        }

        /// <summary>
        /// A resize changes the space available for the items, so the panel is invalidated. Nothing
        /// happens before the panel exists.
        /// </summary>
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.Panel != null)
                this.Panel.Invalidate();
        }
        
        /// <summary>
        /// Copies the control's scroll bar visibility settings onto the scroll viewer. This is
        /// skipped when there is no scroll viewer.
        /// </summary>
        private void UpdateScrollViewer()
        {
            if (this.ScrollViewer != null)
            {
                this.ScrollViewer.HorizontalScrollBarVisibility = this.HorizontalScrollBarVisibility;
                this.ScrollViewer.VerticalScrollBarVisibility = this.VerticalScrollBarVisibility;
            }
        }

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        public C1TileListBox()
        {
            this.DefaultStyleKey = typeof(C1TileListBox);
        }
    }
}
