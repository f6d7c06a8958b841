using System.Collections.Generic;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.TextMap;

namespace GrapeCity.Documents.Pdf
{
    // Found position is defined in @NearText[@Position], including:
    //   @NearText: is on a text stream of a page
    //   @Position: position of a string in @NearText
    internal class FoundPosition
    {
        /// <summary>
        /// Not set by the constructor, so it stays 0 until the PageIndex setter assigns the real
        /// page.
        /// </summary>
        private int _pageIndex;
        private string _nearText;
        private int _positionInNearText;
        private TextMapFragment _textMapFragment;

        //devide the found text by the result of searching text line. It could be more than one bounds.
        private Quadrilateral[] _bounds;
        internal FoundPosition(string nearText, int positionInNearText, TextMapFragment textMapFragment, Quadrilateral[] bounds)
        {
            _nearText = nearText;
            _positionInNearText = positionInNearText;
            _textMapFragment = textMapFragment;
            _bounds = bounds;
        }

        /// <summary>
        /// Two nulls count as the same; exactly one null is never the same as a non-null position.
        /// </summary>
        public static bool AreSame(FoundPosition fp1, FoundPosition fp2)
        {
            if (fp1 == null && fp2 == null)
                return true;


            if (fp1 != null && fp2 != null)
            {
                // Every field must match, including the page index, so the same text and offset on
                // different pages are different positions.
                return fp1._pageIndex == fp2._pageIndex &&
                       fp1._nearText == fp2._nearText &&
                       fp1._positionInNearText == fp2._positionInNearText &&
                       TextMapFragment.AreSame(fp1._textMapFragment, fp2._textMapFragment) &&
                       FC.EQ((IList<Quadrilateral>)fp1._bounds, (IList<Quadrilateral>)fp2._bounds);
            }

            return false;
        }

        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            // Only assemblies with internal access can move a position to another page after
            // construction.
            internal set
            {
                _pageIndex = value;
            }
        }

        public string NearText => _nearText;

        public int PositionInNearText => _positionInNearText;

        public TextMapFragment TextMapFragment => _textMapFragment;

        public Quadrilateral[] Bounds => _bounds;
    }
}
