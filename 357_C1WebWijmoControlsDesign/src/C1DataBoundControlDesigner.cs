/*
 * Designer for data-bound controls that, once Initialize binds it to a component, writes the wijmo
 * resource handler into the project's web.config through a lazily created C1ControlDesignerHelper.
 * The handler step runs before the module step. The module step is empty here, so subclasses
 * override either virtual to register something else.
 */
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;

namespace C1.Web.Wijmo.Controls.Design
{
    public class C1DataBoundControlDesigner : DataBoundControlDesigner
    {
        private C1ControlDesignerHelper _designerHelper;
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // Called after base.Initialize so the designer has its component before any service is
            // requested.
            RegisterHttpHandlersAndModules();
        }

        internal C1ControlDesignerHelper DesignerHelper
        {
            get
            {
                if (_designerHelper == null)
                {
                    _designerHelper = new C1ControlDesignerHelper((IWebApplication) GetService(typeof(IWebApplication)));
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
