using System.Text.RegularExpressions;
#if MVC3 || MVC4
using System.Web.Mvc;
#endif
#if MVC5
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#endif

namespace C1.Web.Mvc.Serialization
{
    internal class SplitGroupConverter : ViewConverter
    {
        protected override void WriteView(ViewWriter writer, object value, IContext context)
        {
            (writer as HtmlHelperWriter).WriteCollectionItem(value, (value is SplitGroup) ? "Group" : "Tile");
        }
    }
}
