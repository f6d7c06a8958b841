/*
 * Connects a designer to web.config editing. It keeps the IWebApplication service the designer
 * passes in and builds a WebConfigUtil from it on first use. Handler and module registrations are
 * then forwarded to that WebConfigUtil.
 */
using System;
using System.Web.UI.Design;
using System.Web;

namespace C1.Web.Wijmo.Controls.Design
{
    internal class C1ControlDesignerHelper
    {
        private IWebApplication _webService;
        private WebConfigUtil _webconfigUtil;

        /// <summary>
        /// webService may be null; WebConfigUtil then finds no configuration and skips every
        /// registration.
        /// </summary>
        public C1ControlDesignerHelper(IWebApplication webService)
        {
            _webService = webService;
        }

        #region register wijmo resource handler
        internal void RegisterHandlesForResources()
        {
            // The application-relative prefix is stripped, so the handler path written to
            // web.config is the bare WijmoControlsResource.axd.
            string axdName = "~/WijmoControlsResource.axd".Replace("~/", "");
            RegisterWijmoHttpHandler("WijmoControlsHttpHandler", axdName, typeof(WijmoHttpHandler));
        }

        private WebConfigUtil WebConfigUtil
        {
            get
            {
                // Created once per helper, so all registrations from one designer share the same
                // WebConfigUtil.
                if (_webconfigUtil == null)
                {
                    _webconfigUtil = new WebConfigUtil(_webService);
                }
                return _webconfigUtil;
            }
        }

        internal void RegisterWijmoHttpHandler(string name, string path, Type type)
        {
            this.WebConfigUtil.RegisterHandler(name, path, type);
        }

        internal void RegisterWijmoHttpModule(string name, Type type)
        {
            this.WebConfigUtil.RegisterModule(name, type);
        }
        #endregion
    }
}
