// The MVC 5 components that write the controls' script and style tags, written from their callers (061's
// ControlBuilderFactory: Scripts(), Styles(), DeferredScripts(), Resources(); 359's ScriptsBuilder, StylesBuilder,
// the bundle builders and WebResourcesManager): 359's ASP.NET Core copies (WebResourcesManagerBase.cs,
// DeferredScripts.cs) on the MVC 5 Component, which renders through System.Web's HtmlTextWriter. The tags address
// the resources by their keys in the site's C1WebMvc/WebResources action, as 061's C1WebMvcControllerHelper makes it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;
using System.Web.UI;
using C1.Web.Mvc.Utils;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Deprecated. Use <see cref="T:C1.Web.Mvc.Scripts" /> control instead.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use Scripts control instead.")]
    public abstract class WebResourcesManagerBase : Component
    {
        private IList<Type> _controlTypes;

        /// <summary>
        /// Initializes a new instance of the WebResourcesManagerBase class.
        /// </summary>
        public WebResourcesManagerBase(HtmlHelper helper) : base(helper)
        {
        }

        internal virtual IList<Type> GetAllControlTypes()
        {
            return new List<Type>();
        }

        /// <summary>
        /// The collection of control types.
        /// </summary>
        public IList<Type> ControlTypes
        {
            get { return _controlTypes ?? (_controlTypes = new List<Type>()); }
        }

        /// <inheritdoc />
        public override void Render(HtmlTextWriter writer)
        {
            foreach (var c in Components)
                c.Render(writer);
        }

        /// <summary>
        /// Creates the scripts component for the control types (all of them when none is named).
        /// </summary>
        protected override void CreateChildComponents()
        {
            var scripts = new Scripts(Helper);
            scripts.OwnerTypes.AddRange(ControlTypes.Any() ? ControlTypes : GetAllControlTypes());
            scripts.InAssembly = GetType().Assembly;
            Components.Add(scripts);
        }
    }

    /// <summary>
    /// Writes one script tag whose address combines the resource keys of the owner types and the culture scripts.
    /// </summary>
    internal class Scripts : Component
    {
        public Scripts(HtmlHelper helper) : base(helper)
        {
            OwnerTypes = new List<Type>();
        }

        public string Culture { get; set; }

        public List<Type> OwnerTypes { get; private set; }

        public System.Reflection.Assembly InAssembly { get; set; }

        protected override bool HasScripts
        {
            get { return false; }
        }

        public override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            var resKeys = WebResourcesHelper.GetOwnerTypeKeys(OwnerTypes, InAssembly).ToList();
            if (!resKeys.Any())
                return;
            foreach (var culture in new[] { WebResourcesHelper.GetCultureJs(Culture), WebResourcesHelper.GetMvcCultureJs(Culture) })
            {
                var key = WebResourcesHelper.GetResKey(culture);
                if (key.HasValue)
                    resKeys.Add(key.Value);
            }
            writer.AddAttribute("src", C1WebMvcControllerHelper.CreateWebResourcesUrl(resKeys.ToArray(), UrlHelper, "WebResources", "C1WebMvc", "r"));
            writer.RenderBeginTag("script");
            writer.RenderEndTag();
        }
    }

    /// <summary>
    /// Writes one stylesheet link covering the style resources the assemblies declare, and the theme's files.
    /// </summary>
    internal class Styles : Component
    {
        public Styles(HtmlHelper helper) : base(helper)
        {
        }

        protected override bool HasScripts
        {
            get { return false; }
        }

        public string Theme { get; set; }

        public override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            var resKeys = WebResourcesHelper.GetTypeResources<StylesAttribute>(WebResourcesHelper.GetAssemblyResTypes<AssemblyStylesAttribute>())
                .Select(r => WebResourcesHelper.GetResKey(r.Resource, r.Location)).Where(k => k.HasValue).Select(k => k.Value).ToList();
            var theme = string.IsNullOrEmpty(Theme) ? ThemeManager.Global : Theme;
            if (!string.IsNullOrEmpty(theme) && !theme.Equals("default"))
            {
                foreach (var name in new[] { WebResourcesHelper.ToThemeResName(theme), WebResourcesHelper.ToThemeFmResName(theme) })
                {
                    var key = WebResourcesHelper.SupportedThemeResNames.Contains(name) ? WebResourcesHelper.GetResKey(name) : null;
                    if (key.HasValue)
                        resKeys.Add(key.Value);
                }
            }
            writer.AddAttribute("href", C1WebMvcControllerHelper.CreateWebResourcesUrl(resKeys.ToArray(), UrlHelper, "WebResources", "C1WebMvc", "r"));
            writer.AddAttribute("rel", "stylesheet");
            writer.RenderBeginTag("link");
            writer.RenderEndTag();
        }
    }

    /// <summary>
    /// The place where the scripts deferred in a request are written: the MVC 5 controls write their scripts with
    /// their markup, so none is deferred and nothing is written here.
    /// </summary>
    internal class DeferredScripts : Component
    {
        public DeferredScripts(HtmlHelper helper) : base(helper)
        {
        }
    }
}
