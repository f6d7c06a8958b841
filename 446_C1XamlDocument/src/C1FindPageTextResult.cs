namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a single find/replace operation result.
    /// </summary>
    public abstract partial class C1FoundPosition
    {
        /// <summary>
        /// Gets <see cref="C1Page"/> where the text was found.
        /// </summary>
        /// <returns>The <see cref="C1Page"/> where the text was found.</returns>
        public abstract C1Page GetPage();

        /// <summary>
        /// Gets start <see cref="BeldaTorTextPosition"/> where the text was found.
        /// </summary>
        /// <returns>The start <see cref="BeldaTorTextPosition"/> where the text was found.</returns>
        public abstract BeldaTorTextPosition GetStart();

        /// <summary>
        /// Gets end <see cref="BeldaTorTextPosition"/> where the text was found.
        /// </summary>
        /// <returns>The end <see cref="BeldaTorTextPosition"/> where the text was found.</returns>
        public abstract BeldaTorTextPosition GetEnd();

        /// <summary>
        /// Gets the text in the neighborhood (parent element) of the found text.
        /// </summary>
        public abstract string NearText { get; }

        /// <summary>
        /// Gets position of the found text in <see cref="C1FoundPosition.NearText"/> property.
        /// </summary>
        public abstract int PositionInNearText { get; }
    }

    /// <summary>
    /// Search match held between two positions in text fragments; the page comes from the start
    /// fragment.
    /// </summary>
    internal class C1FoundTextFragmentPosition : C1FoundPosition
    {
        C1TextFragmentTextPosition _start;
        C1TextFragmentTextPosition _end;
        string _nearText;
        /// <summary>
        /// Offset of the match inside _nearText; taken as given and not checked against its length.
        /// </summary>
        int _positionInNearText;

        public C1FoundTextFragmentPosition(C1TextFragmentTextPosition start, C1TextFragmentTextPosition end, string nearText, int positionInNearText)
        {
            _start = start;
            _end = end;
            _nearText = nearText;
            _positionInNearText = positionInNearText;
        }

        /// <summary>
        /// The match is taken to lie on one page, so the end fragment's page is not consulted.
        /// </summary>
        public override C1Page GetPage()
        {
            return _start.Fragment.Page;
        }

        public override BeldaTorTextPosition GetStart()
        {
            return _start;
        }

        public override BeldaTorTextPosition GetEnd()
        {
            return _end;
        }

        public override string NearText
        {
            get
            {
                return _nearText;
            }
        }

        public override int PositionInNearText
        {
            get
            {
                return _positionInNearText;
            }
        }
    }
}
