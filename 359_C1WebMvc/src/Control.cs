using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.RegularExpressions;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the base class of all C1 MVC controls.
    /// </summary>
    public abstract class Control : Component, ITemplate
    {
        /// <summary>
        /// Ids must start with a letter or underscore and then use only letters, digits,
        /// underscores, colons, dots and hyphens; the check runs only for non-template controls.
        /// </summary>
        private static readonly Regex RegId = new Regex("^[A-Za-z_][A-Za-z0-9_:\\.-]*$");
        private IDictionary<string, string> _htmlAttributes;
        private IDictionary<string, string> _cssStyles;
        private IDictionary<string, string> _templateBindings;

        /// <summary>
        /// Template controls are instantiated per data item on the client, so they skip the eval
        /// info and deferred scripts that a one-off control would emit.
        /// </summary>
        internal override bool NeedRenderEvalInfo => !IsTemplate && base.NeedRenderEvalInfo;
        [DoNotObfuscate]
        internal override bool SupportDeferredScripts => !IsTemplate && base.SupportDeferredScripts;

        /// <summary>
        /// The inner id is stored in the "id" HTML attribute, so setting it here and setting
        /// HtmlAttributes["id"] are the same thing.
        /// </summary>
        internal override string InnerId {
            get {
                return HtmlAttributes["id"];
            }
            set {
                HtmlAttributes["id"] = value;
            }
        }

        /// <summary>
        /// Gets wrapper tag name.
        /// </summary>
        protected internal virtual string TagName => "div";

        /// <summary>
        /// When a selector is given, the control wraps existing markup and writes no tag of its
        /// own.
        /// </summary>
        private bool NeedRenderMarkup => string.IsNullOrEmpty(Selector);

        /// <summary>
        /// Gets a server-generated ID that uniquely identifies a control.
        /// </summary>
        public override string UniqueId => (IsTemplate ? "{{uid}}_" : "") + base.UniqueId;

        internal override string ClientClass => ClientModules.GetWrapperName(base.ClientClass);

        /// <summary>
        /// Creates a new instance of Control.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/></param>
        /// <param name="selector">CSS selector string that defines the part of the document that the control will wrap.</param>
        protected Control(IHtmlHelper helper, string selector = null)
            : base(helper)
        {
            Selector = selector;
            Initialize();
        }
        
        /// <summary>
        /// Renders control as script template if IsTemplate is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please set IsTemplate property to true instead.")]
        public void ToTemplate()
        {
            IsTemplate = true;
        }

        /// <summary>
        /// The client wrapper finds its element through this selector: the user's selector if set,
        /// otherwise "#" plus the id, which EnsureId fills first so it is never empty.
        /// </summary>
        internal virtual string GetRenderSelector()
        {
            if (!string.IsNullOrEmpty(Selector))
            {
                return Selector;
            }
            
            EnsureId();
            return "#" + HtmlAttributes["id"];
        }

        /// <summary>
        /// Provides server-side rendering of the control.
        /// </summary>
        /// <param name="writer">TextWriter that receives the rendered output.</param>
        /// <param name="encoder"></param>
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // Markup must come before the scripts from base.Render, because those scripts look the
            // element up by selector.
            if (NeedRenderMarkup)
            {
                RenderMarkup(writer, encoder);
            }
            base.Render(writer, encoder);
        }

        /// <summary>
        /// Renders markup of control to static HTML.
        /// </summary>
        /// <param name="writer">TextWriter that receives the rendered output.</param>
        /// <param name="encoder"></param>
        protected virtual void RenderMarkup(TextWriter writer, HtmlEncoder encoder)
        {
            RenderBeginTag(writer);
            RenderContent(writer, encoder);
            RenderEndTag(writer);
        }

        /// <summary>
        /// Renders end tag.
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void RenderEndTag(TextWriter writer)
        {
            writer.RenderEndTag(TagName);
        }

        /// <summary>
        /// Renders content.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="encoder"></param>
        protected virtual void RenderContent(TextWriter writer, HtmlEncoder encoder)
        {
        }

        /// <summary>
        /// Renders begin tag.
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void RenderBeginTag(TextWriter writer)
        {
            writer.RenderBeginTag(TagName, RenderAttributes);
        }

        /// <summary>
        /// Renders atrributes.
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void RenderAttributes(TextWriter writer)
        {
            // Runs on every attribute render, so the id is ensured and checked and the style
            // merged before any attribute is written.
            UpdateAttributes();
            foreach (var item in HtmlAttributes)
            {
                writer.AddAttribute(item.Key, item.Value);
            }
        }

        internal void UpdateAttributes()
        {
            EnsureId();
            VerifyIdAttribute();
            EnsureStyle();
        }

        private void VerifyIdAttribute()
        {
            // A template id gets the "{{uid}}_" prefix once; the Contains check keeps it from
            // being added again on repeated renders.
            if (IsTemplate)
            {
                if (!Id.Contains("{{uid}}_"))
                {
                    Id = "{{uid}}_" + Id;
                }
            }
            else
            {
                // The key is matched case-insensitively so that "ID" or "Id" set by the caller is
                // checked too.
                var value = HtmlAttributes.FirstOrDefault(i => string.Equals(i.Key, "id", StringComparison.OrdinalIgnoreCase)).Value;
                // An empty id skips the format check; a non-empty one that fails the pattern
                // throws FormatException.
                if (!string.IsNullOrEmpty(value) && !RegId.IsMatch(value))
                {
                    throw new FormatException(string.Format(Resources.InvalidValueException, value));
                }
            }
        }
        
        /// <summary>
        /// Renders the JavaScript that creates the client objects to represent the server-side controls and components.
        /// <para>This method is called implicitly by the Razor pipeline, and typically you do not need to call it in your code.</para>
        /// </summary>
        /// <param name="writer">The writer where you want to render the script.</param>
        /// <param name="renderScriptTag">Render 'script' tag in writer.</param>
        protected internal override void RenderScripts(TextWriter writer, bool renderScriptTag)
        {
            // Template scripts are wrapped in a plain script tag here and the base is told not to
            // add its own, so only one tag is written.
            var isTemplateScript = renderScriptTag && IsTemplate;
            if (isTemplateScript)
            {
                writer.WriteLine("<script type=\"text/javascript\">"); // end script tag syntax check
            }
            base.RenderScripts(writer, renderScriptTag && !isTemplateScript);
            if (isTemplateScript)
            {
                // The closing tag is escaped as "<\/script>" so it does not end an enclosing
                // script block that holds the template text.
                writer.WriteLine("<\\/script>"); // end script tag syntax check
            }
        }

        /// <summary>
        /// Returns the startup script for the control.
        /// </summary>
        protected override void RegisterStartupScript(TextWriter writer)
        {
            writer.Write(@"var {0} = new {1}({2});", Id, ClientComponent, GetWrapperCtorOptions());
            // Template controls pass $data as a second argument to initialize, so the client can
            // bind options to the current data item.
            writer.Write(@"{0}.initialize({1}{2});", Id, SerializeOptions(), IsTemplate ? ", $data" : "");
        }

        /// <summary>
        /// Returns string for creating wrapper control.
        /// </summary>
        [DoNotObfuscate]
        internal virtual string GetWrapperCtorOptions()
        {
            return string.Format("'{0}'", GetRenderSelector());
        }

        /// <summary>
        /// Performs processing prior to rendering the control.
        /// </summary>
        protected override void OnPreRender()
        {
            // Children must exist before they are marked, so every ITemplate child of a template
            // control is marked as a template too.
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

        /// <summary>
        /// Inline styles from CssStyles are appended after any existing "style" attribute, e.g.
        /// "color:red" plus {width:10px} gives "color:red;width:10px".
        /// </summary>
        private void EnsureStyle()
        {
            if (CssStyles.Count > 0)
            {
                // Each entry becomes "key:value", joined with ";" and with no trailing separator.
                var style = string.Join(";", CssStyles.Select(s => string.Format("{0}:{1}", s.Key, s.Value)));
                if (HtmlAttributes.ContainsKey("style"))     
                {
                    style = string.Format("{0};{1}", HtmlAttributes["style"], style);
                }
                HtmlAttributes["style"] = style;
            }
        }

        private string _GetCssClass()
        {
            return HtmlAttributes["class"];
        }

        private void _SetCssClass(string value)
        {
            HtmlAttributes["class"] = value;
        }

        private string _GetWidth()
        {
            // Reading Width or Height before it has been set goes straight to the dictionary
            // indexer, so the result depends on how AttrDictionary handles a missing key.
            return CssStyles["width"];
        }

        private void _SetWidth(string value)
        {
            CssStyles["width"] = value;
        }

        private string _GetHeight()
        {
            return CssStyles["height"];
        }

        private void _SetHeight(string value)
        {
            CssStyles["height"] = value;
        }

        private IDictionary<string, string> _GetHtmlAttributes()
        {
            // The attribute and style dictionaries are created lazily on first access and then
            // kept for the life of the control.
            return _htmlAttributes ?? (_htmlAttributes = new AttrDictionary<string>());
        }

        private IDictionary<string, string> _GetCssStyles()
        {
            return _cssStyles ?? (_cssStyles = new AttrDictionary<string>());
        }

        private IDictionary<string, string> _GetTemplateBindings()
        {
            return _templateBindings ?? (_templateBindings = new TemplateBindings(this));
        }

        private bool _GetDisabled()
        {
            return IsDisabled;
        }
        private void _SetDisabled(bool value)
        {
            IsDisabled = value;
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the CSS class to use when rendering the control on the browser.
        /// </summary>
        [C1Ignore]
        public string CssClass
        {
            get
            {
                return _GetCssClass();
            }
            set
            {
                _SetCssClass(value);
            }
        }

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        [C1Ignore]
        public string Width
        {
            get
            {
                return _GetWidth();
            }
            set
            {
                _SetWidth(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        [C1Ignore]
        public string Height
        {
            get
            {
                return _GetHeight();
            }
            set
            {
                _SetHeight(value);
            }
        }

        /// <summary>
        /// Gets the collection of HTML attribute name-and-value pairs to render in the markup of a control.
        /// </summary>
        [C1Ignore]
        public IDictionary<string, string> HtmlAttributes
        {
            get
            {
                return _GetHtmlAttributes();
            }
        }

        /// <summary>
        /// Gets the collection of CSS style name-and-value pairs to render in the markup of a control.
        /// </summary>
        [C1Ignore]
        public IDictionary<string, string> CssStyles
        { 
            get
            {
                return _GetCssStyles();
            }
        }

        /// <summary>
        /// Gets the collection of template bindings name-and-value pairs used in the markup of a control.
        /// </summary>
        [JsonConverter(typeof(TemplateBindingsConverter))]
        public IDictionary<string, string> TemplateBindings
        {
            get
            {
                return _GetTemplateBindings();
            }
        }

        /// <summary>
        /// Gets or sets a CSS selector string that defines the part of the document that the control will wrap.
        /// </summary>
        [C1Ignore]
        public string Selector
        {
            get;
            set;
        }

        /// <summary>
        /// Client side event which raises when this control get focus.
        /// </summary>
        public string OnClientGotFocus { get; set; }

        /// <summary>
        /// Client side event which raises when this control lost focus.
        /// </summary>
        public string OnClientLostFocus { get; set; }

        ///<summary>
        ///  Gets or sets a value indicating whether the control is disabled.
        ///</summary>
        public bool IsDisabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value indicating whether this control is part of template.
        /// </summary>
        [C1Ignore]
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is disabled.
        /// </summary>
        [C1Ignore]
        [Obsolete("Deprecated: use IsDisabled instead to avoid confusion with 'disabled' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Disabled
        {
            get
            {
                return _GetDisabled();
            }
            set
            {
                _SetDisabled(value);
            }
        }

        /// <summary>
        /// Gets or sets the javascript code that will be called after flexChart refreshed.
        /// </summary>
        public string OnClientRefreshed {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the javascript code that will be called before flexChart refreshed.
        /// </summary>
        public string OnClientRefreshing
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TabOrder The tab order must be greater than 0. The default value is 0.
        /// </summary>
        public int TabOrder
        {
            get;
            set;
        }
    }
}
