using System.IO;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The builder of a component; Razor writes it (IHtmlContent) as its component's markup and script.
    /// The ASP.NET Core form of 061's MVC 5 builder.
    /// </summary>
    public abstract class ComponentBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>, IHtmlContent
        where TControl : Component
        where TBuilder : ComponentBuilder<TControl, TBuilder>
    {
        protected ComponentBuilder(TControl component)
            : base(component)
        {
        }

        public virtual void WriteTo(TextWriter writer, HtmlEncoder encoder)
        {
            // A builder without a component writes nothing.
            if (Object != null)
            {
                Object.WriteTo(writer, encoder);
            }
        }
    }
}
