/*
 * Control designer that adds the wijmo resource HTTP handler to the project's web.config as soon
 * as Initialize binds it to a component. Registration runs the handler step and then the module
 * step. The module step is empty here, so subclasses override either virtual to change what gets
 * registered.
 */
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.ComponentModel;
using System.Web.UI;

namespace C1.Web.Wijmo.Controls.Design
{
    public class C1ControlDesinger: ControlDesigner
    {
        private C1ControlDesignerHelper _designerHelper;
        #region abstract members
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // Runs after base.Initialize, so the designer already has its component when
            // GetService is asked for IWebApplication.
            RegisterHttpHandlersAndModules();
        }
        #endregion

        internal C1ControlDesignerHelper DesignerHelper
        {
            get
            {
                if (_designerHelper == null)
                {
                    // When the host offers no IWebApplication, the helper receives null and its
                    // registrations do nothing.
                    _designerHelper = new C1ControlDesignerHelper((IWebApplication)GetService(typeof(IWebApplication)));
                }
                return _designerHelper;
            }
        }

        #region protected
        protected void RegisterHttpHandlersAndModules()
        {
            RegisterHttpHandler();
            RegisterHttpModule();
        }

        protected virtual void RegisterHttpHandler()
        {
            this.DesignerHelper.RegisterHandlesForResources();
        }

        protected virtual void RegisterHttpModule()
        {
        }

        #endregion
    }
}
