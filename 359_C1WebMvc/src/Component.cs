using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using C1.JsonNet;
using C1.Util.Licensing;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Net.Http.Headers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Implements basic functionality for all components.
    /// </summary>
    public abstract class Component : IHtmlContent, IComponentContainer
    {
        // unique id cache
        private string _uniqueId;

        // child components
        private IList<Component> _components;
        /// <summary>
        /// The per-request counter is kept in the route values, so ids stay unique across all
        /// controls rendered in one request.
        /// </summary>
        const string ComponentCountKey = "C1MVCComponentCount";
        const string UniqueIdPrefix = "_C1MVCCtrl";

        /// <summary>
        /// This flag also lives in the route values, so the evaluation alert is written at most
        /// once per request rather than once per control.
        /// </summary>
        const string EvalInfoRenderedName = "_C1MVCCtrl_EVAL";
        internal bool EvalInfoRendered
        {
            get
            {
                object value;
                if (RouteData.TryGetValue(EvalInfoRenderedName, out value))
                {
                    // A value that is missing or is not a bool counts as not rendered.
                    return value is bool && (bool)value;
                }
                return false;
            }
            set
            {
                RouteData[EvalInfoRenderedName] = (object)(value);
            }
        }

        internal virtual Type LicenseDetectorType { get { return typeof(LicenseDetector); } }

        private bool? _needRenderEvalInfo;
        internal virtual bool NeedRenderEvalInfo
        {
            get
            {
                // The license check runs once per instance and is then cached, even if it returned
                // false.
                return (_needRenderEvalInfo ?? (_needRenderEvalInfo = LicenseHelper.NeedRenderEvalInfo(LicenseDetectorType, HttpContext))).Value;
            }
        }

        protected Microsoft.AspNetCore.Mvc.IUrlHelper UrlHelper
        {
            get
            {
                return ViewContext.HttpContext.Items[typeof(Microsoft.AspNetCore.Mvc.IUrlHelper)] as Microsoft.AspNetCore.Mvc.IUrlHelper;
            }
        }

        internal HttpContext HttpContext
        {
            get
            {
                if (ViewContext != null)
                {
                    return ViewContext.HttpContext;
                }
                // This is null when there is no ViewContext, and callers such as the constructor
                // check for that.
                return null;
            }
        }

        #region ** public properties

        /// <summary>
        /// Gets the unique id.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string UniqueId
        {
            get
            {
                // The id is created lazily, on first read, if the constructor did not create it.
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
            get
            {
                if (_components == null)
                {
                    _components = new List<Component>();
                }
                return _components;
            }
        }

        internal virtual string InnerId { get; set; }

        /// <summary>
        /// Helper is set once in the constructor and never replaced.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal IHtmlHelper Helper { [SmartAssembly.Attributes.DoNotObfuscate] get; private set; }

        internal ViewContext ViewContext
        {
            get { return Helper.ViewContext; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal static IHostingEnvironment HostingEnvironment { get; set; }

        IDictionary<string, object> RouteData
        {
            get
            {
                return ViewContext.RouteData.Values;
            }
        }

        #endregion Public Properties
        #region ** internal properties
        internal virtual string ClientClass
        {
            get
            {
                // The generic arity suffix is stripped, so "Foo`1" becomes "Foo".
                return GetSimpleTypeName(this.GetType());
            }
        }

        /// <summary>
        /// Client module name, like "c1.", "c1.mvc.".
        /// </summary>
        internal virtual string ClientModule
        {
            get
            {
                return ClientModules.C1Mvc;
            }
        }

        /// <summary>
        /// clientSubModule name, like "grid.filter.".
        /// </summary>
        internal virtual string ClientSubModule
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the client component of this control, it is a combination of client module, client sub module and client class.
        /// </summary>
        protected internal virtual string ClientComponent
        {
            get
            {
                return ClientModule + ClientSubModule + ClientClass;
            }
        }

        internal virtual bool SupportDeferredScripts
        {
            // Deferring is possible only for components that emit scripts at all.
            get { return HasScripts; }
        }

        protected virtual bool HasScripts
        {
            get { return true; }
        }
        #endregion Internal Properties

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Component"/> class for the specified view contenxt.
        /// </summary>
        /// <param name="helper">
        /// The HTML helper for the MVC application.
        /// </param>
        protected Component(IHtmlHelper helper)
        {
            if (helper == null)
                throw new ArgumentNullException("helper");
            Helper = helper;
            // The id is made after Helper is set, because NewUniqueId reads the route values
            // through Helper.ViewContext.
            Initialize();
            // The hosting environment is static and taken from the first request that has
            // services; later requests reuse it.
            if (HostingEnvironment == null && HttpContext != null)
            {
                HostingEnvironment = HttpContext.RequestServices.GetService(typeof(IHostingEnvironment)) as IHostingEnvironment;
            }
            // ensure unique id
            EnsureUniqueId();
            // try register to manager:
            var manager = DeferredScriptsHelper.GetDeferredScriptsManager(HttpContext);
            // A registered component is later unregistered in RenderScripts once its script is
            // written.
            if (manager != null)
                manager.Register(this);
        }

        #endregion Constructor
        #region ** public methods

        /// <summary>
        /// convert control object to json.
        /// </summary>
        protected internal virtual string SerializeOptions()
        {
            return JsonConvertHelper.Serialize(this, true, true, true, true);
        }

        #endregion Public methods

        #region ** internal methods
        internal void EnsureId()
        {
            if (string.IsNullOrEmpty(this.InnerId))
            {
                // An explicit Id wins; an empty or null Id falls back to the generated unique id.
                this.InnerId = this.UniqueId;
            }
        }

        internal virtual string NewUniqueId()
        {
            int count = 0;
            // The counter starts at 1, so the first control gets "_C1MVCCtrl1".
            if (RouteData.ContainsKey(ComponentCountKey))
                count = (int)RouteData[ComponentCountKey];
            // The counter is incremented before it is used, so no id repeats within a request.
            RouteData[ComponentCountKey] = (object)(++count);
            return UniqueIdPrefix + count.ToString();
        }

        private static string GetSimpleTypeName(Type type)
        {
            string typeName = type.Name;

            int index = typeName.IndexOf("`");
            if (index <= -1)
                return typeName;
            return typeName.Substring(0, index);
        }

        /// <summary>
        /// Create unique id on demand.
        /// </summary>
        internal void EnsureUniqueId()
        {
            if (_uniqueId == null)
            {
                _uniqueId = NewUniqueId();
            }
        }
        #endregion ** internal methods

        /// <summary>
        /// Render this into a <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="writer">The <see cref="TextWriter"/> to render output to.</param>
        /// <param name="encoder"></param>
        /// <remarks>
        /// Use this method to render to output stream with optimized performance. Consider the following sample:
        /// <code>
        /// public class MyControl : Component
        /// {
        ///   public void Render(HttpWriter writer, Encoding enc)
        ///   {
        ///       // optimized, output stream is specified and no memory is used to hold temporary strings
        ///       writer.Write("&lt;");
        ///       writer.Write("div");
        ///       writer.Write(" id=\"");
        ///       writer.Write(Id);
        ///       writer.Write("\"&gt;");
        ///       writer.Write("&lt;/");
        ///       writer.Write("div");
        ///       writer.Write("&gt;");
        ///   }
        ///   
        ///   public override void Render()
        ///   {
        ///       // non-optimized, output stream is not specified, so ToString()
        ///       // method needs to generate a new string on each call
        ///       string s = "&lt;";
        ///       s += "div";
        ///       s += " id=\"" + this.Id + "\"&gt;";
        ///       s += "&gt;";
        ///       base.Render(s);
        ///   }
        ///}
        /// </code>
        /// </remarks>
        public virtual void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // The evaluation notice is written before any script, so the alert comes first in the
            // output.
            OnPreRender();

            RenderEvalInfo(writer);
            if (this.HasScripts)
            {
                var manager = DeferredScriptsHelper.GetDeferredScriptsManager(HttpContext);
                // When a deferred manager exists, the script is left for the manager to write
                // later rather than inline.
                if (manager != null && SupportDeferredScripts)
                {
                    return;
                }
                RenderScripts(writer, true);
            }
        }

        protected virtual void OnPreRender()
        {
        }

        protected bool ChildComponentsCreated { get; set; }
        /// <summary>
        /// Render script of this control.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="renderScriptTag"></param>
        protected internal virtual void RenderScripts(TextWriter writer, bool renderScriptTag)
        {
            if (renderScriptTag)
            {
                writer.RenderBeginTag("script", "type", "text/javascript");
            }

            RegisterStartupScript(writer);

            if (renderScriptTag)
            {
                writer.RenderEndTag("script");
            }
            // Unregistering here stops the deferred manager from writing the same script a second
            // time.
            var manager = DeferredScriptsHelper.GetDeferredScriptsManager(HttpContext);
            if (manager != null)
                manager.Unregister(this);
        }

        protected virtual void RegisterStartupScript(TextWriter writer)
        {
        }

        internal void RenderEvalInfo(TextWriter writer)
        {
            // The alert is skipped once any control in the request has already shown it.
            if (!NeedRenderEvalInfo || EvalInfoRendered)
            {
                return;
            }
            writer.RenderBeginTag("script");
            writer.Write("alert('" + Resources.EvalInfoMessage + "');");
            writer.RenderEndTag("script");
            // The flag is set only after the script is written.
            EvalInfoRendered = true;
        }
        #region ** HTML contr

        /// <summary>
        /// Writes the specified content to the specified <see cref="T:System.IO.TextWriter"/> object.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.IO.TextWriter"/> object to write the content to.</param>
        /// <param name="encoder"></param>
        public virtual void WriteTo(TextWriter writer, HtmlEncoder encoder)
        {
            // Child components are built at most once, before the first render.
            EnsureChildComponents();
            Render(writer, encoder);
        }

        protected virtual void EnsureChildComponents()
        {
            if (this.ChildComponentsCreated)
            {
                return;
            }

            this.CreateChildComponents();
            this.ChildComponentsCreated = true;
        }

        protected virtual void CreateChildComponents() { }
        #endregion HTML contract
        #region ** properties interface

        /// <summary>
        /// Gets or sets the ID for this control.
        /// </summary>
        /// <value>Type:<see cref="string"/> 
        /// A string that contains the control's ID. The default is an empty string ("").
        /// </value>
        [C1Ignore]
        public virtual string Id
        {
            get
            {
                return GetId();
            }

            set
            {
                SetId(value);
            }
        }
        private string GetId()
        {
            this.EnsureId();
            return InnerId;
        }

        private void SetId(string value)
        {
            // Setting null or empty here makes the next read fall back to UniqueId.
            InnerId = value;
        }
        #endregion properties interface
        void Initialize()
        {
        }
    }
}
