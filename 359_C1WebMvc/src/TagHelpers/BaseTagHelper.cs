using System;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.Extensions.DependencyInjection;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The base of the tag helpers (written from their callers): each one sets an object (TObject, a control or one
    /// of its settings) from the tag's attributes, hands it to the tags nested in it as their parent, then takes its
    /// child content. A nested tag attaches its object to the parent's member (a collection named CollectionName or a
    /// property).
    /// </summary>
    /// <typeparam name="TControl">The type of the object that the tag sets.</typeparam>
    public abstract class BaseTagHelper<TControl> : TagHelper where TControl : class
    {
        // the key under which a tag hands its object to the tags nested in it (TagHelperContext.Items is copied into
        // each nested tag's context)
        internal static readonly object ParentKey = typeof(BaseTagHelper<>);
        // the key under which a detail template tells the tags nested in it that they stand in a template
        internal const string C1_TEMPLATE = "C1Template";

        private TControl _tObject;
        private IHtmlHelper _htmlHelper;
        private HtmlEncoder _htmlEncoder;

        /// <summary>
        /// Gets the view context of the page that holds the tag.
        /// </summary>
        [HtmlAttributeNotBound]
        [ViewContext]
        public ViewContext ViewContext { get; set; }

        /// <summary>
        /// Gets the HtmlHelper of the page, set to its view context.
        /// </summary>
        protected IHtmlHelper HtmlHelper
        {
            get
            {
                if (_htmlHelper == null && ViewContext != null)
                {
                    _htmlHelper = ViewContext.HttpContext.RequestServices.GetRequiredService<IHtmlHelper>();
                    (_htmlHelper as IViewContextAware)?.Contextualize(ViewContext);
                }
                return _htmlHelper;
            }
        }

        /// <summary>
        /// Gets the encoder the page writes with.
        /// </summary>
        protected HtmlEncoder HtmlEncoder
        {
            get
            {
                if (_htmlEncoder == null)
                {
                    _htmlEncoder = ViewContext == null ? HtmlEncoder.Default
                        : ViewContext.HttpContext.RequestServices.GetService<HtmlEncoder>() ?? HtmlEncoder.Default;
                }
                return _htmlEncoder;
            }
        }

        /// <summary>
        /// Gets the object that the tag sets; made on first use, as the attributes are set before Process.
        /// </summary>
        protected virtual TControl TObject
        {
            get { return _tObject ?? (_tObject = GetObjectInstance()); }
            set { _tObject = value; }
        }

        /// <summary>
        /// Gets the name of the parent's collection that the tag's object is added to.
        /// </summary>
        protected virtual string CollectionName
        {
            get { return null; }
        }

        /// <summary>
        /// Makes the object that the tag sets.
        /// </summary>
        protected virtual TControl GetObjectInstance(object parent = null)
        {
            // the series, indicators and other settings made by tags have an internal parameterless constructor
            return Activator.CreateInstance(typeof(TControl), nonPublic: true) as TControl;
        }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            object parent;
            context.Items.TryGetValue(ParentKey, out parent);
            ProcessAttributes(context, parent);
            // the nested tags run in GetChildContentAsync, with this tag's object as their parent
            context.Items[ParentKey] = TObject;
            var childContent = output.GetChildContentAsync().GetAwaiter().GetResult();
            ProcessChildContent(childContent, output, parent);
        }

        /// <summary>
        /// Sets the object from the tag's attributes.
        /// </summary>
        protected virtual void ProcessAttributes(TagHelperContext context, object parent)
        {
        }

        /// <summary>
        /// Takes the tag's content and output, once its nested tags have run.
        /// </summary>
        internal virtual void ProcessChildContent(TagHelperContent childContent, TagHelperOutput output, object parent)
        {
            ProcessChildContent(parent, childContent);
        }

        /// <summary>
        /// Takes the tag's content, once its nested tags have run.
        /// </summary>
        protected virtual void ProcessChildContent(object parent, TagHelperContent childContent)
        {
        }
    }
}
