namespace C1.WPF.Core
{
    /// <summary>
    /// Provides data for the <see cref="C1ScrollViewer.ViewChanging" /> event.
    /// </summary>
    public class C1ScrollViewerViewChangingEventArgs : global::System.EventArgs
    {
        /// <summary>
        /// Internal so only this library raises the event; NextView is set once here and the
        /// private setter keeps handlers from changing it.
        /// </summary>
        internal C1ScrollViewerViewChangingEventArgs(C1ScrollViewerView nextView)
        {
            NextView = nextView;
        }

        /// <summary>
        /// Gets the next view.
        /// </summary>
        public C1ScrollViewerView NextView
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1ScrollViewer.ViewChanged" /> event.
    /// </summary>
    public class C1ScrollViewerViewChangedEventArgs : global::System.EventArgs
    {
        /// <summary>
        /// Carries no data beyond EventArgs.
        /// </summary>
        internal C1ScrollViewerViewChangedEventArgs()
        {
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1ScrollViewer.SizeChanged" /> event.
    /// </summary>
    public class C1ScrollViewerSizeChangedEventArgs : global::System.EventArgs
    {
        internal C1ScrollViewerSizeChangedEventArgs()
        {
        }
    }
}
