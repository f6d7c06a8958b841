using System;
using System.IO;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends the <see cref="IHtmlString"/> interface.
    /// </summary>
    public static class IHtmlStringExtension
    {
        /// <summary>
        /// Converts the result of the rendering method to string.
        /// </summary>
        /// <param name="htmlString">The result of the rendering method.</param>
        /// <returns>String.</returns>
        public static HtmlString ToTemplate(this HtmlString htmlString)
        {
            // ToString yields the raw markup of an HtmlString, so the escaping runs on the markup
            // itself.
            return new HtmlString(ToTemplate(htmlString.ToString()));
        }

        /// <summary>
        /// Converts the result of the rendering method to string.
        /// </summary>
        /// <param name="htmlContent">The result of the rendering method.</param>
        /// <returns>String.</returns>
        public static IHtmlContent ToTemplate(this IHtmlContent htmlContent)
        {
            // Rendering is deferred. The inner content is written and escaped each time WriteTo is
            // called, not when ToTemplate is called.
            return new HtmlContentWrapper(
                (w, e) =>
                {
                    using (var stringWriter = new StringWriter())
                    {
                        // The caller's encoder is passed through so the inner content encodes
                        // exactly as it would when written directly.
                        htmlContent.WriteTo(stringWriter, e);
                        var content = ToTemplate(stringWriter.ToString());
                        w.Write(content);
                    }
                });
        }

        private static string ToTemplate(string content)
        {
            // This stops embedded markup from ending an enclosing script block early. The match is
            // case-sensitive, so only the exact lowercase form is rewritten.
            return content.Replace("</script>", "<\\/script>");
        }

        private class HtmlContentWrapper : IHtmlContent
        {
            readonly Action<TextWriter, HtmlEncoder> _write;
            public HtmlContentWrapper(Action<TextWriter, HtmlEncoder> write)
            {
                _write = write; 
            }

            public void WriteTo(TextWriter writer, HtmlEncoder encoder)
            {
                // A null delegate makes the wrapper write nothing.
                if (_write != null)
                {
                    _write(writer, encoder);
                }
            }
        }
    }
}
