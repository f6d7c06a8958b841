extern alias C1Win48;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Win.NormeRel;
using C1.Win.Localization;
using C1.Win.Localization.Design;
using LocalizeActionList = C1Win48::C1.Win.Localization.Design.LocalizeActionList;

namespace C1.Win.NormeRel.Design
{
    /// <summary>
    /// Designer class for the <see cref="C1.Win.NormeRel.NormeRel"/> control.
    /// </summary>
    internal class NormeRelDesigner : ControlDesigner
    {
        DesignerActionListCollection _actions;

        private void ShowAboutBox(object sender, EventArgs e)
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
        }

        /// <summary>
        /// Adds an About verb whose text is localized, falling back to "About &lt;type name&gt;".
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            Verbs.Add(new DesignerVerb(StringsManager.GetCustomString(typeof(Strings), @"About", String.Format("About {0}", (object)component.GetType().Name)), new EventHandler(this.ShowAboutBox)));
        }

        /// <summary>
        /// Marks the editor while the base class applies default values, so the editor can tell
        /// that these property sets come from the designer rather than from the user.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // Avoid the issue of setting Language property to Default, which will result in the Language being changed to ENUSI18N on opening of the designer.
            NormeRel normeRel = this.Control as NormeRel;
            if (normeRel == null)
            {
                base.InitializeNewComponent(defaultValues);
                return;
            }
            normeRel.InitializationByDesigner = true;
            try
            {
                base.InitializeNewComponent(defaultValues);
            }
            finally
            {
                // Clears the flag even if the base initialization throws.
                normeRel.InitializationByDesigner = false;
            }
        }

        #region override
        /// <summary>
        /// Gets the design time action lists supported by the component associated with the designer.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {   
            // Action lists are built once per designer and reused after that.
            get 
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new NormeRelActionList(this, (ISelectionService)GetService(typeof(ISelectionService))));
                    _actions.Add(new LocalizeActionList(Component, this));
                }
                return _actions;
            }
        }

        /// <summary>
        /// Adjusts the set of properties the component will expose through a designer.
        /// </summary>
        /// <param name="properties">An IDictionary containing the properties for the class of the component.</param>
        protected override void PostFilterProperties(IDictionary properties)
        {
            // Hides these inherited scroll properties from the designer property grid.
            base.PostFilterProperties(properties);
            properties.Remove(@"AutoScrollMargin");
            properties.Remove(@"AutoScrollMinSize");           
        }
        #endregion
    }

    /// <summary>
    /// Our custom class inherited from DesignerActionList.
    /// </summary>
    internal class NormeRelActionList : DesignerActionList 
    {
        private DesignerActionItemCollection _items;
        #region --*-- Constructor --*--
        public NormeRelActionList(NormeRelDesigner owner,ISelectionService selectionService):base (owner.Component)
        {
            
        }

        public NormeRelActionList(NormeRelDesigner owner)
            : base (owner.Component)
        { 
        }
        #endregion

        #region --*-- Public functions --*--

        /// <summary>
        /// This is the method that is actually called by the Visual Studio .NET 2005 
        /// design-time environment when it wants the list of DesignerActionItem objects to display for the control.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
			// Built once. The item calls ShowAboutBox by name through reflection, so renaming that
			// method breaks the entry.
			if (_items == null)
			{
				_items = new DesignerActionItemCollection();
				_items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", StringsManager.GetCustomString(typeof(Strings), @"About", String.Format("About {0}", Component.GetType().Name)), "Information"));
			}
			return _items;
        }
   
        /// <summary>
        /// Show C1 AboutForm.
        /// </summary>
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
        }
        #endregion --*-- Public functions --*--
    }
}
