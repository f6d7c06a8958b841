/*
 * Holds a marker's size, a MarkerShape value and an optional custom shape object as plain get/set
 * state; nothing here validates or combines these values, so any meaning comes from the code that
 * reads them.
 */
using C1.Win.Interop;
using System.ComponentModel;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapMarker
    {
        private Size size;

        private MarkerShape markerShape;

        private object customShape;

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        public MarkerShape MarkerShape
        {
            get { return markerShape; }
            set { markerShape = value; }
        }

        public object CustomShape
        {
            get { return customShape; }
            set { customShape = value; }
        }
    }
}
