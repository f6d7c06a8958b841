using global::System;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a snap point of <see cref="C1ScrollViewer" />.
    /// </summary>
    public class C1ScrollViewerView
    {
        /// <summary>
        /// All three values are fixed here and the setters are private, so a view can be compared
        /// and hashed by value.
        /// </summary>
        internal C1ScrollViewerView(double horizontalOffset, double verticalOffset, double zoomFactor)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomFactor = zoomFactor;
        }

        /// <summary>
        /// Gets the horizontal offset coordinate.
        /// </summary>
        public double HorizontalOffset
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the vertical offset coordinate.
        /// </summary>
        public double VerticalOffset
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the zoom factor at which the snap point represents.
        /// </summary>
        public double ZoomFactor
        {
            get;
            private set;
        }

        /// <summary>
        /// Determines whether two <see cref="C1ScrollViewerView"/> instances are same value.
        /// </summary>
        public static bool operator ==(C1ScrollViewerView view1, C1ScrollViewerView view2)
        {
            // Cast to object so the null check does not call this operator again. Two null views
            // are equal; a null view never equals a non-null one.
            if ((object)view1 == null)
            {
                return (object)view2 == null;
            }

            return view1.Equals(view2);
        }

        /// <summary>
        /// Determines whether two <see cref="C1ScrollViewerView"/> instances are same value.
        /// </summary>
        public static bool operator !=(C1ScrollViewerView view1, C1ScrollViewerView view2)
        {
            return !(view1 == view2);
        }

        /// <summary>
        /// Gets the hash value.
        /// </summary>
        public override int GetHashCode()
        {
            // Views that compare equal have the same offsets and zoom, so they always produce the
            // same hash.
            return HorizontalOffset.GetHashCode() ^
                VerticalOffset.GetHashCode() ^
                ZoomFactor.GetHashCode();
        }

        /// <summary>
        /// Determines whether two instances have same value.
        /// </summary>
        public override bool Equals(object obj)
        {
            C1ScrollViewerView other = obj as C1ScrollViewerView;
            // This goes through operator ==, which calls Equals only for a non-null left side, so
            // it does not recurse.
            if (other == (C1ScrollViewerView)null)
            {
                return false;
            }

            // Exact double comparison: offsets of 0.1 + 0.2 and 0.3 count as different views.
            return HorizontalOffset == other.HorizontalOffset &&
                VerticalOffset == other.VerticalOffset &&
                ZoomFactor == other.ZoomFactor;
        }
    }
}
