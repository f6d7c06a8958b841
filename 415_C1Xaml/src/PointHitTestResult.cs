using Windows.UI.Xaml;

namespace C1.Xaml
{
    /// <summary>
    /// Represents the result of a point hit test.
    /// </summary>
    internal class PointHitTestResult : HitTestResult
    {
        private Windows.Foundation.Point _pointHit;

        /// <summary>
        /// Storing the UIElement through the base constructor is what lets VisualHit below cast
        /// without failing.
        /// </summary>
        public PointHitTestResult(UIElement visualHit, Windows.Foundation.Point pointHit)
            : base(visualHit)
        {
            _pointHit = pointHit;
        }

        /// <summary>
        /// Gets the point that was hit.
        /// </summary>
        public Windows.Foundation.Point PointHit
        {
            get
            {
                return _pointHit;
            }
        }

        /// <summary>
        /// Gets the element that was hit.
        /// </summary>
        public new UIElement VisualHit
        {
            get
            {
                // Hides the base property with a narrower type. Callers holding a HitTestResult
                // reference get the same object typed as DependencyObject.
                return (UIElement)base.VisualHit;
            }
        }
    }
}
