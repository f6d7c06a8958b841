/*
 * Immutable snapshot of a zoom level and map center, compared against later views.
 */
using C1.Win.Interop;

namespace C1.FlexMap {
    class MapState {
        public MapState(double zoom, Point center) {
            Zoom = zoom;
            Center = center;
        }
        public double Zoom { get; private set; }
        public Point Center { get; private set; }
    }
}
