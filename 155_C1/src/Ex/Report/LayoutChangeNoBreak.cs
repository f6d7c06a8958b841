// In no part under C1.FenleVel (104's is C1.FenleVelClient's): the layout change that sets the page layout of the
// pages after it without a break, written from its callers (155's script wrapper Section reads the page header of
// a page-header section's twin from it; 019's alias table names it). Compiled only with -p:TryCore=1.
namespace C1.FenleVel
{
    /// <summary>A layout change that gives the following pages another page layout, with no page break.</summary>
    public class LayoutChangeNoBreak : LayoutChangeBase
    {
        private PageLayout _pageLayout;

        public LayoutChangeNoBreak()
        {
        }

        public LayoutChangeNoBreak(PageLayout pageLayout)
        {
            _pageLayout = pageLayout;
        }

        /// <summary>The page layout of the pages after the change.</summary>
        public PageLayout PageLayout
        {
            get { return _pageLayout; }
            set { _pageLayout = value; }
        }

        public override void AssignFrom(LayoutChangeBase source)
        {
            base.AssignFrom(source);
            LayoutChangeNoBreak other = source as LayoutChangeNoBreak;
            if (other != null)
                _pageLayout = other._pageLayout != null ? (PageLayout)((System.ICloneable)other._pageLayout).Clone() : null;
        }
    }
}
