using C1.Win.Interop;
using System.ComponentModel;

namespace C1.FlexMap
{
    /// <summary> 
    /// Used to customize marker whereas by default using <see cref="C1.FlexMap.MarkerSymbol"/> enumeration.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapMarker
    {
        /// <summary>
        /// A plain holder: its setters store values as given, with no checks.
        /// </summary>
        private Size _size;
        private MarkerShape _markerShape;
        /// <summary>
        /// Kept as an untyped object; only code that reads it gives it meaning.
        /// </summary>
        private object _customShape;

        /// <summary>
        /// Gets or sets the size of map marker.
        /// </summary>
        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        /// <summary>
        /// Gets or sets the shape of marker.
        /// </summary>
        public MarkerShape MarkerShape
        {
            get
            {
                return _markerShape;
            }
            set
            {
                _markerShape = value;
            }
        }

        /// <summary>
        /// Gets or sets custom shape of marker.
        /// </summary>
        public object CustomShape
        {
            get
            {
                return _customShape;
            }
            set
            {
                _customShape = value;
            }
        }
    }
}
