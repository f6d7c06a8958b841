namespace C1.Win.C1Sizer
{
    #region | C1SizerEventArgs

    /// <summary>
    /// Provides data for the events raised while a splitter is being moved.
    /// </summary>
    public class C1SizerEventArgs: System.EventArgs
    {
        private Band mBand;
        private int mX;
        private int mY;

        #region | Constructor

        /// <summary>
        /// Only the library creates these. The values are fixed here, and handlers can only read
        /// them through the properties below.
        /// </summary>
        internal C1SizerEventArgs( int x, int y, Band band )
        {
            this.mX = x;
            this.mY = y;
            this.mBand = band;
        }
        #endregion

        #region | Properties

        /// <summary>
        /// Gets coordinate X of the splitter being moved.
        /// </summary>
        public int X
        {
            // Read-only, so every handler receiving the same instance sees the position set at
            // construction.
            get
            {
                return mX;
            }
        }

        /// <summary>
        /// Gets coordinate Y of the splitter being moved.
        /// </summary>
        public int Y
        {
            get
            {
                return mY;
            }
        }

        /// <summary>
        /// Gets the Band object containing the splitter being moved.
        /// </summary>
        public Band Band
        {
            get
            {
                return mBand;
            }
        }
        #endregion
    }
    #endregion
}
