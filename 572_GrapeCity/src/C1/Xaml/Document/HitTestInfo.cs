using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Contains information about the point where hit test is performed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HitTestInfo
    {
        /// <summary>
        /// Bit mask within _flags. Any further flag must use a distinct bit.
        /// </summary>
        const int c_flgIsInsideText = 1;

        int _flags;
        PageArea _pageArea;
        string _toolTip;
        C1Hyperlink _hyperlink;
        RenderFragment _fragment;
        BeldaTorTextPosition _textPosition;

        /// <summary>
        /// Returns true if the state is same for both objects (<see cref="HitTestInfo"/>).
        /// </summary>
        /// <param name="hti">The object is going to be compared with 'this'.</param>
        /// <returns>True if the state is same for both objects (<see cref="HitTestInfo"/>).</returns>
        public bool IsSameArea(HitTestInfo hti)
        {
            // ToolTip and Hyperlink are left out; objects are compared by reference. hti must not
            // be null.
            return _flags == hti._flags && _pageArea == hti._pageArea &&
            _fragment == hti._fragment && _textPosition == hti._textPosition;
        }

        /// <summary>
        /// Gets or sets if the area is within a text fragment (the text has been hit).
        /// </summary>
        public bool IsInsideText { get { return Utils.GetFlag(_flags, c_flgIsInsideText); } set { Utils.SetFlag(ref _flags, c_flgIsInsideText, value); } }
        
        /// <summary>
        /// Gets TextPosition.
        /// </summary>
        public BeldaTorTextPosition TextPosition
        {
            get { return _textPosition; }
            set { _textPosition = value; }
        }
        /// <summary>
        /// Gets PageArea.
        /// </summary>
        public PageArea PageArea
        {
            get { return _pageArea; }
            set { _pageArea = value; }
        }
        /// <summary>
        /// Gets ToolTip.
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }
        /// <summary>
        /// Gets Hyperlink.
        /// </summary>
        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }
        /// <summary>
        /// Gets Fragment.
        /// </summary>
        public RenderFragment Fragment
        {
            get { return _fragment; }
            set { _fragment = value; }
        }
    }
}
