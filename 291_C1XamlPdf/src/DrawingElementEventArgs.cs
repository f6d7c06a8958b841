using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Provides arguments for the DrawingElement events of the <see cref="TorveRexDocumentSource"/> class.
    /// </summary>
    public class DrawingElementEventArgs : EventArgs
    {
        FrameworkElement _e;
        FrameworkElement _root;
        Rect _bounds;
        /// <summary>
        /// Fields are set only by the constructor and have no setters, so every handler attached to
        /// one event sees the same element, root, bounds and transform; only Handled can change
        /// between handlers.
        /// </summary>
        Transform _transform;


        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingElementEventArgs"/> class.
        /// </summary>
        /// <param name="e">The element in this document source for which to draw.</param>
        /// <param name="root">The root of this document source.</param>
        /// <param name="bounds">The bounds of the element on the parent container.</param>
        /// <param name="documentTransform">The transformation of the drawing.</param>
        public DrawingElementEventArgs(FrameworkElement e, FrameworkElement root, Rect bounds, Transform documentTransform)
        {
            // Arguments are stored as given with no null check, so Element, Root or
            // DocumentTransform can be null if the caller passes null.
            _e = e;
            _root = root;
            // Rect is a value type, so Bounds returns a copy and a handler changing it does not
            // affect these arguments.
            _bounds = bounds;
            _transform = documentTransform;
        }

        /// <summary>
        /// Gets the element for which to draw.
        /// </summary>
        public FrameworkElement Element
        {
            get { return _e; }
        }

        /// <summary>
        /// Gets the root <see cref="FrameworkElement"/> of this document source.
        /// </summary>
        public FrameworkElement Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Gets the bounds of the element on the parent container.
        /// </summary>
        public Rect Bounds
        {
            get { return _bounds; }
        }

        /// <summary>
        /// Gets the transformation of the drawing.
        /// </summary>
        public Transform DocumentTransform
        {
            get { return _transform; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the drawing has been handled and should not be done by the document source.
        /// </summary>
        public bool Handled { get; set; }
    }
}
