using Windows.UI.Xaml;

namespace C1.Xaml
{
    /// <summary>
    /// Provides a means of specifying parameters for a point hit test.
    /// </summary>
    internal class PointHitTestParameters
    {
        private Windows.Foundation.Point _hitPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointHitTestParameters" /> class 
        /// with a specified point.
        /// </summary>
        /// <param name="point">
        /// The point relative to the visual object to test for intersections.
        /// </param>
        public PointHitTestParameters(Windows.Foundation.Point point)
        {
            _hitPoint = point;
        }

        /// <summary>
        /// Changes the starting point of the point hit test.
        /// </summary>
        /// <param name="hitPoint">
        /// The new starting point.
        /// </param>
        internal void SetHitPoint(Windows.Foundation.Point hitPoint)
        {
            // Internal so the test can move the point while the public surface stays read-only.
            _hitPoint = hitPoint;
        }

        /// <summary>
        ///     Gets the starting point of the point hit test.
        /// </summary>
        public Windows.Foundation.Point HitPoint
        {
            get
            {
                // Point is a value type, so callers get a copy. Changing it leaves these
                // parameters unchanged; only SetHitPoint does that.
                return _hitPoint;
            }
        }
    }
}
