// In no part: a page as the context of the expressions and lengths resolved for it (519's PageArea resolves the
// page's margins and columns with the page as the context: its document, itself as the page, no data, no
// hyperlink). 015's C1Page is made partial for it.
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class C1Page : IScriptContext
    {
        C1Page IScriptContext.Page
        {
            get { return this; }
        }

        C1DataBinding IScriptContext.GetActiveDataBinding()
        {
            return null;
        }

        C1Hyperlink IScriptContext.Hyperlink
        {
            get { return null; }
        }

        C1LinkTarget IScriptContext.LinkTarget
        {
            get { return null; }
        }
    }
}
