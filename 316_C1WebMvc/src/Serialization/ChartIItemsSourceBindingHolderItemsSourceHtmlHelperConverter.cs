#if MVC3 || MVC4
using System.Web.Mvc;
#endif
#if MVC5
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#endif

namespace C1.Web.Mvc.Serialization
{
    internal class ChartIItemsSourceBindingHolderItemsSourceHtmlHelperConverter : ViewConverter
    {
        protected override void WriteView(ViewWriter writer, object value, IContext context)
        {
            var itemSource = value as IItemsSource<object>;
            writer.WriteRawText(itemSource.Source, false);
        }
    }
}
