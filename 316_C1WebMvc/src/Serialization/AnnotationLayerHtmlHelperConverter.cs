#if MVC3 || MVC4
using System.Web.Mvc;
#endif
#if MVC5
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#endif

namespace C1.Web.Mvc.Serialization
{
    internal sealed class AnnotationLayerHtmlHelperConverter : ViewConverter
    {
        protected override void WriteView(ViewWriter writer, object value, IContext context)
        {
            var annotationLayer = value as AnnotationLayer<object>;
            var helperWriter = writer as HtmlHelperWriter;
            if (annotationLayer != null && helperWriter != null)
            {
                var builderName = helperWriter.GetUniqueBuilderName("alb");
                helperWriter.CollectionBuilderNames.Push(builderName);
                helperWriter.WriteCollectionPrefix();
                foreach (var annotation in annotationLayer.Items)
                {
                    var annotationName = ViewUtility.GetNameWithoutGeneric(annotation.GetType().Name);
                    writer.WriteText(string.Format("{0}.Add{1}", builderName, annotationName));
                    writer.WriteText("(");
                    writer.WriteMemberValue(annotation, null);
                    writer.WriteText(")");
                    writer.WriteRawText(helperWriter.ItemSeperator, false);
                    writer.WriteViewLine(false);
                }
                helperWriter.WriteCollectionSuffix();
                helperWriter.CollectionBuilderNames.Pop();
            }
        }
    }
}
