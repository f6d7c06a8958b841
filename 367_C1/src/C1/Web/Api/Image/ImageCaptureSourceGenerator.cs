/*
 * Loads an embedded XSLT once, then turns an ImageExportSource into HTML. It does this by
 * serializing the source to XML with ObjectSerializer.ToXml and running that XML through the
 * transform.
 */
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;

namespace C1.Web.Api.Image
{
    internal static class ImageCaptureSourceGenerator
    {
        const string xsltRes = "C1.AspNetCore.Api.Image.Transforms.ImageExportSourceToHtml.xslt";
        static XslCompiledTransform _transform;

        static ImageCaptureSourceGenerator()
        {
            _transform = new XslCompiledTransform();
            // If the resource is absent the stream is null and XmlReader.Create throws. That
            // surfaces as a type initialization failure on first use.
            using (XmlReader reader = XmlReader.Create(typeof(ImageCaptureSourceGenerator).GetTypeInfo().Assembly.GetManifestResourceStream(xsltRes)))
            {
                _transform.Load(reader);
            }
        }

        public static string ToHtml(this ImageExportSource source)
        {
            var doc = source.ToXml();
            using (StringWriter sw = new StringWriter())
            using (XmlReader reader = XmlReader.Create(new StringReader(doc)))
            {
                // No XSLT arguments are passed, so the stylesheet sees only the serialized source.
                _transform.Transform(reader, null, sw);
                return sw.ToString();
            }
        }
    }
}
