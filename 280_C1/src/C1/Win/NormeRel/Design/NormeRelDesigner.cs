/*
 * Design-time support for the NormeRel control. On initialization it adds an About verb. It lazily
 * provides the smart-tag lists, pairing the About list with a localization list. It wraps
 * new-component setup so the control's isRestoring flag is raised while default values are
 * applied. Two auto-scroll properties are hidden from the property grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Win.Localization;
using C1.Win.Localization.Design;
using C1.Win.NormeRel.Documents;

namespace C1.Win.NormeRel.Design
{
    internal class NormeRelDesigner : ControlDesigner
    {
        private DesignerActionListCollection _actions;

        private void ShowAboutBox(Object sender, EventArgs e)
        {
            C1.Util.Licensing.C1VSDesignLicenseChecker.ShowAboutBox(Component);
        }
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // The verb caption comes from the same localized "About" string the action list uses,
            // so both entries read alike.
            Verbs.Add(new DesignerVerb(
                StringsManager.GetCustomString(typeof(Strings), "About", string.Format("About {0}", component.GetType().Name)), new EventHandler(ShowAboutBox)));
        }

        /// <summary>
        /// For a NormeRel control, isRestoring stays true only for the duration of base
        /// initialization. The finally block clears the flag even if that initialization throws.
        /// Other control types skip the flag entirely.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            NormeRel editor = this.Control as NormeRel;
            if (editor == null)
            {
                base.InitializeNewComponent(defaultValues);
                return;
            }
            editor.isRestoring = true;
            try
            {
                base.InitializeNewComponent(defaultValues);
            }
            finally
            {
                editor.isRestoring = false;
            }
        }

        #region "Streamlined designer experience"

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built once per designer and cached, so the same list instances are returned on
                // every query.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new NormeRelActionList(this, (ISelectionService)GetService(typeof(ISelectionService))));
                    _actions.Add(new LocalizeActionList(Component, this));
                }
                return _actions;
            }
        }
        #endregion

        /// <summary>
        /// Removing these keys after the base filter hides the two inherited auto-scroll properties
        /// in the designer.
        /// </summary>
        protected override void PostFilterProperties(IDictionary properties)
        {
            base.PostFilterProperties(properties);
            properties.Remove("AutoScrollMargin");
            properties.Remove("AutoScrollMinSize");
        }
    }
}
