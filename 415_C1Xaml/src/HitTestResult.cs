/*
 * Abstract base for hit-test results; it stores the hit object passed at construction and exposes
 * it read-only.
 */
using Windows.UI.Xaml;

namespace C1.Xaml
{
    internal abstract class HitTestResult
    {
        private DependencyObject _visualHit;

        /// <summary>
        /// Only subclasses in this assembly can call this, and they pass the hit object.
        /// </summary>
        internal HitTestResult(DependencyObject visualHit)
        {
            _visualHit = visualHit;
        }

        public DependencyObject VisualHit
        {
            get
            {
                return _visualHit;
            }
        }
    }
}
