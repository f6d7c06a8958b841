// The MVC 5 base of every component, written from its callers in this part (the controls' constructors take an
// HtmlHelper, render through HtmlTextWriter, and the builders hand Razor an IHtmlString); it follows the ASP.NET Core
// base of 359_C1WebMvc, on System.Web.Mvc.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using C1.JsonNet;
using C1.Util.Licensing;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Implements basic functionality for all components.
    /// </summary>
    public abstract class Component : IHtmlString
    {
        private string _uniqueId;
        private IList<Component> _components;
        const string ComponentCountKey = "C1MVCComponentCount";
        const string UniqueIdPrefix = "_C1MVCCtrl";
        const string EvalInfoRenderedName = "_C1MVCCtrl_EVAL";

        /// <summary>
        /// Initializes a new instance of the <see cref="Component"/> class for the specified helper.
        /// </summary>
        protected Component(HtmlHelper helper)
        {
            if (helper == null)
                throw new ArgumentNullException("helper");
            Helper = helper;
            EnsureUniqueId();
        }

        internal HtmlHelper Helper { get; private set; }

        internal ViewContext ViewContext { get { return Helper.ViewContext; } }

        internal HttpContextBase HttpContext { get { return ViewContext == null ? null : ViewContext.HttpContext; } }

        /// <summary>
        /// Gets the url helper of the current request.
        /// </summary>
        protected UrlHelper UrlHelper { get { return new UrlHelper(ViewContext.RequestContext); } }

        IDictionary<string, object> RouteData { get { return ViewContext.RouteData.Values; } }

        internal bool EvalInfoRendered
        {
            get
            {
                object value;
                return RouteData.TryGetValue(EvalInfoRenderedName, out value) && value is bool && (bool)value;
            }
            set { RouteData[EvalInfoRenderedName] = value; }
        }

        internal virtual Type LicenseDetectorType { get { return typeof(LicenseDetector); } }

        private bool? _needRenderEvalInfo;
        internal virtual bool NeedRenderEvalInfo
        {
            get
            {
                return (_needRenderEvalInfo ?? (_needRenderEvalInfo = LicenseHelper.NeedRenderEvalInfo(LicenseDetectorType, HttpContext))).Value;
            }
        }

        /// <summary>
        /// Gets the unique id.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string UniqueId
        {
            get
            {
                EnsureUniqueId();
                return _uniqueId;
            }
        }

        /// <summary>
        /// Gets the collection of child components.
        /// </summary>
        [Ignore]
        public IList<Component> Components
        {
            get { return _components ?? (_components = new List<Component>()); }
        }

        internal virtual string InnerId { get; set; }

        internal virtual string ClientClass { get { return GetSimpleTypeName(GetType()); } }

        /// <summary>
        /// Client module name, like "c1.", "c1.mvc.".
        /// </summary>
        internal virtual string ClientModule { get { return ClientModules.C1Mvc; } }

        /// <summary>
        /// clientSubModule name, like "grid.filter.".
        /// </summary>
        internal virtual string ClientSubModule { get { return string.Empty; } }

        /// <summary>
        /// Gets the client component of this control.
        /// </summary>
        protected internal virtual string ClientComponent { get { return ClientModule + ClientSubModule + ClientClass; } }

        /// <summary>
        /// Gets whether this component writes scripts.
        /// </summary>
        protected virtual bool HasScripts { get { return true; } }

        /// <summary>
        /// Gets or sets whether the child components are created.
        /// </summary>
        protected bool ChildComponentsCreated { get; set; }

        /// <summary>
        /// Gets or sets the ID for this control.
        /// </summary>
        [C1Ignore]
        public virtual string Id
        {
            get
            {
                EnsureId();
                return InnerId;
            }
            set { InnerId = value; }
        }

        /// <summary>
        /// convert control object to json.
        /// </summary>
        protected internal virtual string SerializeOptions()
        {
            return JsonConvertHelper.Serialize(this, true, true, true, true);
        }

        internal void EnsureId()
        {
            if (string.IsNullOrEmpty(InnerId))
                InnerId = UniqueId;
        }

        internal virtual string NewUniqueId()
        {
            int count = 0;
            if (RouteData.ContainsKey(ComponentCountKey))
                count = (int)RouteData[ComponentCountKey];
            RouteData[ComponentCountKey] = ++count;
            return UniqueIdPrefix + count.ToString();
        }

        internal void EnsureUniqueId()
        {
            if (_uniqueId == null)
                _uniqueId = NewUniqueId();
        }

        private static string GetSimpleTypeName(Type type)
        {
            var typeName = type.Name;
            var index = typeName.IndexOf("`");
            return index <= -1 ? typeName : typeName.Substring(0, index);
        }

        /// <summary>
        /// Renders the component: the evaluation notice where the licence asks for it, then its scripts.
        /// </summary>
        public virtual void Render(HtmlTextWriter writer)
        {
            OnPreRender();
            RenderEvalInfo(writer);
            var cbm = new CallbackManager(HttpContext);
            if (cbm.IsCallback && HandleCallBack(cbm))
                return;
            if (HasScripts)
                RenderScripts(writer, true);
        }

        /// <summary>
        /// Answers a server callback of the request: a child component that the callback names writes its response.
        /// </summary>
        internal virtual bool HandleCallBack(CallbackManager cbm)
        {
            foreach (var component in Components)
            {
                if (component.HandleCallBack(cbm))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Called before rendering.
        /// </summary>
        protected virtual void OnPreRender()
        {
        }

        /// <summary>
        /// Render script of this control.
        /// </summary>
        protected internal virtual void RenderScripts(HtmlTextWriter writer, bool renderScriptTag)
        {
            if (renderScriptTag)
            {
                writer.AddAttribute("type", "text/javascript");
                writer.RenderBeginTag("script");
            }
            RegisterStartupScript(writer);
            if (renderScriptTag)
                writer.RenderEndTag();
        }

        /// <summary>
        /// Writes the startup script.
        /// </summary>
        protected virtual void RegisterStartupScript(HtmlTextWriter writer)
        {
        }

        internal void RenderEvalInfo(HtmlTextWriter writer)
        {
            if (!NeedRenderEvalInfo || EvalInfoRendered)
                return;
            writer.RenderBeginTag("script");
            writer.Write("alert('" + Resources.EvalInfoMessage + "');");
            writer.RenderEndTag();
            EvalInfoRendered = true;
        }

        /// <summary>
        /// Creates the child components once.
        /// </summary>
        protected virtual void EnsureChildComponents()
        {
            if (ChildComponentsCreated)
                return;
            CreateChildComponents();
            ChildComponentsCreated = true;
        }

        /// <summary>
        /// Creates the child components.
        /// </summary>
        protected virtual void CreateChildComponents() { }

        /// <summary>
        /// Returns the markup and scripts of this component, as Razor writes it.
        /// </summary>
        public virtual string ToHtmlString()
        {
            using (var sw = new StringWriter())
            using (var writer = new HtmlTextWriter(sw))
            {
                EnsureChildComponents();
                Render(writer);
                writer.Flush();
                return sw.ToString();
            }
        }
    }
}
