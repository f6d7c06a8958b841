#if MVC3 || MVC4
using System.Web.Mvc;
#endif
#if MVC5
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#endif

namespace C1.Web.Mvc.Serialization
{
    internal sealed class StringArrayHtmlHelperConverter : StringArrayConverter
    {
        protected override void WriteView(ViewWriter writer, object value, IContext context)
        {
            string stringValue = GetStringArrayCodeSnippets((string[])value);
            writer.WriteText(stringValue);
        }
    }
}
