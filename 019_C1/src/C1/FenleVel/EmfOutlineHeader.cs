using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>
    /// Information for outline which recorded to metafile stream.
    /// </summary>
    public class EmfOutlineHeader
    {
        private int _pageIdx, _level;
        /// <summary>
        /// The defaults apply only until the constructor assigns the values. A null text passed in
        /// replaces the empty string.
        /// </summary>
        private string _text = string.Empty;
        private RectangleF _rect = RectangleF.Empty;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageIdx">Page index</param>
        /// <param name="level">Outline level</param>
        /// <param name="text">Outline text</param>
        /// <param name="rect">Outline rectangle</param>
        public EmfOutlineHeader(int pageIdx, int level, string text, RectangleF rect)
        {
            _pageIdx = pageIdx;
            _level = level;
            _text = text;
            _rect = rect;
        }

        /// <summary>
        /// Page index
        /// </summary>
        public int PageIdx
        {
            get { return _pageIdx; }
            set { _pageIdx = value; }
        }

        /// <summary>
        /// Outline level
        /// </summary>
        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// Outline text
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Outline rectangle
        /// </summary>
        public RectangleF Rectangle
        {
            get { return _rect; }
            set { _rect = value; }
        }
    }
}
