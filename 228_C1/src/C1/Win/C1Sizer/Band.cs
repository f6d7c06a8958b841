using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Sizer.Localization;

namespace C1.Win.C1Sizer
{
    /// <summary>
    /// Represents a row or column in the Sizer.
    /// </summary>
    /// <seealso cref="BandCollection"/>
    public abstract class Band : LayoutBand
    {
        /// <summary>
        /// The owning collection; Index and Next are positions within it.
        /// </summary>
        private IBandCollection _band;
        private bool _isFixedSize;
        private bool _isSplitter;
        private int _hash;

        /// <summary>
        /// Initializes a new instance of the <see cref="Band"/> class.
        /// </summary>
        /// <param name="band">The Band collection that contains this band.</param>
        internal Band(IBandCollection band)
        {
            _band = band;
        }

        /// <summary>
        /// Determines whether the band should keep its size constant when the control is resized.
        /// </summary>
        /// <value><b>True</b> if the row keeps its size constant when the control is resized; otherwise, <b>False</b>.</value>
        [C1Description("Grid.IsFixedSize", "Determines whether the band should keep its size constant when the control is resized.")]
        [DefaultValue(false)]
        public bool IsFixedSize
        {
            get { return _isFixedSize; }
            set 
            {
                _isFixedSize = value;
                InvalidateGrid();
            }
        }

        /// <summary>
        /// Determines whether the band should act like a splitter (can be resized with the mouse at run time).
        /// </summary>
        /// <value><b>True</b> if the band can be resized at run-time; otherwise, <b>False</b>.</value>
        [C1Description("Grid.IsSplitter", "Determines whether the band acts like a splitter (can be resized with the mouse at run time).")]
        [DefaultValue(false)]
        public bool IsSplitter
        {
            get { return _isSplitter; }
            set 
            {
                _isSplitter = value;
                InvalidateGrid();
            }
        }

        /// <summary>
        /// Gets the index of the band in the owner collection.
        /// </summary>
        [C1Description("Grid.Index", "Gets the index of the band in the owner collection.")]
        [Browsable(false)]
        public int Index
        {
            get { return _band.IndexOf(this); }
        }

        #region LayoutBand Members

        LayoutBand LayoutBand.Next
        {
            get 
            {
                if (_band == null)
                    return null;
                // Null past the last band.
                int nextIndex = Index + 1;
                if (nextIndex < 0 || nextIndex >= _band.Count)
                    return null;
                return _band[nextIndex];
            }
        }

        /// <summary>
        /// Gets the size and location of the band within the control.
        /// </summary>
        [C1Description("Grid.Bounds", "Gets the size and location of the band within the control.")]
        [Browsable(false)]
        public Rectangle Bounds { get; private set; }

        int LayoutBand.Hash
        {
            get { return _hash; }
            set { _hash = value; }
        }

        IBandCollection LayoutBand.Collection
        {
            get { return _band; }
        }

        int LayoutBand.Position
        {
            get { return Position; }
            set { Position = value; }
        }

        double LayoutBand.SizePercent
        {
            get { return SizePercent; }
            set { SizePercent = value; }
        }

        void LayoutBand.SetSize(int value, bool adjust)
        {
            SetSize(value, adjust);
        }

        void LayoutBand.SetBounds(Rectangle rc)
        {
            Bounds = rc;
        }

        #endregion

        private void InvalidateGrid()
        {
            // Only a Grid host in design mode is repainted here.
            Grid g = _band.GridHost as Grid;
            if (g != null && g.IsDesignMode)
                g.Sizer.Invalidate();
        }

        #region ** properties

        /// <summary>
        /// Gets the size of the band.
        /// </summary>
        public abstract int Size { get; set; }

        protected abstract int Position { get; set; }
        protected abstract double SizePercent { get; set; }

        #endregion

        #region ** calculations

        protected abstract void SetSize(int value, bool adjust);

        /// <summary>
        /// Uses double so fractions survive, e.g. Size 50 of 200 gives 25.0. A fullSize of 0 yields
        /// infinity or NaN rather than an exception.
        /// </summary>
        internal double ComputePercent(int fullSize)
        {
            // be sure to use floats for best resolution
            return 100.0 * Size / fullSize;
        }

        internal int ComputeSize(double sizePercent, int fullSize)
        {
            // Rounds half up: 25% of 203 is 50.75, giving 51.
            return (int)(sizePercent * fullSize / 100.0 + 0.5);
        }

        #endregion
    }
}
