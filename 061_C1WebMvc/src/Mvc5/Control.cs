// The MVC 5 base of the controls, written from its callers in this part (they override Render, RenderContent and
// RegisterStartupScript on HtmlTextWriter); it follows the ASP.NET Core base of 359_C1WebMvc, on System.Web.Mvc.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using System.Web.UI;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the base class for the controls: a markup element and the script that creates its client object.
    /// </summary>
    public abstract class Control : Component, ITemplate
    {
        private static readonly Regex RegId = new Regex("^[A-Za-z_][A-Za-z0-9_:\\.-]*$");
        private IDictionary<string, string> _htmlAttributes;
        private IDictionary<string, string> _cssStyles;
        private IDictionary<string, string> _templateBindings;

        /// <summary>
        /// Creates a control for the helper; with a selector, the control is attached to existing markup.
        /// </summary>
        protected Control(HtmlHelper helper, string selector = null)
            : base(helper)
        {
            Selector = selector;
        }

        internal override bool NeedRenderEvalInfo { get { return !IsTemplate && base.NeedRenderEvalInfo; } }

        internal override string InnerId
        {
            get { return HtmlAttributes["id"]; }
            set { HtmlAttributes["id"] = value; }
        }

        /// <summary>
        /// Gets the tag name of the markup element.
        /// </summary>
        protected internal virtual string TagName { get { return "div"; } }

        private bool NeedRenderMarkup { get { return string.IsNullOrEmpty(Selector); } }

        /// <inheritdoc />
        public override string UniqueId { get { return (IsTemplate ? "{{uid}}_" : "") + base.UniqueId; } }

        internal override string ClientClass { get { return ClientModules.GetWrapperName(base.ClientClass); } }

        internal virtual string GetRenderSelector()
        {
            if (!string.IsNullOrEmpty(Selector))
                return Selector;
            EnsureId();
            return "#" + HtmlAttributes["id"];
        }

        /// <inheritdoc />
        public override void Render(HtmlTextWriter writer)
        {
            if (NeedRenderMarkup)
                RenderMarkup(writer);
            base.Render(writer);
        }

        /// <summary>
        /// Renders the element, its content and its end tag.
        /// </summary>
        protected virtual void RenderMarkup(HtmlTextWriter writer)
        {
            RenderBeginTag(writer);
            RenderContent(writer);
            RenderEndTag(writer);
        }

        /// <summary>
        /// Renders the begin tag with the attributes.
        /// </summary>
        protected virtual void RenderBeginTag(HtmlTextWriter writer)
        {
            RenderAttributes(writer);
            writer.RenderBeginTag(TagName);
        }

        /// <summary>
        /// Renders the end tag.
        /// </summary>
        protected virtual void RenderEndTag(HtmlTextWriter writer)
        {
            writer.RenderEndTag();
        }

        /// <summary>
        /// Renders the content of the element.
        /// </summary>
        protected virtual void RenderContent(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Adds the html attributes to the writer.
        /// </summary>
        protected virtual void RenderAttributes(HtmlTextWriter writer)
        {
            UpdateAttributes();
            foreach (var item in HtmlAttributes)
                writer.AddAttribute(item.Key, item.Value);
        }

        internal void UpdateAttributes()
        {
            EnsureId();
            VerifyIdAttribute();
            EnsureStyle();
        }

        private void VerifyIdAttribute()
        {
            if (IsTemplate)
            {
                if (!Id.Contains("{{uid}}_"))
                    Id = "{{uid}}_" + Id;
            }
            else
            {
                var value = HtmlAttributes.FirstOrDefault(i => string.Equals(i.Key, "id", StringComparison.OrdinalIgnoreCase)).Value;
                if (!string.IsNullOrEmpty(value) && !RegId.IsMatch(value))
                    throw new FormatException(string.Format(Resources.InvalidValueException, value));
            }
        }

        /// <inheritdoc />
        protected internal override void RenderScripts(HtmlTextWriter writer, bool renderScriptTag)
        {
            var isTemplateScript = renderScriptTag && IsTemplate;
            if (isTemplateScript)
                writer.WriteLine("<script type=\"text/javascript\">");
            base.RenderScripts(writer, renderScriptTag && !isTemplateScript);
            if (isTemplateScript)
                writer.WriteLine("<\\/script>");
        }

        /// <inheritdoc />
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            writer.Write(@"var {0} = new {1}({2});", Id, ClientComponent, GetWrapperCtorOptions());
            writer.Write(@"{0}.initialize({1}{2});", Id, SerializeOptions(), IsTemplate ? ", $data" : "");
        }

        internal virtual string GetWrapperCtorOptions()
        {
            return string.Format("'{0}'", GetRenderSelector());
        }

        /// <inheritdoc />
        protected override void OnPreRender()
        {
            EnsureChildComponents();
            if (IsTemplate)
            {
                foreach (var component in Components)
                {
                    var tpl = component as ITemplate;
                    if (tpl != null) tpl.IsTemplate = true;
                }
            }
            base.OnPreRender();
        }

        private void EnsureStyle()
        {
            if (CssStyles.Count > 0)
            {
                var style = string.Join(";", CssStyles.Select(s => string.Format("{0}:{1}", s.Key, s.Value)));
                if (HtmlAttributes.ContainsKey("style"))
                    style = string.Format("{0};{1}", HtmlAttributes["style"], style);
                HtmlAttributes["style"] = style;
            }
        }

        /// <summary>Gets or sets the css class.</summary>
        [C1Ignore]
        public string CssClass { get { return HtmlAttributes["class"]; } set { HtmlAttributes["class"] = value; } }

        /// <summary>Gets or sets the width.</summary>
        [C1Ignore]
        public string Width { get { return CssStyles["width"]; } set { CssStyles["width"] = value; } }

        /// <summary>Gets or sets the height.</summary>
        [C1Ignore]
        public string Height { get { return CssStyles["height"]; } set { CssStyles["height"] = value; } }

        /// <summary>Gets the html attributes.</summary>
        [C1Ignore]
        public IDictionary<string, string> HtmlAttributes
        {
            get { return _htmlAttributes ?? (_htmlAttributes = new AttrDictionary<string>()); }
        }

        /// <summary>Gets the css styles.</summary>
        [C1Ignore]
        public IDictionary<string, string> CssStyles
        {
            get { return _cssStyles ?? (_cssStyles = new AttrDictionary<string>()); }
        }

        /// <summary>Gets the template bindings.</summary>
        [JsonConverter(typeof(TemplateBindingsConverter))]
        public IDictionary<string, string> TemplateBindings
        {
            get { return _templateBindings ?? (_templateBindings = new TemplateBindings(this)); }
        }

        /// <summary>Gets or sets the selector of existing markup.</summary>
        [C1Ignore]
        public string Selector { get; set; }

        /// <summary>Gets or sets the client gotFocus handler.</summary>
        public string OnClientGotFocus { get; set; }

        /// <summary>Gets or sets the client lostFocus handler.</summary>
        public string OnClientLostFocus { get; set; }

        /// <summary>Gets or sets whether the control is disabled.</summary>
        public bool IsDisabled { get; set; }

        /// <summary>Gets or sets whether the control is disabled (the former name of IsDisabled).</summary>
        [C1Ignore]
        [Obsolete("Deprecated: use IsDisabled instead to avoid confusion with 'disabled' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Disabled { get { return IsDisabled; } set { IsDisabled = value; } }

        /// <summary>Gets or sets whether the control is rendered as a template.</summary>
        [C1Ignore]
        public bool IsTemplate { get; set; }

        /// <summary>Gets or sets the client refreshed handler.</summary>
        public string OnClientRefreshed { get; set; }

        /// <summary>Gets or sets the client refreshing handler.</summary>
        public string OnClientRefreshing { get; set; }

        /// <summary>Gets or sets the tab order.</summary>
        public int TabOrder { get; set; }
    }
}
