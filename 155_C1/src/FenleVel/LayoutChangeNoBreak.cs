// In no part under C1.FenleVel (the classic engine's C1.FenleVelClient.LayoutChangeNoBreak is another class): the
// layout change that sets the page layout of what follows without a page break. 019's document names it in its
// serialization aliases; 155's report script wrappers (Section.cs) read the page header of the layout it carries.
// Written from those callers over 519's PageLayout (Class1.cs).
namespace C1.FenleVel
{
    public class LayoutChangeNoBreak : LayoutChangeBase
    {
        private PageLayout _pageLayout;
        private C1PrintDocument _document;

        public LayoutChangeNoBreak()
        {
        }

        public LayoutChangeNoBreak(PageLayout pageLayout)
        {
            _pageLayout = pageLayout;
        }

        /// <summary>The page layout that applies from this change on.</summary>
        public PageLayout PageLayout
        {
            get { return _pageLayout; }
            set
            {
                _pageLayout = value;
                if (_pageLayout != null && _document != null)
                    _pageLayout.AttachToDocument(_document);
            }
        }

        internal override void SetDocument(C1PrintDocument doc)
        {
            _document = doc;
            if (_pageLayout != null)
                _pageLayout.AttachToDocument(doc);
        }

        /// <summary>Copies the other change's page layout (a clone of it: the two do not share its objects).</summary>
        public override void AssignFrom(LayoutChangeBase source)
        {
            base.AssignFrom(source);
            LayoutChangeNoBreak src = source as LayoutChangeNoBreak;
            if (src != null)
                _pageLayout = src._pageLayout == null ? null : src._pageLayout.Clone();
        }
    }
}
