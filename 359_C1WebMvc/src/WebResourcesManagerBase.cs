/*
 * The obsolete manager adds one Scripts child, whose owner types come from ControlTypes, or from
 * GetAllControlTypes when ControlTypes is empty. Its Render writes only the child components.
 * Scripts writes a single script tag whose URL lists the resource keys for its owner types plus
 * culture scripts; with no owner types, it falls back to the current HttpContext's deferred
 * scripts manager. Styles writes a single stylesheet link listing style keys that are computed
 * once per process, plus keys for the selected theme.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Localization;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Deprecated. Use <see cref="T:C1.Web.Mvc.Scripts" /> control instead.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use Scripts control instead.")]
    public abstract class WebResourcesManagerBase : Component
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the WebResourcesManagerBase class.
        /// </summary>
        public WebResourcesManagerBase(IHtmlHelper helper) : base(helper)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base version is empty, so unless a subclass overrides it, an empty ControlTypes
        /// leaves Scripts to use its deferred-manager fallback.
        /// </summary>
        internal virtual IList<Type> GetAllControlTypes()
        {
            return new List<Type>();
        }

        #endregion

        #region public properties

        /// <summary>
        /// The collection of control types.
        /// </summary>
        public IList<Type> ControlTypes
        {
            get
            {
                // The list is created on first read and has no setter, so callers add types to the
                // returned list.
                return _controlTypes ?? (_controlTypes = new List<Type>());
            }
        }
        private IList<Type> _controlTypes;

        #endregion

        #region render
       
        /// <summary>
        /// Renders the control to the specified HTML writer.
        /// </summary>
        /// <param name="writer">The <see cref="TextWriter" /> object that receives the control content.</param>
        /// <param name="encoder">The HTML encoder.</param>
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // Children render in the order they were added; this class writes no markup of its
            // own.
            foreach (var c in Components)
            {
                c.Render(writer, encoder);
            }
        }
        #endregion

        #region protected Methods

        /// <summary>
        /// Create scripts and styles components.
        /// </summary>
        protected override void CreateChildComponents()
        {
            var scripts = new Scripts(Helper);
            // ControlTypes wins whenever it has at least one entry.
            var types = ControlTypes.Any() ? ControlTypes : GetAllControlTypes();
            scripts.OwnerTypes.AddRange(types);
            // Keys are resolved against the assembly of the concrete subclass, not this base
            // class.
            scripts.InAssembly = this.GetType().Assembly();
            Components.Add(scripts);
        }
        
        #endregion
    }

    internal class Scripts : Component
    {
        #region ctor
        public Scripts(IHtmlHelper helper) : base(helper)
        {
            // The setter is private, so callers fill this list, for example through AddRange,
            // rather than replacing it.
            OwnerTypes = new List<Type>();
        }
        #endregion

        #region public properties

        public string Culture { get; set; }

        public List<Type> OwnerTypes { get; private set; }

        public System.Reflection.Assembly InAssembly { get; set; }

        protected override bool HasScripts
        {
            get { return false; }
        }
        #endregion

        #region override methods
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            base.Render(writer, encoder);
            var resKeys = GetOwnerTypeKeys().ToList();
            // With no owner-type keys nothing follows the base output, so culture scripts are
            // never emitted on their own.
            if (null == resKeys || !resKeys.Any())
            {
                return;
            }
            // Each culture key is appended after the owner-type keys, and only when GetResKey
            // finds one.
            var cultureKey = WebResources.WebResourcesHelper.GetResKey(WebResources.WebResourcesHelper.GetCultureJs(Culture));
            if (cultureKey.HasValue)
            {
                resKeys.Add(cultureKey.Value);
            }
            var mvcCultureKey = WebResources.WebResourcesHelper.GetResKey(WebResources.WebResourcesHelper.GetMvcCultureJs(Culture));
            if (mvcCultureKey.HasValue)
            {
                resKeys.Add(mvcCultureKey.Value);
            }
            // All keys go into one URL, so one script tag covers every resource.
            var url = C1WebMvcControllerHelper.CreateWebResourcesUrl(resKeys, UrlHelper, "WebResources", "C1WebMvc", "r");
            writer.RenderBeginTag("script", "src", url);
            writer.RenderEndTag("script");
        }
        #endregion

        #region private methods
        IEnumerable<int> GetOwnerTypeKeys()
        {
            // Precedence is explicit owner types looked up in InAssembly, then the deferred
            // manager's types, then nothing.
            if (null != OwnerTypes && OwnerTypes.Any())
            {
                return WebResources.WebResourcesHelper.GetOwnerTypeKeys(OwnerTypes, InAssembly);
            }
            var deferredManager = DeferredScriptsHelper.GetDeferredScriptsManager(HttpContext);
            if (deferredManager != null)
            {
                return WebResources.WebResourcesHelper.GetOwnerTypeKeys(deferredManager.ScriptOwnerTypes);
            }
            return new int[0];
        }
        #endregion
    }

    internal class Styles : Component
    {
        #region ctor
        public Styles(IHtmlHelper helper) : base(helper)
        {
        }
        #endregion

        #region public properties
        protected override bool HasScripts
        {
            get { return false; }
        }
        public string Theme { get; set; }
        #endregion

        #region overrided methods
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            base.Render(writer, encoder);
            // The cached array is shared by all instances; ToList copies it so that adding theme
            // keys never alters the cache.
            var resKeys = _combinedStyleKeys.Value.ToList();
            var theme = GetTheme();
            // An empty theme or exactly "default" adds nothing. The comparison is case-sensitive,
            // so "Default" still goes through the lookup.
            if (!string.IsNullOrEmpty(theme) && !theme.Equals("default"))
            {
                var themeRed = WebResources.WebResourcesHelper.ToThemeResName(theme);
                // The two theme names are checked independently, so either one can be added
                // without the other.
                if (WebResources.WebResourcesHelper.SupportedThemeResNames.Contains(themeRed))
                {
                    var rk = WebResources.WebResourcesHelper.GetResKey(themeRed);
                    if (rk.HasValue)
                    {
                        resKeys.Add(rk.Value);
                    }
                }
                var themFmRed = WebResources.WebResourcesHelper.ToThemeFmResName(theme);
                if (WebResources.WebResourcesHelper.SupportedThemeResNames.Contains(themFmRed))
                {
                    var rk = WebResources.WebResourcesHelper.GetResKey(themFmRed);
                    if (rk.HasValue)
                    {
                        resKeys.Add(rk.Value);
                    }
                }
            }
            // Unlike Scripts, the link is written even when resKeys is empty.
            var combinedStyleUrl = C1WebMvcControllerHelper.CreateWebResourcesUrl(resKeys, UrlHelper, "WebResources", "C1WebMvc", "r");
            Action<TextWriter> attributes = w =>
            {
                w.AddAttribute("href", combinedStyleUrl);
                w.AddAttribute("rel", "stylesheet");
            };
            writer.RenderBeginTag("link", attributes);
            writer.RenderEndTag("link");
        }
        #endregion

        #region private methods
        private string GetTheme()
        {
            // An instance Theme overrides ThemeManager.Global.
            if (!string.IsNullOrEmpty(Theme))
            {
                return Theme;
            }
            return ThemeManager.Global;
        }
        #endregion

        #region static 
        /// <summary>
        /// Lazy's default thread-safe mode runs GetCombinedStyleKeys at most once, even under
        /// concurrent first renders.
        /// </summary>
        private static readonly Lazy<int[]> _combinedStyleKeys = new Lazy<int[]>(GetCombinedStyleKeys);
        private static int[] GetCombinedStyleKeys()
        {
            var typeResources = C1.Web.Mvc.WebResources.WebResourcesHelper.GetTypeResources<C1.Web.Mvc.WebResources.StylesAttribute>(WebResources.WebResourcesHelper.GetAssemblyResTypes<C1.Web.Mvc.WebResources.AssemblyStylesAttribute>());
            // Resources for which GetResKey finds no key are dropped.
            var resKeys = typeResources.Select(r => WebResources.WebResourcesHelper.GetResKey(r.Resource, r.Location)).Where(k => k.HasValue).Select(i => i.Value);
            return resKeys.ToArray();
        }
        #endregion
    }
}
