// In no part under C1.FenleVel: a page's count set by a report's layout once all pages stand (155's report Layout
// and RDL report), without the page-changed notice PageCount raises. Compiled only with -p:TryCore=1.
namespace C1.FenleVel
{
    public partial class C1Page
    {
        internal int PageCountInt
        {
            get { return _pageCount; }
            set { _pageCount = value; }
        }
    }
}
