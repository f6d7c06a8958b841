namespace C1.Xaml.Maps
{
    /// <summary>
    /// MapSlice
    /// </summary>
    public class MapSlice
    {
        /// <summary>
        /// Fields are set only in the constructor and exposed read-only, so a slice never changes
        /// after creation. The values are not checked.
        /// </summary>
        private double _zoom;
        private int _latSlices;
        private int _longSlices;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="latSlices">latSlices</param>
        /// <param name="longSlices">longSlices</param>
        /// <param name="zoom">zoom</param>
        public MapSlice(int latSlices, int longSlices, double zoom)
        {
            this._zoom = zoom;
            this._latSlices = latSlices;
            this._longSlices = longSlices;
        }

        /// <summary>
        /// Gets zoom.
        /// </summary>
        public double Zoom
        {
            get { return _zoom; }
        }

        /// <summary>
        /// Gets lat slices.
        /// </summary>
        public int LatSlices
        {
            get { return _latSlices; }
        }

        /// <summary>
        /// Gets long slices.
        /// </summary>
        public int LongSlices
        {
            get { return _longSlices; }
        }
    }
}
