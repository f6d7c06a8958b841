#if MVC3 || MVC4
using System.Web.Mvc;
#endif
#if MVC5
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#endif

namespace C1.Web.Mvc.Serialization
{
    internal sealed class SeriesItemHtmlHelperConverter : ViewConverter
    {
        protected override void WriteView(ViewWriter writer, object value, IContext context)
        {
            ChartIItemsSourceBindingHolderConverter.ConvertBindingHolder(writer, value, context);
            var builderName = value is ChartSeries<object> || value is FlexRadarSeries<object> ? "" : ViewUtility.GetNameWithoutGeneric(value.GetType().Name);
            (writer as HtmlHelperWriter).WriteCollectionItem(value, builderName);
        }
    }
}
