using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents position range in C1XBook document from text position in source BeldaTorSource. Read-only.
    /// </summary>
    internal class C1ParagraphDocumentRange : BeldaTorRange
    {
        private RenderParagraphFragment _paragraph;
        private int _startPosition;
        private int _length;

        /// <summary>
        /// Creates new instance of the C1ParagraphDocumentRange class.
        /// </summary>
        /// <param name="paragraph">Paragraph in XBook related to C1Paragraph 
        /// that is source of the FoundXXXPosition that is source for the C1XBookDocumentRange.</param>
        /// <param name="startPosition">Text index in text output (start/end for the found text range) in XBook 
        /// where position in source C1Paragraph starts or ends.</param>
        /// <param name="endPosition">Text index in text output in XBook where position in source C1Paragraph ends or starts - 
        /// must be greater or less then startPosition.</param>
        public C1ParagraphDocumentRange(RenderParagraphFragment paragraph, int startPosition, int endPosition)
        {
            _paragraph = paragraph;
            // The two ends may arrive in either order; they are normalised so the start is the
            // smaller index and the length is never negative. For ends 12 and 5 this stores start
            // 5 and length 7; equal ends give length 0.
            if (startPosition < endPosition)
            {
                _startPosition = startPosition;
                _length = endPosition - startPosition;
            }
            else
            {
                _startPosition = endPosition;
                _length = startPosition - endPosition;
            }
        }


        public override C1ParagraphRange GetParagraphRange(RenderParagraphFragment fragment)
        {
            // A range belongs to exactly one paragraph fragment, so any other fragment, even one
            // showing the same text, gets null rather than an empty range.
            if(fragment != _paragraph)
                return null;
            return new C1ParagraphRange(new[] { new C1TextRange(_startPosition, _length) } );
        }

        /// <summary>
        /// Get text contained in range.
        /// </summary>
        /// <returns>Text contained in document in range.</returns>
        public override string GetText()
        {
            // Substring throws if the stored start and length run past the fragment's current
            // text, so the range must be built against the same text the fragment returns now.
            return _paragraph.GetText().Substring(_startPosition, _length);
        }

        /// <summary>
        /// Get start and end text position for range.
        /// </summary>
        /// <param name="start">Text position for start of range.</param>
        /// <param name="end">Text position for end of range.</param>
        public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
        {
            // One layout context is shared by both bound lookups and disposed once both positions
            // are built.
            using (var context = new C1DXTextLayoutContext())
            {
                var startOffset = _paragraph.GetTextPositionBounds(context, _startPosition, false);
                // The end position is the index just past the last character, so for start 5 and
                // length 7 it is 12, and a zero-length range gives equal start and end.
                var endOffset = _paragraph.GetTextPositionBounds(context, _startPosition + _length, false);
                start = new C1ParagraphFragmentTextPosition(_paragraph, _startPosition, startOffset);
                end = new C1ParagraphFragmentTextPosition(_paragraph, _startPosition + _length, endOffset);
            }
        }
    }

    /// <summary>
    /// Represent position in text in RenderParagraphFragment (as part of the C1XBook document visible text output).
    /// </summary>
    internal class C1ParagraphFragmentTextPosition : BeldaTorTextPosition
    {
        private RenderParagraphFragment _paragraph;
        private int _index;
        private Rect _visualPosition;

        /// <summary>
        /// Creates new instance of the C1ParagraphFragmentTextPosition class.
        /// </summary>
        /// <param name="paragraph">Paragraph in XBook document text output where the position is located.</param>
        /// <param name="index">Index in text (character number in the paragraph text).</param>
        /// <param name="visualPosition">Bounds of the position relative to the paragraph content.</param>
        public C1ParagraphFragmentTextPosition(RenderParagraphFragment paragraph, int index, Rect visualPosition)
        {
            _paragraph = paragraph;
            _index = index;
            _visualPosition = visualPosition;
        }

        /// <summary>
        /// Override base Equals.
        /// </summary>
        /// <param name="obj">Other object to compare to.</param>
        /// <returns>true if objects are equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            C1ParagraphFragmentTextPosition other = obj as C1ParagraphFragmentTextPosition;
            if (other == null)
                return false;
            // Equality uses only the fragment reference and the character index; the stored visual
            // rectangle is ignored, so two positions with different measured bounds still compare
            // equal.
            return _paragraph == other._paragraph && _index == other._index;
        }

        /// <summary>
        /// Override base GetHashCode.
        /// </summary>
        /// <returns>Hash code for the object.</returns>
        public override int GetHashCode()
        {
            // Consistent with Equals, which also ignores the visual rectangle.
            return _paragraph.GetHashCode() ^ _index;
        }

        /// <summary>
        /// Get visual position (in document text output).
        /// </summary>
        /// <returns>Visual position for text position.</returns>
        public override Rect GetVisualPosition()
        {
            var page = _paragraph.GetPageBounds();
            var topLeft = _paragraph.GetTopLeftChildrenOffset();
            // The stored rectangle is relative to the paragraph content, so the page origin and
            // the children offset are added to move it into document coordinates. For page X 100,
            // offset X 10 and stored X 4 the result X is 114; width and height are kept.
            return new Rect(page.X + topLeft.X + _visualPosition.X,
                page.Y + topLeft.Y + _visualPosition.Y,
                _visualPosition.Width,
                _visualPosition.Height);
        }

        /// <summary>
        /// Paragraph in XBook in which the position is located.
        /// </summary>
        public RenderParagraphFragment Paragraph
        {
            get { return _paragraph; }
        }

        /// <summary>
        /// Index in text
        /// </summary>
        public int Index
        {
            get { return _index; }
        }
    }

    /// <summary>
    /// Contains position in C1Paragraph and text position in text output (as part of the C1XBook document RenderPages) where the position 
    /// in C1Paragraph was found.
    /// </summary>
    internal class C1FoundParagraphPosition : C1FoundPosition
    {
        private C1ParagraphFragmentTextPosition _start;
        private C1ParagraphFragmentTextPosition _end;
        private string _nearText;
        private int _positionInNearText;

        /// <summary>
        /// Creates new instance of the C1FoundParagraphPosition class.
        /// </summary>
        /// <param name="start">Start text position in paragraph.</param>
        /// <param name="end">End text position in paragraph.</param>
        /// <param name="nearText">Text near checking position (to about 64 chars before and 64 chars after position).</param>
        /// <param name="positionInNearText">Position in near text corresponding to found point.</param>
        public C1FoundParagraphPosition(
            C1ParagraphFragmentTextPosition start, C1ParagraphFragmentTextPosition end,
            string nearText, int positionInNearText)
        {
            _start = start;
            _end = end;
            _nearText = nearText;
            _positionInNearText = positionInNearText;
        }

        /// <summary>
        /// Get document page containing found position.
        /// </summary>
        public override C1Page GetPage()
        {
            // The page is taken from the start position only, so a match is reported on the page
            // of its start fragment.
            return _start.Paragraph.Page;
        }

        /// <summary>
        /// Get text position for start checking position.
        /// </summary>
        /// <returns>Text position for start checking position.</returns>
        public override BeldaTorTextPosition GetStart()
        {
            return _start;
        }

        /// <summary>
        /// Get text position for end checking position.
        /// </summary>
        /// <returns>Text position for end checking position.</returns>
        public override BeldaTorTextPosition GetEnd()
        {
            return _end;
        }

        /// <summary>
        /// Get text near checking position (to about 64 chars before and 64 chars after position).
        /// </summary>
        public override string NearText
        {
            get { return _nearText; }
        }

        /// <summary>
        /// Position in near text corresponding to found point.
        /// </summary>
        public override int PositionInNearText
        {
            get { return _positionInNearText; }
        }
    }
}
