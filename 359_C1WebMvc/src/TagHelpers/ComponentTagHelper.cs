using System.IO;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for <see cref="Component"/> controls.
    /// </summary>
    /// <typeparam name="TControl">
    /// Type of Wijmo Component which uses this TagHelper.
    /// </typeparam>
    public abstract class ComponentTagHelper<TControl> :
        BaseTagHelper<TControl>
        where TControl : Component
    {
        #region object model

        /// <summary>
        /// Creates a new instance of Wijmo Component for this TagHelper.
        /// </summary>
        /// <returns>New instance of Wijmo Component.</returns>
        protected override TControl GetObjectInstance(object parent = null)
        {
            // Resolves the control through the type's HtmlHelper-aware factory rather than a plain
            // constructor. The parent argument is ignored here, so nested components get no link
            // to their enclosing tag.
            return (typeof(TControl)).GetInstanceWithHtmlHelper(HtmlHelper) as TControl;
        }
        #endregion object model

        #region ** overrides

        /// <summary>
        /// Called before rendering of this TagHelper.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="output"></param>
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            // The base call must run first so the tag's attributes have been applied to TObject
            // before it is serialized by Render.
            base.Process(context, output);
            Render(output);
        }

        /// <summary>
        /// Renders <see cref="Component"/> control.
        /// </summary>
        /// <param name="output"></param>
        protected virtual void Render(TagHelperOutput output)
        {
            using (TextWriter writer = new StringWriter())
            {
                // The control writes its own markup and script, and the HtmlEncoder is passed
                // through so that attribute values are encoded during serialization.
                TObject.WriteTo(writer, HtmlEncoder);
                FillContent(output, writer.ToString());
            }
        }

        internal virtual void FillContent(TagHelperOutput output, string content)
        {
            // The tag's inner Razor content is discarded and the rendered widget goes after the
            // element. Subclasses can override this to place output differently.
            output.Content.SetHtmlContent(string.Empty);
            output.PostElement.SetHtmlContent(content);
        }

        #endregion ** overrides
    }
}
