using System;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides information about the <see cref="C1ScrollViewer.ViewChanging"/> event.
    /// </summary>
    public class C1ScrollViewerViewChangingEventArgs : EventArgs
    {
        internal C1ScrollViewerViewChangingEventArgs(C1ScrollViewerView nextView)
        {
            NextView = nextView;
        }

        /// <summary>
        /// Gets the next <see cref="C1ScrollViewerView"/> immediatly after the event occurrs.
        /// </summary>
        public C1ScrollViewerView NextView { get; private set; }
    }

    /// <summary>
    /// Provides information about the <see cref="C1ScrollViewer.ViewChanged"/> event.
    /// </summary>
    public class C1ScrollViewerViewChangedEventArgs : EventArgs
    {
        internal C1ScrollViewerViewChangedEventArgs() { }
    }

    /// <summary>
    /// Provides information about the <see cref="C1ScrollViewer.SizeChanged"/> event.
    /// </summary>
    public class C1ScrollViewerSizeChangedEventArgs : EventArgs
    {
        internal C1ScrollViewerSizeChangedEventArgs() { }
    }

    /// <summary>
    /// Represents the scroll position and zoom of <see cref="C1ScrollViewer"/>.
    /// </summary>
    public class C1ScrollViewerView
    {
        /// <summary>
        /// The values are set only here and have private setters, so a view's equality and hash
        /// code never change after construction.
        /// </summary>
        internal C1ScrollViewerView(double horizontalOffset, double verticalOffset, double zoomFactor)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomFactor = zoomFactor;
        }

        /// <summary>
        /// Gets the horizontal scroll position of <see cref="C1ScrollViewer"/>.
        /// </summary>
        public double HorizontalOffset { get; private set; }

        /// <summary>
        /// Gets the vertical scroll position of <see cref="C1ScrollViewer"/>.
        /// </summary>
        public double VerticalOffset { get; private set; }

        /// <summary>
        /// Gets the zoom factor of content within <see cref="C1ScrollViewer"/>.
        /// </summary>
        public double ZoomFactor { get; private set; }

        /// <summary>
        /// Indicates whether the specified Object is equal to another Object.
        /// </summary>
        /// <param name="view1">The first view.</param>
        /// <param name="view2">The second view.</param>
        public static bool operator ==(C1ScrollViewerView view1, C1ScrollViewerView view2)
        {
            // The casts to object make these null checks plain reference comparisons, so they do
            // not call this operator again and recurse.
            if ((object)view1 == null)
                return (object)view2 == null;
            // view1 is known to be non-null here; a null view2 makes Equals return false.
            return view1.Equals(view2);
        }

        /// <summary>
        /// Indicates whether the specified Object is not equal to another Object.
        /// </summary>
        /// <param name="view1">The first view.</param>
        /// <param name="view2">The second view.</param>
        public static bool operator !=(C1ScrollViewerView view1, C1ScrollViewerView view2)
        {
            return !(view1 == view2);
        }

        /// <summary>
        /// Gets a hash code for this instance and is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            // Equal views always get equal hash codes, because Equals compares exactly these three
            // fields. Swapped offsets, such as (10, 20) and (20, 10), give the same hash.
            return HorizontalOffset.GetHashCode() ^ VerticalOffset.GetHashCode() ^ ZoomFactor.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the specified Object is equal to another Object.
        /// </summary>
        public override bool Equals(object obj)
        {
            var b = obj as C1ScrollViewerView;
            if (b == null) return false;
            // This is an exact double comparison with no tolerance, so offsets 1.0 and 1.0000001
            // count as different views.
            return HorizontalOffset == b.HorizontalOffset && VerticalOffset == b.VerticalOffset && ZoomFactor == b.ZoomFactor;
        }
    }
}
