using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Word
{
    /// <summary>
    ///     Provides data for <see cref="DrawingElement" />.
    /// </summary>
    public class DrawingElementEventArgs : EventArgs
    {
        /// <summary>
        /// Fields are readonly and set only in the constructor, so a handler can read the element,
        /// root, bounds and transform but never swap them; Handled is the single value it can
        /// change.
        /// </summary>
        readonly FrameworkElement _e;
        readonly FrameworkElement _root;
        readonly Rect _bounds;
        readonly Transform _transform;

        /// <summary>
        ///     Instantiates a new instance of <see cref="DrawingElementEventArgs" />/>
        /// </summary>
        public DrawingElementEventArgs(FrameworkElement e, FrameworkElement root, Rect bounds, Transform documentTransform)
        {
            _e = e;
            _root = root;
            // Rect is a value type, so the bounds are copied here and a later change to the
            // caller's Rect is not seen through Bounds.
            _bounds = bounds;
            // Stored as given, with no null check.
            _transform = documentTransform;
        }

        /// <summary>
        /// Gets the FrameworkElement used to draw.
        /// </summary>
        public FrameworkElement Element
        {
            get { return _e; }
        }

        /// <summary>
        /// Gets the root element.
        /// </summary>
        public FrameworkElement Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Gets the bounds of the element relative to the root.
        /// </summary>
        public Rect Bounds
        {
            get { return _bounds; }
        }

        /// <summary>
        /// Gets the transform of the current document.
        /// </summary>
        public Transform DocumentTransform
        {
            get { return _transform; }
        }

        /// <summary>
        /// Get or sets a value whether the default draw is performed.
        /// </summary>
        public bool Handled { get; set; }
    }
}
