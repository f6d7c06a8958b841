/*
 * Designer for the table view control that hides SelectionMode and offers table settings,
 * localization and About in the smart-tag panel, without the agenda-specific list.
 */
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using system = System.Collections;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class C1TableViewDesigner : ControlDesigner
    {
        private DesignerActionListCollection _actions;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The lists are created on the first read and reused afterwards; the order of the
                // Add calls sets their order in the panel.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new TableDesignerActionList(this.Control));

                    // Localize
                    _actions.Add(new C1.Win.Localization.Design.LocalizeActionList(this.Control, this));

                    _actions.Add(new AboutActionList(this.Control));
                }                

                return _actions;
            }
        }

        protected override void PreFilterProperties(system.IDictionary properties)
        {
            // The base filter runs first, then SelectionMode is removed from whatever it leaves.
            base.PreFilterProperties(properties);
            new BaseViewPropertiesFilter().PreFilterProperties(properties);
        }
    }
}
