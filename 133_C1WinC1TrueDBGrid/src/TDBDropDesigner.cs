/*
 * Design-time support for the dropdown control. It adds verbs that retrieve fields, clear fields
 * and show the about box, and it supplies the smart-tag action list. It wraps each field edit
 * between changing and changed notifications on the PropBag property. The enabled state of the
 * field verbs is updated each time the context menu opens.
 */
namespace C1.Win.C1TrueDBGrid
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using C1.Util.Localization;

    //DropDesigner
    internal class TDBDropDesigner : ControlDesigner
    {
        Assembly _xasm;
        private DesignerVerb m_retrieveFields;
        private DesignerVerb m_clearFields;

        /// <summary>
        /// Initialize the dropdown designer.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            _xasm = Assembly.GetAssembly(component.GetType());
            m_retrieveFields = new DesignerVerb(C1Localizer.GetString("Retrieve Fields") , new EventHandler(RetrieveFields));
            m_clearFields = new DesignerVerb(C1Localizer.GetString("Clear Fields"), new EventHandler(ClearFields));

            // Verbs appear in the context menu in the order they are added.
            this.Verbs.Add(m_retrieveFields);
            this.Verbs.Add(m_clearFields);
            this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("About C1TrueDBDropdown"), new EventHandler(this.DisplayAboutBox)));

            // The view size is computed as soon as the designer attaches, before anything is
            // drawn.
            if(Component is C1TrueDBDropdown)
            {
                (Component as C1TrueDBDropdown).ComputeViewSize();
            }
        }

        /// <summary>
        /// Retrieve Fields is enabled only when m_data is set, and Clear Fields only when m_layout
        /// is Normal. Both are rechecked on every menu open, because either can change between
        /// openings.
        /// </summary>
        protected override void OnContextMenu(int x, int y)
        {
            C1TrueDBDropdown g = Control as C1TrueDBDropdown;
            if (g != null)
            {
                m_retrieveFields.Enabled = g.m_data != null;
                m_clearFields.Enabled = g.m_layout == LayoutEnum.Normal;
            }

            base.OnContextMenu (x, y);
        }

        /// <summary>
        /// Built on first request and then cached, so the panel keeps one action list for the
        /// designer's lifetime.
        /// </summary>
        private DesignerActionListCollection _actions;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    // The selection service may be null when the host offers none, and it is
                    // passed on as it is.
                    _actions.Add(new C1TrueDBDropdownActionList(this, (C1TrueDBDropdown)Control, (ISelectionService)GetService(typeof(ISelectionService))));
                }
                return _actions;
            }
        }

        private void DisplayAboutBox(object sender, System.EventArgs e)
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Control);
        }

        private void RetrieveFields(object sender, System.EventArgs e)
        {
            C1TrueDBDropdown g = Control as C1TrueDBDropdown;
            if (g != null)
            {
                // Changing is raised before deriveLayout and changed after it, so the designer can
                // capture the state before the edit.
                OnChanging();
				g.deriveLayout();
                OnChanged();
            }
        }

        private void ClearFields(object sender, System.EventArgs e)
        {
            C1TrueDBDropdown g = Control as C1TrueDBDropdown;
            if (g != null)
            {
                OnChanging();
                g.clearFields();
                OnChanged();
            }
        }

        /// <summary>
        /// Reports the whole dropdown as about to change through its PropBag property, which stands
        /// for all of its layout.
        /// </summary>
        private void OnChanging()
        {
            IComponentChangeService srv = (IComponentChangeService) GetService(typeof(IComponentChangeService));
            if(srv != null)
            {
                // The descriptor is looked up on the type, not the instance, by the property name
                // PropBag.
                PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1TrueDBDropdown))["PropBag"];
                srv.OnComponentChanging(Control, propDesc);
            }
        }

        private void OnChanged()
        {
            // Raising changing before the edit and changed after it on the PropBag property marks the dropdown as
            // modified, so the designer saves the new layout and records an undo step. Without a
            // change service the edit still happens but is not reported.
            IComponentChangeService srv = (IComponentChangeService) GetService(typeof(IComponentChangeService));
            if(srv != null)
            {
                PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1TrueDBDropdown))["PropBag"];
                srv.OnComponentChanged(Control, propDesc, null, null);
            }
        }
    }
}
