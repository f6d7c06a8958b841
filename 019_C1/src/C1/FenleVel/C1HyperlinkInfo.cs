using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;

namespace C1.FenleVel
{
    /// <summary>
    /// Represents information about a particular hyperlink of the component.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class C1HyperlinkInfo
    {
        string _statusText;
        C1HyperlinkStateEnum _state;
        object _userData;

        C1Hyperlink _hyperlink;
        C1LinkTarget _linkTarget;

        AreaCollection _areas = new AreaCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HyperlinkInfo"/> class with the specified hyperlink and link target.
        /// </summary>
        /// <param name="hyperlink">A <see cref="C1Hyperlink"/> used to obtain information about hyperlink.</param>
        /// <param name="linkTarget">A <see cref="C1LinkTarget"/> used to obtain information about hyperlink's linkTarget.</param>
        public C1HyperlinkInfo(C1Hyperlink hyperlink, C1LinkTarget linkTarget)
        {
            // These values are copied at construction. StatusText keeps this copy even if the
            // hyperlink changes later.
            _statusText = hyperlink.StatusText;
            _state = hyperlink.State;
            _userData = hyperlink.UserData;

            _hyperlink = hyperlink;
            _linkTarget = linkTarget;
        }

        /// <summary>
        /// Gets or sets the <see cref="C1Hyperlink"/> associated with this <see cref="C1HyperlinkInfo"/> object.
        /// </summary>
        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1LinkTarget"/> associated with this <see cref="C1HyperlinkInfo"/> object.
        /// </summary>
        public C1LinkTarget LinkTarget
        {
            get { return _linkTarget; }
            set { _linkTarget = value; }
        }

        /// <summary>
        /// Gets the status text of the hyperlink.
        /// </summary>
        public string StatusText
        {
            get { return _statusText; }
        }

        /// <summary>
        /// Gets or sets the state of the hyperlink.
        /// </summary>
        public C1HyperlinkStateEnum State
        {
            // Setting the state also pushes it to the hyperlink when one is attached, keeping the
            // two in sync.
            get { return _state; }
            set
            {
                _state = value;
                if (_hyperlink != null)
                {
                    _hyperlink.State = value;
                }
            }
        }

        /// <summary>
        /// Gets the rectangular regions that correspond to visible elements of the hyperlink.
        /// </summary>
        public AreaCollection Areas
        {
            get { return _areas; }
        }

        #region Area
        /// <summary>
        /// Represents a region occupied by a hyperlink on a page.
        /// </summary>
        public class Area : IDisposable
        {
            int _pageIndex;
            Region _region;

            /// <summary>
            /// Initializes a new instance of the <see cref="Area"/> class.
            /// </summary>
            /// <param name="pageIndex">Index of the page.</param>
            /// <param name="region">Region occupied by the hyperlink.</param>
            public Area(int pageIndex, Region region)
            {
                _pageIndex = pageIndex;
                _region = region;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Area"/> class.
            /// </summary>
            /// <param name="pageIndex">Index of the page.</param>
            /// <param name="rect">Rectangle occupied by the hyperlink.</param>
            public Area(int pageIndex, RectangleD rect) : this(pageIndex, new Region(rect.ToRectangleF())) { }

            /// <summary>
            /// Initializes a new instance of the <see cref="Area"/> class.
            /// </summary>
            /// <param name="pageIndex">Index of the page.</param>
            /// <param name="rect">Rectangle occupied by the hyperlink.</param>
            public Area(int pageIndex, Rectangle rect) : this(pageIndex, new Region(rect)) { }

            /// <summary>
            /// Releases resources before object is removing from memory.
            /// </summary>
            ~Area()
            {
                // The finalizer disposes the Region as a fallback when Dispose was not called.
                Dispose();
            }

            /// <summary>
            /// Releases resources.
            /// </summary>
            public void Dispose()
            {
                // Nulling the field makes repeated Dispose calls harmless, but Region becomes null
                // afterwards.
                if (_region != null)
                {
                    _region.Dispose();
                    _region = null;
                }
            }

            /// <summary>
            /// Gets a region occupied by a hyperlink.
            /// </summary>
            public Region Region
            {
                get { return _region; }
            }

            /// <summary>
            /// Gets or sets page index with hyperlink.
            /// </summary>
            public int PageIndex
            {
                get { return _pageIndex; }
                set { _pageIndex = value; }
            }
        }
        #endregion

        #region AreaCollection
        /// <summary>
        /// Represents the collection of <see cref="Area"/> objects.
        /// </summary>
        public class AreaCollection : CollectionBase
        {
            /// <summary>
            /// Adds the specified <see cref="Area"/> to the collection.
            /// </summary>
            /// <param name="area">The area to add.</param>
            /// <returns>
            /// The position into which the new <see cref="Area"/> was inserted.
            /// </returns>
            public int Add(Area area)
            {
                // Adds through InnerList, so the CollectionBase insert hooks do not run.
                return InnerList.Add(area);
            }

            /// <summary>
            /// Gets the <see cref="C1.FenleVel.C1HyperlinkInfo.Area"/> at the specified index.
            /// </summary>
            /// <param name="index">The index of the <see cref="C1.FenleVel.C1HyperlinkInfo.Area"/> to locate in this <see cref="C1.FenleVel.C1HyperlinkInfo.AreaCollection"/>.</param>
            /// <returns>
            /// The <see cref="C1.FenleVel.C1HyperlinkInfo.Area"/> at the specified index.
            /// </returns>
            public Area this[int index]
            {
                get { return (Area)InnerList[index]; }
            }
        }
        #endregion
    }
}
