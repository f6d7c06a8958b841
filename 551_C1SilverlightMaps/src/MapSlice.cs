namespace C1.Silverlight.Maps
{
    /// <summary>
    /// Holds the latitude and longitude slice counts for a zoom level
    /// </summary>
    public class MapSlice
    {
        private double _zoom;
        private int _latSlices;
        private int _longSlices;
        /// <summary>
        /// Construct an instance of MapSlice
        /// </summary>
        public MapSlice(int latSlices, int longSlices, double zoom)
        {
            _zoom = zoom;
            _latSlices = latSlices;
            _longSlices = longSlices;
        }
        /// <summary>
        /// Get the zoom of the slice
        /// </summary>
        public double Zoom
        {
            get { return _zoom; }
        }
        /// <summary>
        /// Get the latitude slice of this instance
        /// </summary>
        public int LatSlices 
        {
            get { return _latSlices; }
        }
        /// <summary>
        /// Get the longitude slice of this instance
        /// </summary>
        public int LongSlices 
        {
            get { return _longSlices; }
        }
    }
}
