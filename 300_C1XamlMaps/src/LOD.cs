namespace C1.Xaml.Maps
{
    /// <summary>
    /// Level Of Detail
    /// </summary>
    public struct LOD
    {
        /// <summary>
        /// LOD is a struct, so one read from a property is a copy. Setting its members changes only
        /// that copy.
        /// </summary>
        private double _minSize;
        private double _maxSize;
        private double _minZoom;
        private double _maxZoom;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="minSize">min size</param>
        /// <param name="maxSize">max size</param>
        /// <param name="minZoom">min zoom</param>
        /// <param name="maxZoom">max zoom</param>
        public LOD(double minSize, double maxSize, double minZoom, double maxZoom)
        {
            this._minSize = minSize;
            this._maxSize = maxSize;
            this._minZoom = minZoom;
            this._maxZoom = maxZoom;
        }

        /// <summary>
        /// Gets or sets min size.
        /// </summary>
        public double MinSize
        {
            get { return this._minSize; }
            set { this._minSize = value; }
        }

        /// <summary>
        /// Gets or sets max size.
        /// </summary>
        public double MaxSize
        {
            get { return this._maxSize; }
            set { this._maxSize = value; }
        }

        /// <summary>
        /// Gets or sets min zoom.
        /// </summary>
        public double MinZoom
        {
            get { return this._minZoom; }
            set { this._minZoom = value; }
        }

        /// <summary>
        /// Gets or sets max zoom.
        /// </summary>
        public double MaxZoom
        {
            get { return this._maxZoom; }
            set { this._maxZoom = value; }
        }

        internal bool IsDefault
        {
            get
            {
                // True for default(LOD) and new LOD(), where all four fields are zero. Any
                // non-zero field makes it non-default.
                return MinSize == 0 && MaxSize == 0 && MinZoom == 0 && MaxZoom == 0;
            }
        }
    }
}
