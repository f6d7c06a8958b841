using System;
using System.Drawing;

namespace C1.Win.C1SplitContainer
{
    /// <summary>
    /// Contains event data for the <see cref="C1SplitContainer.DrawHeader"/> event.
    /// </summary>
    public class DrawHeaderEventArgs : EventArgs
    {
        private Graphics _g;
        private Rectangle _r;
        /// <summary>
        /// Starts false, so Finished reads false until a handler sets it.
        /// </summary>
        private bool _done;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawHeaderEventArgs"/> class.
        /// </summary>
        /// <param name="graphics">A <see cref="Graphics"/> to draw with.</param>
        /// <param name="bounds">A <see cref="Rectangle"/> that represents the bounds of the header.</param>
        public DrawHeaderEventArgs(Graphics graphics, Rectangle bounds)
        {
            // The graphics reference is stored as given with no null check, so a null argument
            // comes back unchanged from Graphics.
            _g = graphics;
            _r = bounds;
        }

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="Graphics"/> to draw with.
        /// </summary>
        public Graphics Graphics
        {
            get { return _g; }
        }

        /// <summary>
        /// Gets a <see cref="Rectangle"/> that represents the bounds of the header.
        /// </summary>
        public Rectangle Bounds
        {
            // Rectangle is a struct, so callers get a copy, and changing it does not alter the
            // stored header bounds.
            get { return _r; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the header has been 
        /// drawn and no further drawing is required.
        /// </summary>
        public bool Finished
        {
            get { return _done; }
            // Nothing in this class resets the flag, so once any handler sharing this instance
            // sets it to true, later handlers read true as well.
            set { _done = value; }
        }

        #endregion
    }

    /// <summary>
    /// Contains event data for the <see cref="C1SplitContainer.DrawSplitter"/> event.
    /// </summary>
    public class DrawSplitterEventArgs : EventArgs
    {
        private Graphics _g;
        private Rectangle _r;
        private bool _vertical;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawSplitterEventArgs"/> class.
        /// </summary>
        /// <param name="graphics">A <see cref="Graphics"/> to draw with.</param>
        /// <param name="bounds">A <see cref="Rectangle"/> that represents the bounds of the splitter.</param>
        /// <param name="vertical">True if splitter is vertical</param>
        public DrawSplitterEventArgs(Graphics graphics, Rectangle bounds, bool vertical)
        {
            _g = graphics;
            _r = bounds;
            // Orientation is fixed at construction; the class has no setter to change it later.
            _vertical = vertical;
        }

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="Graphics"/> to draw with.
        /// </summary>
        public Graphics Graphics
        {
            get { return _g; }
        }

        /// <summary>
        /// Gets a <see cref="Rectangle"/> that represents the bounds of the splitter.
        /// </summary>
        public Rectangle Bounds
        {
            // Returns a copy of the struct; the splitter bounds stay fixed after construction.
            get { return _r; }
        }

        /// <summary>
        /// Gets a value indicating if splitter is vertical.
        /// </summary>
        public bool Vertical
        {
            get { return _vertical; }
        }

        #endregion
    }
}
